// Stand-in for NGUI's NGUIText: reads NGUI's text markup and lays text out (a plain font model: a CJK glyph is
// fontSize wide, any other glyph half that), for UILabel's sizes, character positions and links.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center }

	// The settings of the label that last called UILabel.UpdateNGUIText(); the layout below uses them.
	internal static int fontSize = 16;
	internal static float rectWidth = 1000000f;
	internal static float spacingX;
	internal static float spacingY;
	internal static int maxLines;

	public static string StripSymbols(string text)
	{
		return Parse(text, null);
	}

	// The printed characters of marked-up text; with a list, also the link ([url=...]) each character is part of.
	internal static string Parse(string text, List<string> urls)
	{
		if (string.IsNullOrEmpty(text)) return "";
		StringBuilder sb = new StringBuilder(text.Length);
		string url = null;
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i + 1);
				string sym = end > i ? text.Substring(i + 1, end - i - 1) : null;
				if (sym != null && IsSymbol(sym))
				{
					if (sym.StartsWith("url=")) url = sym.Substring(4);
					else if (sym == "/url") url = null;
					i = end;
					continue;
				}
			}
			sb.Append(text[i]);
			if (urls != null) urls.Add(url);
		}
		return sb.ToString();
	}

	private static bool IsSymbol(string sym)
	{
		switch (sym)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
				return true;
		}
		if (sym.StartsWith("url=")) return true;
		if (sym.Length != 2 && sym.Length != 6 && sym.Length != 8) return false;
		foreach (char c in sym)
			if (!Uri.IsHexDigit(c)) return false;
		return true;
	}

	private static float GlyphWidth(char c)
	{
		return c < '\u2E80' ? fontSize * 0.5f : fontSize;
	}

	// Places each printed character: (x from the left, line number, width); wraps at rectWidth, stops after maxLines.
	private static List<Vector3> Layout(string text, out int lines)
	{
		List<Vector3> boxes = new List<Vector3>();
		float x = 0f;
		int line = 0;
		lines = 0;
		foreach (char c in text)
		{
			float w = c == '\n' ? 0f : GlyphWidth(c);
			if (c != '\n' && x > 0f && x + w > rectWidth)
			{
				line++;
				x = 0f;
			}
			if (maxLines > 0 && line >= maxLines) break;
			boxes.Add(new Vector3(x, line, w));
			lines = line + 1;
			if (c == '\n')
			{
				line++;
				x = 0f;
			}
			else x += w + spacingX;
		}
		return boxes;
	}

	private static float LineTop(float line)
	{
		return -line * (fontSize + spacingY);
	}

	internal static Vector2 CalculatePrintedSize(string printed)
	{
		int lines;
		float width = 0f;
		foreach (Vector3 b in Layout(printed, out lines))
			if (b.x + b.z > width) width = b.x + b.z;
		return new Vector2(width, lines == 0 ? 0f : lines * fontSize + (lines - 1) * spacingY);
	}

	// Two corners per printed character, lower left then upper right (y is negative below the first line's top),
	// and the character's index.
	public static void PrintExactCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
	{
		int lines;
		List<Vector3> boxes = Layout(text ?? "", out lines);
		for (int i = 0; i < boxes.Count; i++)
		{
			float top = LineTop(boxes[i].y);
			verts.Add(new Vector3(boxes[i].x, top - fontSize));
			verts.Add(new Vector3(boxes[i].x + boxes[i].z, top));
			indices.Add(i);
		}
	}

	// The index of the printed character under the point (x from the left, y negative below the top), or -1.
	internal static int GetCharIndexAt(string printed, Vector2 pos)
	{
		int lines;
		List<Vector3> boxes = Layout(printed, out lines);
		for (int i = 0; i < boxes.Count; i++)
		{
			float top = LineTop(boxes[i].y);
			if (pos.x >= boxes[i].x && pos.x < boxes[i].x + boxes[i].z && pos.y <= top && pos.y > top - fontSize - spacingY)
				return i;
		}
		return -1;
	}
}
