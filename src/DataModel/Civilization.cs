/*
 * Exposes a civilization through ICivilization. The id and graphic are read through to the master
 * row on each access, while the age is stored alongside.
 */
using Sisters;

namespace DataModel
{
	public interface ICivilization
	{
		CivilizationMaster CivilizationMaster { get; }
		int CivilizationID { get; }
		string Graphic { get; }
	}

	// The player's civilization: its master row and the age reached in it.
	public class Civilization : ICivilization
	{
		public Civilization(CivilizationMaster master, int age)
		{
			this.CivilizationMaster = master;
			this.Age = age;
		}

		public CivilizationMaster CivilizationMaster { get; private set; }
		public int Age { get; private set; }
		public int CivilizationID { get { return this.CivilizationMaster.CivilizationID; } }
		/// <summary>
		/// DMUtility lower-cases this to name the civilization's background asset.
		/// </summary>
		public string Graphic { get { return this.CivilizationMaster.Graphic; } }
	}
}
