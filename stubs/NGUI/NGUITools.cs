// Stand-in for NGUI: NGUITools.StripSymbols, which takes NGUI's bracket codes out of a text.
using System.Text.RegularExpressions;

public static class NGUITools
{
	// [RRGGBB], [RRGGBBAA], [AA], [-], [b] [i] [u] [s] [c] [sub] [sup] and their closing forms, [url=...] and [/url].
	private static readonly Regex Symbol = new Regex(@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|[0-9A-Fa-f]{2}|-|/?(?:b|i|u|s|c|sub|sup|url)|url=[^\]]*)\]");

	/// <summary>The text without NGUI's color and style codes; other text, rich-text tags included, stays.</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : Symbol.Replace(text, string.Empty);
	}
}
