// Stand-in for the maker's audio middleware (Jackpot.Wwise.Sound): plays nothing, keeps what would be sounding.
using System.Collections.Generic;
using UnityEngine;

namespace Jackpot.Wwise
{
	public class Sound
	{
		/// <summary>The names of the sound banks to load, as the game lists them.</summary>
		public delegate IEnumerable<string> BankListResoponseDelegate();

		public static readonly Sound Instance = new Sound();

		private BankListResoponseDelegate bankList;

		public string PlayingBGM { get; private set; }
		public bool IsPaused { get; private set; }
		public float BGMVolume { get; private set; }
		public float SEVolume { get; private set; }
		public float VoiceVolume { get; private set; }

		/// <summary>Events posted and not stopped since, with the object each sounds from.</summary>
		public readonly List<KeyValuePair<string, GameObject>> PostedEvents = new List<KeyValuePair<string, GameObject>>();

		/// <summary>Loaded banks: name → "bgm", "se" or "list" (the game's list).</summary>
		public readonly Dictionary<string, string> LoadedBanks = new Dictionary<string, string>();

		/// <summary>Starts at full volumes with the listed banks loaded.</summary>
		public void Initialize(BankListResoponseDelegate bankList)
		{
			this.bankList = bankList;
			BGMVolume = SEVolume = VoiceVolume = 100f;
			IsPaused = false;
			LoadListedBanks();
		}

		/// <summary>One track at a time; a Stop_ event only ends the current one.</summary>
		public void PlayBGM(string eventName, GameObject go)
		{
			StopBGM();
			Post(eventName, go);
			if (!eventName.StartsWith("Stop_"))
			{
				PlayingBGM = eventName;
			}
		}

		public void StopBGM()
		{
			StopSE(PlayingBGM);
			PlayingBGM = null;
		}

		public void PauseBGM() { IsPaused = true; }
		public void ResumeBGM() { IsPaused = false; }
		public void PlaySE(string eventName, GameObject go) { Post(eventName, go); }
		public void StopSE(string eventName) { PostedEvents.RemoveAll(e => e.Key == eventName); }

		public void StopAllEvent()
		{
			PostedEvents.Clear();
			PlayingBGM = null;
		}

		public void PreloadBGM(string bank) { LoadedBanks[bank] = "bgm"; }
		public void PreloadSE(string bank) { LoadedBanks[bank] = "se"; }
		public void UnloadBGM(string bank) { LoadedBanks.Remove(bank); }
		public void UnloadSE(string bank) { LoadedBanks.Remove(bank); }
		public void UnloadBGMList() { Unload("bgm"); }
		public void UnloadSEList() { Unload("se"); }
		public void UnloadAllBank() { LoadedBanks.Clear(); }
		public void SetBGMVolume(float volume) { BGMVolume = volume; }
		public void SetSEVolume(float volume) { SEVolume = volume; }
		public void SetVoiceVolume(float volume) { VoiceVolume = volume; }

		private void Unload(string kind)
		{
			foreach (var bank in new List<string>(LoadedBanks.Keys))
			{
				if (LoadedBanks[bank] == kind)
				{
					LoadedBanks.Remove(bank);
				}
			}
		}

		/// <summary>Asked again at each post: the game's list grows after downloads.</summary>
		private void LoadListedBanks()
		{
			foreach (var bank in bankList == null ? new string[0] : bankList())
			{
				LoadedBanks.TryAdd(bank, "list");
			}
		}

		private void Post(string eventName, GameObject go)
		{
			LoadListedBanks();
			PostedEvents.Add(new KeyValuePair<string, GameObject>(eventName, go));
		}
	}
}
