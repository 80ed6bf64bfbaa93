/*
 * Maps technology_recommend_m rows onto readonly records pairing a technology id with a
 * civilization id. TechnologyMaster.IsRecommend looks one up by both ids, so a technology is
 * recommended only for the civilizations listed here.
 */
using System.Collections.Generic;
using DataModel;

namespace Sisters
{

	public class TechnologyRecommendMaster
	{
		private const string SELECT_STMT = "SELECT technology_m_id, civilization_m_id FROM technology_recommend_m";
		public readonly int technology_m_id;
		public readonly int civilization_m_id;

		public TechnologyRecommendMaster (int technology_m_id, int civilization_m_id)
		{
			this.technology_m_id = technology_m_id;
			this.civilization_m_id = civilization_m_id;
		}

		/// <summary>
		/// Lazy: the query runs on enumeration and the reader is disposed afterwards; an empty
		/// whereClause selects all rows.
		/// </summary>
		public static IEnumerable<TechnologyRecommendMaster> LoadAll (SqliteConnection conn, string whereClause = "")
		{
				string query;
				if (whereClause != string.Empty) {
						query = SELECT_STMT + " WHERE " + whereClause;
				} else {
						query = SELECT_STMT;
				}

				using (SqliteReader reader = conn.ExecuteQuery(query)) {
						while (reader.Read()) {
								yield return new TechnologyRecommendMaster(reader.GetInt32(0), reader.GetInt32(1));
						}
				}
		}

		public override string ToString ()
		{
				return string.Format("TechnologyRecommendMaster(technology_m_id={0}, civilization_m_id={1})", this.technology_m_id, this.civilization_m_id);
		}
	}
}
