// Stand-in of the engine's bridge to the device's Java side: it answers the classes and members
// that LPSDataManager asks for, with the stand-in device's values, and throws for anything else.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string m_ClassName;
		public AndroidJavaObject(string iClassName) { m_ClassName = iClassName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string iClassName) : base(iClassName)
		{
			// Only these four classes exist in this stub, and any other throws a plain Exception;
			// Unity looks any class up on the Java side and throws AndroidJavaException.
			if (Array.IndexOf(new[] { "android.os.Build", "android.os.Build$VERSION", "com.unity3d.player.UnityPlayer", "com.teldatia.lps.TeldatiaAndroidIDActivity" }, iClassName) < 0)
				throw new Exception("java.lang.ClassNotFoundException: " + iClassName);
		}

		public T GetStatic<T>(string iFieldName)
		{
			switch (m_ClassName + "." + iFieldName)
			{
				case "android.os.Build.BOARD": return (T)(object)"standin";
				case "android.os.Build.MODEL": return (T)(object)"StandInPhone";
				case "android.os.Build$VERSION.RELEASE": return (T)(object)"4.0.4";
				case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			}
			throw new Exception("java.lang.NoSuchFieldError: " + m_ClassName + "." + iFieldName);
		}

		public T CallStatic<T>(string iMethodName, params object[] iArgs)
		{
			if (m_ClassName == "com.teldatia.lps.TeldatiaAndroidIDActivity" && iMethodName == "GetAndroidID" && iArgs.Length == 1 && iArgs[0] is AndroidJavaObject)
				return (T)(object)Host.AndroidID;
			throw new Exception("java.lang.NoSuchMethodError: " + m_ClassName + "." + iMethodName);
		}
	}
}
