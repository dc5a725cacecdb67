// Stand-in for the Unity engine's scripting API (not the engine): the screen, immediate mode GUI and the record of what it drew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null) ScreenRecord.Add("texture " + image.name, position);
		}

		public static void Label(Rect position, string text) => ScreenRecord.Add("text \"" + ScreenRecord.Line(text) + "\"", position);
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) =>
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => GUI.matrix.inverse.MultiplyPoint(screenPoint);
	}

	[Serializable]
	public class GUIStyle
	{
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }

		// A character is 0.55 of the font size wide, a line 1.2 high; size 0 is the default 16.
		public Vector2 CalcSize(GUIContent content)
		{
			var size = fontSize == 0 ? 16 : fontSize;
			var lines = (content.text ?? "").Split('\n');
			return new Vector2(0.55f * size * lines.Max(l => l.Length), 1.2f * size * lines.Length);
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// What the last frame drew, for the host's `screen` command: one item a line, each ending in a newline.
	public static class ScreenRecord
	{
		internal static readonly List<string> items = new List<string>();

		static string F(float v) => v.ToString("F1", CultureInfo.InvariantCulture);

		internal static string Line(string text) => (text ?? "").Replace("\n", "\\n");

		// Centre of the rect's four corners after GUI.matrix; size scaled by the matrix's x and y scale.
		internal static void Add(string what, Rect r)
		{
			var m = GUI.matrix;
			var c = (m.MultiplyPoint(new Vector3(r.xMin, r.yMin)) + m.MultiplyPoint(new Vector3(r.xMax, r.yMin))
				+ m.MultiplyPoint(new Vector3(r.xMin, r.yMax)) + m.MultiplyPoint(new Vector3(r.xMax, r.yMax))) / 4;
			float sx = m.MultiplyVector(new Vector3(1, 0, 0)).magnitude, sy = m.MultiplyVector(new Vector3(0, 1, 0)).magnitude;
			items.Add($"{what} center {F(c.x)} {F(c.y)} size {F(r.width * sx)} {F(r.height * sy)} alpha {F(GUI.color.a)}");
		}

		public static string Dump()
		{
			var lines = new List<string>(items);
			var live = PlayerLoop.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
			foreach (var t in live.OfType<TextMesh>())
				lines.Add($"textmesh {t.gameObject.name} \"{Line(t.text)}\" alpha {F(t.color.a)}");
			foreach (var g in live.OfType<GUIText>().Where(g => g.enabled))
				lines.Add($"guitext {g.gameObject.name} \"{Line(g.text)}\"");
			return string.Concat(lines.Select(l => l + "\n"));
		}
	}
}
