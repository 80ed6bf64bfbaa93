using System;
using System.IO;
using System.Linq;

namespace DataModel
{
	public enum TextStatus
	{
		OK,
		SHORT,
		NGWORD
	}

	public class NamingStatus
	{
		public NamingStatus(string finalText, TextStatus status, string includedNgWord)
		{
			this.FinalText = finalText;
			this.Status = status;
			this.IncludedNgWord = includedNgWord;
		}

		public string FinalText { get; private set; }
		public TextStatus Status { get; private set; }
		/// <summary>The banned words found, comma-separated.</summary>
		public string IncludedNgWord { get; private set; }
	}

	public class TextService
	{
		private string[] ngWords;

		/// <summary>
		/// Checks a player's name: the trimmed text is SHORT when empty, NGWORD when it holds words of
		/// Resources/ngwords.txt (any case), else OK.
		/// </summary>
		public NamingStatus GetNamingStatus(string text)
		{
			if (this.ngWords == null)
			{
				this.ngWords = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "ngwords.txt")).Where(w => w.Length > 0).ToArray();
			}
			string finalText = (text ?? string.Empty).Trim();
			string[] found = this.ngWords.Where(w => finalText.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
			TextStatus status = finalText.Length == 0 ? TextStatus.SHORT : found.Length > 0 ? TextStatus.NGWORD : TextStatus.OK;
			return new NamingStatus(finalText, status, string.Join(",", found));
		}
	}
}
