/*
 * Wraps Microsoft.Data.Sqlite: the connection opens its file on construction, and each query
 * returns a reader that has already run its command and owns that command until it is disposed.
 */
using System;
using Microsoft.Data.Sqlite;

namespace DataModel
{
	// A database file, opened at once.
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		public SqliteConnection(string path) : base(new SqliteConnectionStringBuilder { DataSource = path }.ToString())
		{
			this.Open();
		}

		public SqliteReader ExecuteQuery(string sql)
		{
			SqliteCommand command = this.CreateCommand();
			command.CommandText = sql;
			return new SqliteReader(command);
		}
	}

	public class SqliteReader : IDisposable
	{
		private readonly SqliteCommand command;
		private readonly SqliteDataReader reader;

		public SqliteReader(SqliteCommand command)
		{
			this.command = command;
			// ExecuteReader runs the SQL here, so a bad query throws from ExecuteQuery rather than
			// from Read.
			this.reader = command.ExecuteReader();
		}

		public bool Read() { return this.reader.Read(); }
		public int GetInt32(int i) { return this.reader.GetInt32(i); }
		public bool GetBoolean(int i) { return this.reader.GetBoolean(i); }
		public string GetString(int i) { return this.reader.GetString(i); }
		public bool IsDBNull(int i) { return this.reader.IsDBNull(i); }

		public void Dispose()
		{
			// Disposes the reader and its command; the connection stays open for further queries.
			this.reader.Dispose();
			this.command.Dispose();
		}
	}
}
