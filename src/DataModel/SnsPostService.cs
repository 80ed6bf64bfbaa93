using System;
using Daughters;
using UnityEngine;

namespace DataModel
{
	public enum PostSnsType
	{
		facebook,
		twitter,
		google_plus
	}

	public class SnsPostService
	{
		/// <summary>Kept on the device once the player has been asked to post.</summary>
		public bool IsPrompted { get { return PlayerPrefs.GetInt("SnsPostPrompted") == 1; } }

		public string GetDefaultText()
		{
			return DMUtility.GetDicMappedString("SNS_POST_DEFAULT_TEXT");
		}

		/// <summary>Hands the post to the platform's share sheet, then calls back.</summary>
		public void PostContent(PostSnsType sns, byte[] image, Action onFinish)
		{
			ShareSheet.Share(sns.ToString(), GetDefaultText(), image);
			if (onFinish != null)
			{
				onFinish();
			}
		}

		public void DidPromptPosting()
		{
			PlayerPrefs.SetInt("SnsPostPrompted", 1);
		}
	}
}
