using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DataModel;

namespace Sisters
{
	// The base of a master row class T: one row of the table named after T (BattleSoldierMaster:
	// battle_soldier_m) whose columns are the parameters of T's constructor, in order.
	public abstract class MasterRow<T>
	{
		// Lazy read as in TechnologyPackMaster.LoadAll: whereClause is appended verbatim, and an
		// empty string means no filter.
		public static IEnumerable<T> LoadAll(SqliteConnection conn, string whereClause = "")
		{
			ConstructorInfo constructor = typeof(T).GetConstructors()[0];
			ParameterInfo[] parameters = constructor.GetParameters();
			string select = "SELECT " + string.Join(", ", parameters.Select(p => p.Name)) + " FROM " + Regex.Replace(typeof(T).Name, "(?<=.)([A-Z])", "_$1").ToLower().Replace("_master", "_m");
			using (SqliteReader reader = conn.ExecuteQuery(whereClause != string.Empty ? select + " WHERE " + whereClause : select))
			{
				while (reader.Read())
				{
					object[] args = new object[parameters.Length];
					for (int i = 0; i < args.Length; i++)
					{
						Type type = parameters[i].ParameterType;
						args[i] = reader.IsDBNull(i) ? null : type == typeof(string) ? reader.GetString(i) : type == typeof(bool) ? reader.GetBoolean(i) : type.IsEnum ? Enum.ToObject(type, reader.GetInt32(i)) : (object)reader.GetInt32(i);
					}
					yield return (T)constructor.Invoke(args);
				}
			}
		}
	}
}
