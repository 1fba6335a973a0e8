using System;
using System.IO;

/// <summary>
/// Starts the game: loads the first scene, then runs the typed commands of the script file named
/// on the command line, or of the standard input, echoing each, until quit or the end of input.
/// </summary>
public static class Program
{
	public static int Main(string[] i_Args)
	{
		Host l_Host = new Host(Console.Out);
		l_Host.m_RealTime = true;
		l_Host.Boot();
		TextReader l_Input = i_Args.Length > 0 ? new StreamReader(i_Args[0]) : Console.In;
		string l_Line;
		while((l_Line = l_Input.ReadLine()) != null)
		{
			Console.WriteLine("> " + l_Line);
			try
			{
				if(!l_Host.Execute(l_Line))
				{
					break;
				}
			}
			catch(Exception l_Exception)
			{
				Console.WriteLine("error: " + l_Exception.Message);
			}
		}
		return 0;
	}
}
