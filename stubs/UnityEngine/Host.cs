// The host's side of the engine stand-in (not engine API): loads a scene, runs frames (Update,
// coroutines, OnGUI) at about 60 a second, and passes on clicks, typed text and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		private static readonly Dictionary<(System.Type, string), MethodInfo> s_Messages = new Dictionary<(System.Type, string), MethodInfo>();
		private static double s_LastFrame;
		internal static Vector2? s_PendingClick, s_Click;
		internal static (Vector2 Point, string Text)? s_PendingType, s_Type;
		internal static KeyCode? s_PendingKey, s_Key;

		/// <summary>What the last frame drew, one line an item.</summary>
		public static readonly List<string> Drawn = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static bool Quitted { get; internal set; }
		public static bool Reachable = true;
		public static string AndroidID = "a1b2c3d4e5f60718";

		internal static double Now { get { return s_Clock.Elapsed.TotalSeconds; } }

		/// <summary>Destroys every object, then builds a scene; iDataPath is the persistent folder.</summary>
		public static void Load(Action iScene, string iDataPath, int iWidth = 1280, int iHeight = 720)
		{
			foreach (GameObject l_Object in s_Objects.ToArray())
				Object.Destroy(l_Object);
			s_Coroutines.Clear();
			Drawn.Clear();
			OpenedURLs.Clear();
			Log.Clear();
			Quitted = false;
			Reachable = true;
			s_PendingClick = s_Click = null;
			s_PendingType = s_Type = null;
			s_PendingKey = s_Key = null;
			Directory.CreateDirectory(iDataPath);
			Application.s_DataPath = Path.GetFullPath(iDataPath);
			PlayerPrefs.s_Prefs = null;
			Screen.width = iWidth;
			Screen.height = iHeight;
			s_LastFrame = Now;
			iScene();
		}

		public static void Click(float iX, float iY) { s_PendingClick = new Vector2(iX, iY); }
		public static void Type(float iX, float iY, string iText) { s_PendingType = (new Vector2(iX, iY), iText); }
		public static void Key(KeyCode iKey) { s_PendingKey = iKey; }

		public static void Frames(int iCount)
		{
			for (int l_i = 0; l_i < iCount && !Quitted; ++l_i)
				Frame();
		}

		public static void Seconds(double iSeconds)
		{
			double l_End = Now + iSeconds;
			while (Now < l_End && !Quitted)
				Frame();
		}

		/// <summary>Runs frames until iDone holds or iSeconds have passed; tells whether it holds.</summary>
		public static bool Until(Func<bool> iDone, double iSeconds)
		{
			double l_End = Now + iSeconds;
			while (!iDone() && Now < l_End && !Quitted)
				Frame();
			return iDone();
		}

		public static void Frame()
		{
			Thread.Sleep(Math.Max(0, 16 - (int)((Now - s_LastFrame) * 1000)));
			Time.deltaTime = (float)(Now - s_LastFrame);
			s_LastFrame = Now;
			Time.frameCount++;
			s_Click = s_PendingClick;
			s_Type = s_PendingType;
			s_Key = s_PendingKey;
			s_PendingClick = null;
			s_PendingType = null;
			s_PendingKey = null;
			Input.s_ButtonUp = s_Click.HasValue;
			if (s_Click.HasValue)
				Input.mousePosition = new Vector3(s_Click.Value.x, Screen.height - s_Click.Value.y, 0);

			foreach (MonoBehaviour l_Behaviour in ActiveBehaviours())
			{
				if (!l_Behaviour.m_Started)
				{
					l_Behaviour.m_Started = true;
					if (SendMessage(l_Behaviour, "Start") is IEnumerator l_Routine)
						l_Behaviour.StartCoroutine(l_Routine);
				}
				SendMessage(l_Behaviour, "Update");
			}
			foreach (Coroutine l_Coroutine in s_Coroutines.ToArray())
			{
				if (l_Coroutine.m_Owner.m_Destroyed)
					s_Coroutines.Remove(l_Coroutine);
				else if (l_Coroutine.m_Owner.gameObject.active && l_Coroutine.Ready)
					l_Coroutine.Step();
			}
			s_Coroutines.RemoveAll(iCoroutine => iCoroutine.m_Done);

			Drawn.Clear();
			foreach (MonoBehaviour l_Behaviour in ActiveBehaviours())
				if (l_Behaviour.m_Started)
					SendMessage(l_Behaviour, "OnGUI");
			s_Click = null;
			s_Type = null;
			s_Key = null;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> l_List = new List<MonoBehaviour>();
			foreach (GameObject l_Object in s_Objects.ToArray())
				if (l_Object.active)
					foreach (Component l_Component in l_Object.m_Components)
						if (l_Component is MonoBehaviour l_Behaviour)
							l_List.Add(l_Behaviour);
			return l_List;
		}

		/// <summary>Calls the most derived declaration of a message, private ones too.</summary>
		internal static object SendMessage(Component iTarget, string iName)
		{
			System.Type l_Type = iTarget.GetType();
			if (!s_Messages.TryGetValue((l_Type, iName), out MethodInfo l_Method))
			{
				for (System.Type l_Step = l_Type; l_Method == null && l_Step != typeof(MonoBehaviour) && l_Step != null; l_Step = l_Step.BaseType)
					l_Method = l_Step.GetMethod(iName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				s_Messages[(l_Type, iName)] = l_Method;
			}
			if (l_Method == null || iTarget.m_Destroyed)
				return null;
			try
			{
				return l_Method.Invoke(iTarget, null);
			}
			catch (TargetInvocationException l_Exception)
			{
				LogException(l_Exception.InnerException);
				return null;
			}
		}

		internal static void LogException(Exception iException)
		{
			Debug.Log("Exception: " + iException);
		}
	}
}
