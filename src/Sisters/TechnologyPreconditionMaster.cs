/*
 * Maps technology_precondition_m rows onto readonly records; each row says technology_m_id
 * requires pre_technology_m_id. TechnologyMaster.UnlockStatus reads these lists and raises
 * PREREQUISITE_NOT_MET when any listed pre_technology_m_id is not currently unlocked.
 */
using System.Collections.Generic;
using DataModel;

namespace Sisters
{

	public class TechnologyPreconditionMaster
	{
		private const string SELECT_STMT = "SELECT technology_m_id, pre_technology_m_id FROM technology_precondition_m";

		public readonly int technology_m_id;
		public readonly int pre_technology_m_id;

		public TechnologyPreconditionMaster (int technology_m_id, int pre_technology_m_id)
		{
			this.technology_m_id = technology_m_id;
			this.pre_technology_m_id = pre_technology_m_id;
		}

		/// <summary>
		/// Lazy: the query runs on enumeration and the reader is disposed afterwards. A non-empty
		/// whereClause is appended after " WHERE ".
		/// </summary>
		public static IEnumerable<TechnologyPreconditionMaster> LoadAll (SqliteConnection conn, string whereClause = "")
		{
				string query;
				if (whereClause != string.Empty) {
						query = SELECT_STMT + " WHERE " + whereClause;
				} else {
						query = SELECT_STMT;
				}

				using (SqliteReader reader = conn.ExecuteQuery(query)) {
						while (reader.Read()) {
								yield return new TechnologyPreconditionMaster(reader.GetInt32(0), reader.GetInt32(1));
						}
				}
		}

		public override string ToString ()
		{
				return string.Format("TechnologyPreconditionMaster(technology_m_id={0}, pre_technology_m_id={1})", this.technology_m_id, this.pre_technology_m_id);
		}
	}
}
