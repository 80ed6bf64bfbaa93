using System;
using System.Collections.Generic;
using System.IO;

namespace Daughters
{
	public static class DMUtility
	{
		private static Dictionary<string, string> dictionary;

		// The text of key in the built-in dictionary (Resources/dictionary.tsv: key TAB text), or the
		// key itself when the dictionary has none.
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
						dictionary[pair[0]] = pair[1];
					}
				}
			}
			string text;
			return dictionary.TryGetValue(key, out text) ? text : key;
		}
	}
}
