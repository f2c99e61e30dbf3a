// Stand-in for NGUI's UILabel: its text and colours, and the size of the printed text relative to the font size, measured as if every glyph were half as wide as it is high. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	private const float GlyphWidth = 0.5f;

	public string text = string.Empty;
	public Color effectColor = Color.black;

	public Vector2 relativeSize
	{
		get
		{
			string[] lines = text.Split('\n');
			int longest = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				longest = Mathf.Max(longest, lines[i].Length);
			}
			return new Vector2(longest * GlyphWidth, lines.Length);
		}
	}
}
