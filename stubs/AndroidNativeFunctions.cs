// Stand-in for the Android native-functions plug-in: the connection is this machine's unless a test sets
// it, and a toast is written to the console.
using System;
using System.Net.NetworkInformation;

public static class AndroidNativeFunctions
{
	// Null follows this machine's connection; only a test sets it.
	public static bool? connected;

	public static bool isConnectInternet()
	{
		return connected ?? NetworkInterface.GetIsNetworkAvailable();
	}

	public static void ShowToast(string text)
	{
		Console.WriteLine("[toast] " + text);
	}
}
