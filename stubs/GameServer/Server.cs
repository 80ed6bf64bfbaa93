// Stand-in for the game's server: in process, serving the content of the text files beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	public class Bundle
	{
		public string Name;
		public long Size;
		/// <summary>Needed before the download story screen.</summary>
		public bool BeforeStory;
	}

	public class Server
	{
		public readonly List<Bundle> Bundles;

		public Server()
		{
			this.Bundles = Rows("bundles.txt").Select(r => new Bundle { Name = r[0], Size = long.Parse(r[1]), BeforeStory = r[2] == "yes" }).ToList();
		}

		public long GetBundleSize(string name)
		{
			var bundle = this.Bundles.Find(b => b.Name == name);
			return bundle == null ? 0 : bundle.Size;
		}

		/// <summary>The bundle's bytes (blank, of its listed size); null for a bundle the server does not have.</summary>
		public byte[] GetBundle(string name)
		{
			var bundle = this.Bundles.Find(b => b.Name == name);
			return bundle == null ? null : new byte[bundle.Size];
		}

		private static string PathOf(string file)
		{
			return Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", file);
		}

		/// <summary>The tab-separated rows of a content file, comment lines (#) left out.</summary>
		private static IEnumerable<string[]> Rows(string file)
		{
			return File.ReadAllLines(PathOf(file)).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('\t'));
		}
	}
}
