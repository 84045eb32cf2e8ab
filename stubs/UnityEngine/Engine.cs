// Stand-in of the engine's services: Time, Input, Screen, Application, Debug, PlayerPrefs (a file
// in the persistent folder), Resources (the Resources folder beside the program) and the enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Backspace, Return, Escape, Space }

	public static class Input
	{
		internal static bool s_ButtonUp;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only "Fire1" can be up in this stub; any other name gives false, where Unity answers for
		/// every button set up in its input settings.
		/// </summary>
		public static bool GetButtonUp(string iButtonName) { return s_ButtonUp && iButtonName == "Fire1"; }
		/// <summary>
		/// At most one key is down per frame here, where Unity reports each key pressed that frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode iKey) { return Host.s_Key == iKey; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }
	public enum DeviceOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }

	public static class Application
	{
		internal static string s_DataPath = Path.GetFullPath(".");
		public static string persistentDataPath { get { return s_DataPath; } }

		public static NetworkReachability internetReachability
		{
			get { return Host.Reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>The host's browser: prints the URL and records it.</summary>
		public static void OpenURL(string iURL)
		{
			// Nothing is opened in this stub; the URL is only recorded and printed.
			Host.OpenedURLs.Add(iURL);
			Debug.Log("OpenURL: " + iURL);
		}

		public static void Quit()
		{
			Host.Quitted = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class Debug
	{
		public static void Log(object iMessage)
		{
			Host.Log.Add(iMessage + "");
			Console.WriteLine(iMessage);
		}

		public static void LogWarning(object iMessage) { Log("Warning: " + iMessage); }
	}

	/// <summary>Kept in a file in the persistent folder, so the values last across launches.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Prefs;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (s_Prefs == null)
					s_Prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return s_Prefs;
			}
		}

		private static string Get(string iKind, string iKey)
		{
			return Prefs.TryGetValue(iKey, out string l_Value) && l_Value.StartsWith(iKind) ? l_Value.Substring(iKind.Length) : null;
		}

		private static void Set(string iKind, string iKey, string iValue)
		{
			Prefs[iKey] = iKind + iValue;
			// Every Set writes the file at once, where Unity keeps changes in memory until Save or
			// quitting.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}

		public static int GetInt(string iKey, int iDefault = 0) { string l_V = Get("i:", iKey); return l_V == null ? iDefault : int.Parse(l_V); }
		public static void SetInt(string iKey, int iValue) { Set("i:", iKey, iValue.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string iKey, string iDefault = "") { return Get("s:", iKey) ?? iDefault; }
		public static void SetString(string iKey, string iValue) { Set("s:", iKey, iValue); }
		public static float GetFloat(string iKey, float iDefault = 0) { string l_V = Get("f:", iKey); return l_V == null ? iDefault : float.Parse(l_V, CultureInfo.InvariantCulture); }
		public static void SetFloat(string iKey, float iValue) { Set("f:", iKey, iValue.ToString("R", CultureInfo.InvariantCulture)); }
	}

	public static class Resources
	{
		/// <summary>A Texture2D from a .png, a TextAsset from a .txt or .json; null when there is none.</summary>
		public static Object Load(string iPath, Type iType)
		{
			string l_Base = Path.Combine(AppContext.BaseDirectory, "Resources", iPath);
			// Only .txt and .json give a TextAsset in this stub, where Unity also accepts other
			// text files and .bytes.
			if (iType == typeof(TextAsset))
			{
				foreach (string l_Extension in new[] { ".txt", ".json" })
					if (File.Exists(l_Base + l_Extension))
						return new TextAsset { name = Path.GetFileName(iPath), text = File.ReadAllText(l_Base + l_Extension) };
			}
			else if (typeof(Texture).IsAssignableFrom(iType) && File.Exists(l_Base + ".png"))
			{
				return Texture2D.FromImage(File.ReadAllBytes(l_Base + ".png"), Path.GetFileName(iPath));
			}
			return null;
		}
	}
}
