using System;

// The host's part: filled in by the start (boot scene, frame loop, typed commands).
public static class Program
{
	public static int Main(string[] i_Args)
	{
		Console.WriteLine("The game has no start yet.");
		return 0;
	}
}
