/*
 * Maps technology_pack_m rows, each pairing a pack id with one technology id, onto readonly
 * records. A pack with several technologies therefore appears as several rows.
 */
using System.Collections.Generic;
using DataModel;

namespace Sisters
{

	public class TechnologyPackMaster
	{
		/// <summary>
		/// Column order must match reader indexes 0 and 1 in LoadAll.
		/// </summary>
		private const string SELECT_STMT = "SELECT technology_pack_id, technology_m_id FROM technology_pack_m";

		public readonly int technology_pack_id;
		public readonly int technology_m_id;

		public TechnologyPackMaster (int technology_pack_id, int technology_m_id)
		{
			this.technology_pack_id = technology_pack_id;
			this.technology_m_id = technology_m_id;
		}

		/// <summary>
		/// Lazy: the query runs on enumeration, the reader is disposed afterwards, and an empty
		/// whereClause selects all rows.
		/// </summary>
		public static IEnumerable<TechnologyPackMaster> LoadAll (SqliteConnection conn, string whereClause = "")
		{
				string query;
				if (whereClause != string.Empty) {
						query = SELECT_STMT + " WHERE " + whereClause;
				} else {
						query = SELECT_STMT;
				}

				using (SqliteReader reader = conn.ExecuteQuery(query)) {
						while (reader.Read()) {
								yield return new TechnologyPackMaster(reader.GetInt32(0), reader.GetInt32(1));
						}
				}
		}

		public override string ToString ()
		{
				return string.Format("TechnologyPackMaster(technology_pack_id={0}, technology_m_id={1})", this.technology_pack_id, this.technology_m_id);
		}
	}
}
