// The host's part: loads a scene and runs it, one typed command a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Takes the scene name first and options after it, loads the scene through Host, then runs each
/// line typed on standard input as one command until quit, end of input or Host.Quitted.
/// </summary>
public static class Program
{
	const string Help = "commands: frames N | wait S | click X Y | type X Y TEXT | key NAME | screen | pointer BUTTON EVENT | network on|off | quit";

	public static int Main(string[] iArgs)
	{
		int l_Width = 1280, l_Height = 720;
		string l_Data = Path.Combine(Path.GetTempPath(), "teldatia-example");
		// Options come in pairs from index 1, after the scene name. An option with no value after
		// it is skipped, so "Test --screen 800x600" sets the size to 800 by 720… rather, 800 by
		// 600.
		for (int l_i = 1; l_i + 1 < iArgs.Length; l_i += 2)
		{
			if (iArgs[l_i] == "--screen")
			{
				// A size without an 'x' or with non-digits throws here, outside the command loop's
				// catch.
				string[] l_Size = iArgs[l_i + 1].Split('x');
				l_Width = int.Parse(l_Size[0]);
				l_Height = int.Parse(l_Size[1]);
			}
			else if (iArgs[l_i] == "--data")
				l_Data = iArgs[l_i + 1];
		}
		if (iArgs.Length == 0 || !Scenes.All.TryGetValue(iArgs[0], out Action l_Scene))
		{
			Console.Error.WriteLine("usage: example SCENE [--screen WxH] [--data DIR]; scenes: " + string.Join(", ", Scenes.All.Keys));
			return 1;
		}
		Host.Load(l_Scene, l_Data, l_Width, l_Height);
		Console.WriteLine("scene " + iArgs[0] + " loaded, data in " + Application.persistentDataPath + "; " + Help);
		Host.Frames(1);
		string l_Line;
		while (!Host.Quitted && (l_Line = Console.ReadLine()) != null)
		{
			// At most four words are taken, so the text of "type 10 20 hello world" stays whole as
			// "hello world". RemoveEmptyEntries skips repeated spaces.
			string[] l_Words = l_Line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Run(l_Words);
			}
			catch (Exception l_Exception)
			{
				// A missing word, an unparsable number or an unknown key or event name throws; the
				// message and the help are printed and the loop goes on.
				Console.WriteLine(l_Exception.Message + "; " + Help);
			}
			if (l_Words.Length > 0 && l_Words[0] == "quit")
				break;
		}
		return 0;
	}

	/// <summary>
	/// The invariant culture makes "0.5" one half whatever the machine's locale.
	/// </summary>
	static float Number(string iText) { return float.Parse(iText, CultureInfo.InvariantCulture); }

	static void Run(string[] iWords)
	{
		switch (iWords.Length == 0 ? "" : iWords[0])
		{
			case "frames": Host.Frames(int.Parse(iWords[1])); break;
			case "wait": Host.Seconds(Number(iWords[1])); break;
			// click, type, key and pointer each run one frame after handing on their input; screen
			// and network run none.
			case "click": Host.Click(Number(iWords[1]), Number(iWords[2])); Host.Frames(1); break;
			case "type": Host.Type(Number(iWords[1]), Number(iWords[2]), iWords.Length > 3 ? iWords[3] : ""); Host.Frames(1); break;
			// Key names ignore case, so "key return" gives KeyCode.Return.
			case "key": Host.Key(Enum.Parse<KeyCode>(iWords[1], true)); Host.Frames(1); break;
			case "screen": Console.WriteLine(string.Join(Environment.NewLine, Host.Drawn)); break;
			case "pointer": Scenes.Pointer(iWords[1], Enum.Parse<POINTER_INFO.INPUT_EVENT>(iWords[2], true)); Host.Frames(1); break;
			// Any word other than "on" turns the network off.
			case "network": Host.Reachable = iWords[1] == "on"; break;
			case "quit": break;
			default: Console.WriteLine(Help); break;
		}
	}
}
