using System.Text.RegularExpressions;

namespace Inventory
{
	/// <summary>
	/// Cleans text that a player typed before it is shown to other players: the label markup in it
	/// (colours [rrggbb], [rrggbbaa] and [-], styles [b] [i] [u] [s] [sub] [sup] and their closers,
	/// [url=...] [/url], and the chat links [@...]) is taken out, so a post can neither restyle the
	/// chat nor plant a link.
	/// </summary>
	internal static class TextFilter
	{
		private static readonly Regex Markup = new Regex(@"\[(?:[0-9a-f]{6}|[0-9a-f]{8}|-|/?[bisu]|/?sub|/?sup|url=[^\]]*|/url|@[^\]]*)\]", RegexOptions.IgnoreCase);

		/// <summary>
		/// Removes markup until none is left, so that markup rebuilt by a removal ("[[-]-]") goes too.
		/// </summary>
		public static string StripMarkup(string text)
		{
			string filtered = Markup.Replace(text, string.Empty);
			while (filtered != text)
			{
				text = filtered;
				filtered = Markup.Replace(text, string.Empty);
			}
			return filtered;
		}
	}
}
