using System;
using UnityEngine;

/// <summary>
/// The online score table. Sys.GetScoresData fills it: message while dataIsLoaded is false,
/// then players, one row a line. Rows are dragged up and down within rect.
/// </summary>
[Serializable]
public class ScrollingList
{
	public Texture background;
	public GUIStyle style = new GUIStyle();
	public Rect rect;
	public float alpha;
	public float textAlpha;
	public bool clickable;
	public string period = "today";
	public bool dataIsLoaded;
	public string message;
	public string players;

	// Rows that fit in rect; the font follows the row height so the table scales with the screen.
	const int visibleRows = 12;

	float scroll;
	float lastY;
	bool dragging;

	public void Update()
	{
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.DrawTexture(rect, background);
		GUI.color = new Color(1, 1, 1, textAlpha);
		var line = rect.height / visibleRows;
		style.fontSize = (int)(line * 0.6f);
		if (!dataIsLoaded)
		{
			// message is "kind!text"; the text is shown in the middle, and the next rows start
			// from the top.
			scroll = 0;
			var text = message.Substring(message.IndexOf('!') + 1);
			var size = style.CalcSize(new GUIContent(text));
			GUI.Label(new Rect(rect.center.x - size.x / 2, rect.center.y - size.y / 2, size.x, size.y), text, style);
			return;
		}
		var rows = players.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		var mouseY = Button.Mouse().y;
		var held = Button.Held(dragging, rect, clickable);
		if (held && dragging)
			scroll = Mathf.Clamp(scroll + mouseY - lastY, Mathf.Min(0, rect.height - rows.Length * line), 0);
		dragging = held;
		lastY = mouseY;
		for (var i = 0; i < rows.Length; i++)
		{
			var y = rect.y + scroll + i * line;
			// No clipping here, so only rows wholly inside rect are drawn (1 px of rounding allowed).
			if (y >= rect.y - 1 && y + line <= rect.yMax + 1)
				GUI.Label(new Rect(rect.x + line / 2, y, rect.width - line, line), rows[i], style);
		}
	}
}
