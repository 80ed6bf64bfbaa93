using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DataModel;

namespace Daughters
{
	public static class DMUtility
	{
		private static Dictionary<string, string> dictionary;

		// The text of key in the built-in dictionary (Resources/dictionary.tsv: key TAB text, \n for a
		// line break), or the key itself when the dictionary has none.
		public static string GetDicMappedString(string key)
		{
			if (dictionary == null)
			{
				dictionary = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "dictionary.tsv")))
				{
					string[] pair = line.Split(new char[] { '\t' }, 2);
					if (pair.Length == 2)
					{
						dictionary[pair[0]] = pair[1].Replace("\\n", "\n");
					}
				}
			}
			string text;
			return dictionary.TryGetValue(key, out text) ? text : key;
		}
	
		// The text cut at separator into pieces of at most size characters, save a piece that alone
		// is longer; the separator at a cut is dropped.
		public static List<string> SplitLongTextIntoChunks(string text, int size, char separator)
		{
			var chunks = new List<string>();
			var chunk = new StringBuilder();
			foreach (string piece in text.Split(separator))
			{
				if (chunk.Length > 0 && chunk.Length + 1 + piece.Length > size)
				{
					chunks.Add(chunk.ToString());
					chunk.Clear();
				}
				else if (chunk.Length > 0)
				{
					chunk.Append(separator);
				}
				chunk.Append(piece);
			}
			chunks.Add(chunk.ToString());
			return chunks;
		}

		// The asset name of the civilization's background in ui-background.unity3d.
		public static string CivilizationToBackgroundName(ICivilization civilization)
		{
			return "bg-civilization-" + civilization.Graphic.ToLower();
		}
	}
}
