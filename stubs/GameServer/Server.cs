// Stand-in for the game's server: in process, serving the content of the text files beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace GameServer
{
	public class Bundle
	{
		public string Name { get; set; }
		public long Size { get; set; }
		/// <summary>Needed before the download story screen.</summary>
		public bool BeforeStory { get; set; }
	}

	/// <summary>A player's state as the server keeps it (persons.txt).</summary>
	public class Person
	{
		public long PersonId { get; set; }
		public int CivilizationId { get; set; }
		public int Age { get; set; }
		public int MaxAge { get; set; }
		public int CivilizationPoint { get; set; }
		public int ConsumedCivilizationPoint { get; set; }
		public bool IsTutorialClear { get; set; }
		public List<int> UnlockedTechnologies { get; set; }
		/// <summary>Campaign scenario id to the highest difficulty cleared.</summary>
		public Dictionary<int, int> ClearedCampaigns { get; set; }
		public string TechnologyTutorialProgress { get; set; }
		public List<string> LinkedServices { get; set; }
		public bool InterruptedBattle { get; set; }
	}

	public class Server
	{
		public readonly List<Bundle> Bundles;
		private readonly List<Person> persons;
		private byte[] master;
		private int masterVersion;

		public Server()
		{
			this.Bundles = Rows("bundles.txt").Select(r => new Bundle { Name = r[0], Size = long.Parse(r[1]), BeforeStory = r[2] == "yes" }).ToList();
			this.persons = Rows("persons.txt").Select(r => new Person
			{
				PersonId = long.Parse(r[0]), CivilizationId = int.Parse(r[1]), Age = int.Parse(r[2]), MaxAge = int.Parse(r[3]),
				CivilizationPoint = int.Parse(r[4]), ConsumedCivilizationPoint = int.Parse(r[5]), IsTutorialClear = r[6] == "1",
				UnlockedTechnologies = Items(r[7]).Select(int.Parse).ToList(),
				ClearedCampaigns = Items(r[8]).Select(c => c.Split(':')).ToDictionary(c => int.Parse(c[0]), c => int.Parse(c[1])),
				TechnologyTutorialProgress = r[9], LinkedServices = Items(r[10]).ToList(), InterruptedBattle = r[11] == "1"
			}).ToList();
		}

		/// <summary>The version of the master database (its user_version).</summary>
		public int MasterVersion
		{
			get
			{
				this.GetMasterDatabase();
				return this.masterVersion;
			}
		}

		/// <summary>The master database file: the game's schema with the rows of master.sql.</summary>
		public byte[] GetMasterDatabase()
		{
			if (this.master == null)
			{
				string path = Path.GetTempFileName();
				using (var conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString()))
				{
					conn.Open();
					SqliteCommand command = conn.CreateCommand();
					command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "master_schema.sql")) + File.ReadAllText(PathOf("master.sql"));
					command.ExecuteNonQuery();
					command.CommandText = "PRAGMA user_version";
					this.masterVersion = Convert.ToInt32(command.ExecuteScalar());
				}
				this.master = File.ReadAllBytes(path);
				File.Delete(path);
			}
			return this.master;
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

		public Person Login(long personId)
		{
			var person = this.persons.Find(p => p.PersonId == personId);
			if (person == null)
			{
				throw new InvalidOperationException("unknown person " + personId);
			}
			return person;
		}

		/// <summary>True when the person left a battle unfinished.</summary>
		public bool HasInterruptedBattle(long personId)
		{
			return this.Login(personId).InterruptedBattle;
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

		/// <summary>A comma-separated list; "-" for none.</summary>
		private static string[] Items(string field)
		{
			return field == "-" ? new string[0] : field.Split(',');
		}
	}
}
