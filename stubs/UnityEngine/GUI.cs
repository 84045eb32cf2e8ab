// Stand-in of the engine's immediate-mode GUI: nothing is drawn, each item is recorded (Host.Drawn)
// and a host click or typed text reaches the first control drawn under it.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum EventType { Repaint }

	/// <summary>The GUI event being handled. The host calls OnGUI once a frame, as its repaint.</summary>
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public static class GUI
	{
		public static int depth;

		private static void Draw(string iKind, Rect iRect, string iContent)
		{
			Host.Drawn.Add(iKind + " " + iRect + " " + iContent);
		}

		private static string Name(Texture iTexture)
		{
			return iTexture == null ? "none" : iTexture.name + " " + iTexture.width + "x" + iTexture.height;
		}

		private static bool Pressed(Rect iRect)
		{
			if (!Host.s_Click.HasValue || !iRect.Contains(Host.s_Click.Value))
				return false;
			Host.s_Click = null;
			return true;
		}

		public static void DrawTexture(Rect iRect, Texture iTexture) { Draw("texture", iRect, Name(iTexture)); }
		public static void Label(Rect iRect, string iText) { Draw("label", iRect, iText); }
		public static bool Button(Rect iRect, string iText) { return Button(iRect, iText, null); }

		public static bool Button(Rect iRect, string iText, GUIStyle iStyle)
		{
			Draw("button", iRect, iText);
			return Pressed(iRect);
		}

		public static bool Button(Rect iRect, Texture iTexture, GUIStyle iStyle)
		{
			Draw("button", iRect, Name(iTexture));
			return Pressed(iRect);
		}

		public static string TextField(Rect iRect, string iText)
		{
			if (Host.s_Type.HasValue && iRect.Contains(Host.s_Type.Value.Point))
			{
				iText = Host.s_Type.Value.Text;
				Host.s_Type = null;
			}
			Draw("textfield", iRect, iText);
			return iText;
		}
	}
}
