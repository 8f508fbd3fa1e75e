// Stand-in for the phone's vibration: it writes how long the phone would vibrate to the console.
using System;

public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Console.WriteLine("[vibration] " + milliseconds + " ms");
	}
}
