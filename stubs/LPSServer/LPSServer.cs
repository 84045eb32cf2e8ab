// Stand-in of the LPS ad server and its content server (not rebuilt): a small HTTP server on
// localhost, port 80, that answers every path, GET or POST alike, with the file of that path in its
// data folder (a path without an extension takes ".json"), and prints each request's method, path
// and form fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;

public static class LPSServer
{
	/// <summary>Each request as "METHOD /path field=value ...".</summary>
	public static readonly List<string> Requests = new List<string>();

	public static HttpListener Start(string iDataPath, string iPrefix = "http://localhost:80/")
	{
		HttpListener l_Listener = new HttpListener();
		l_Listener.Prefixes.Add(iPrefix);
		l_Listener.Start();
		new Thread(() =>
		{
			while (l_Listener.IsListening)
			{
				try
				{
					Answer(l_Listener.GetContext(), iDataPath);
				}
				catch (Exception l_Exception) when (l_Exception is HttpListenerException || l_Exception is ObjectDisposedException || l_Exception is IOException)
				{
				}
			}
		}) { IsBackground = true }.Start();
		return l_Listener;
	}

	private static void Answer(HttpListenerContext iContext, string iDataPath)
	{
		string l_Path = iContext.Request.Url.AbsolutePath;
		string l_Line = iContext.Request.HttpMethod + " " + l_Path;
		if (iContext.Request.HasEntityBody)
		{
			string l_Body = new StreamReader(iContext.Request.InputStream).ReadToEnd();
			var l_Form = HttpUtility.ParseQueryString(l_Body);
			foreach (string l_Key in l_Form.AllKeys)
				l_Line += " " + l_Key + "=" + l_Form[l_Key];
		}
		Console.WriteLine(l_Line);
		lock (Requests)
			Requests.Add(l_Line);

		string l_File = Path.GetFullPath(Path.Combine(iDataPath, l_Path.TrimStart('/')));
		if (Path.GetExtension(l_File) == "")
			l_File += ".json";
		iContext.Response.StatusCode = l_File.StartsWith(Path.GetFullPath(iDataPath)) && File.Exists(l_File) ? 200 : 404;
		if (iContext.Response.StatusCode == 200)
		{
			byte[] l_Bytes = File.ReadAllBytes(l_File);
			iContext.Response.ContentType = l_File.EndsWith(".png") ? "image/png" : "application/json";
			iContext.Response.OutputStream.Write(l_Bytes, 0, l_Bytes.Length);
		}
		iContext.Response.Close();
	}

	public static void Main(string[] iArgs)
	{
		string l_Data = iArgs.Length > 0 ? iArgs[0] : Path.Combine(AppContext.BaseDirectory, "data");
		Start(l_Data);
		Console.WriteLine("LPS server stand-in on http://localhost:80/, data in " + l_Data);
		Thread.Sleep(Timeout.Infinite);
	}
}
