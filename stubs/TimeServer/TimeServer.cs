// Stands in for the game's time server: any GET gets the current time as "yyyy-MM-dd HH:mm:ss" in UTC-4.
using System;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Start answers requests one at a time on a background thread until the listener stops; Main
/// defaults to port 5080.
/// </summary>
public static class TimeServer
{
	public static HttpListener Start(int port)
	{
		HttpListener l_Listener = new HttpListener();
		l_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		l_Listener.Start();
		new Thread(() => Serve(l_Listener)) { IsBackground = true }.Start();
		return l_Listener;
	}

	static void Serve(HttpListener i_Listener)
	{
		while (i_Listener.IsListening)
		{
			HttpListenerContext l_Context;
			try
			{
				l_Context = i_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			// HTMLReader.GetLocalTime adds the 4 hours back.
			byte[] l_Body = Encoding.ASCII.GetBytes(DateTime.UtcNow.AddHours(-4).ToString("yyyy-MM-dd HH:mm:ss"));
			l_Context.Response.StatusCode = 200;
			l_Context.Response.ContentType = "text/plain";
			l_Context.Response.OutputStream.Write(l_Body, 0, l_Body.Length);
			l_Context.Response.Close();
		}
	}

	public static void Main(string[] i_Args)
	{
		int l_Port = i_Args.Length > 0 ? int.Parse(i_Args[0]) : 5080;
		Start(l_Port);
		Console.WriteLine("time server on http://127.0.0.1:" + l_Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
