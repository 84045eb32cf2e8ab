using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes on a fresh data folder, with the LPS server stand-in running.</summary>
static class Scene
{
	static Scene()
	{
		LPSServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));
	}

	public static string NewData()
	{
		string l_Path = Path.Combine(Path.GetTempPath(), "teldatia-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(l_Path);
		return l_Path;
	}

	/// <summary>Drops the LPS singletons, as a new launch of the program does.</summary>
	public static void NewLaunch()
	{
		LPSManager.DestroyInstance();
		LPSDataManager.DestroyInstance();
		LPSConfigManager.DestroyInstance();
		LPSServerManager.DestroyInstance();
		lock (LPSServer.Requests)
			LPSServer.Requests.Clear();
	}

	public static void Load(string iScene, string iData = null, int iWidth = 1280, int iHeight = 720)
	{
		NewLaunch();
		Host.Load(Scenes.All[iScene], iData ?? NewData(), iWidth, iHeight);
		Host.Frames(2);
	}

	/// <summary>Loads the LPS managers as LPSManager's constructor does, without the update.</summary>
	public static void LoadLPSManagers(string iData = null)
	{
		Load("UIButtons", iData);
		LPSDataManager.CreateInstance();
		LPSConfigManager.CreateInstance();
		LPSServerManager.CreateInstance();
		LPSServerManager.Instance.SetServerCommand(LPSConfigManager.Instance.GetSettings("ServerCommand"));
	}

	public static string[] Requests(string iPath)
	{
		lock (LPSServer.Requests)
			return LPSServer.Requests.Where(iLine => iLine.Contains(" " + iPath)).ToArray();
	}

	public static bool WaitForRequest(string iPath)
	{
		return Host.Until(() => Requests(iPath).Length > 0, 5);
	}

	public static bool Drawn(string iText)
	{
		return Host.Drawn.Any(iLine => iLine.Contains(iText));
	}

	/// <summary>Clicks the centre of the first drawn button with this text, then runs a frame.</summary>
	public static void ClickButton(string iText)
	{
		string l_Line = Host.Drawn.First(iLine => iLine.StartsWith("button") && iLine.Contains(iText));
		float[] l_Rect = l_Line.Substring(l_Line.IndexOf('(') + 1, l_Line.IndexOf(')') - l_Line.IndexOf('(') - 1).Split(',').Select(float.Parse).ToArray();
		Host.Click(l_Rect[0] + l_Rect[2] / 2, l_Rect[1] + l_Rect[3] / 2);
		Host.Frames(2);
	}
}
