// Stand-in for the Android native-functions plug-in: the connection is this machine's, and a toast is
// written to the console.
using System;
using System.Net.NetworkInformation;

public static class AndroidNativeFunctions
{
	public static bool isConnectInternet()
	{
		return NetworkInterface.GetIsNetworkAvailable();
	}

	public static void ShowToast(string text)
	{
		Console.WriteLine("[toast] " + text);
	}
}
