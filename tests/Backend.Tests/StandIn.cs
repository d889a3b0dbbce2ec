using System.Data.SqlClient;
using Database;
using edoka_dms;
using SqlServerStandIn;

namespace Backend.Tests
{
	/// <summary>
	/// The SQL Server stand-in, started in-process on a free port with a fresh database from
	/// src/Database/schema.sql; one per test class.
	/// </summary>
	public sealed class StandIn : IDisposable
	{
		private readonly TdsServer server = new TdsServer(Path.Combine(AppContext.BaseDirectory, "schema.sql"));

		public string ConnectionString => server.ConnectionString;

		public DB NewDB() => new DB(ConnectionString);

		/// <summary>An open provider connection, as DB hands it to the table classes.</summary>
		public clsConnectionProvider OpenProvider()
		{
			clsConnectionProvider cp = new clsConnectionProvider();
			cp.sConnectionString = ConnectionString;
			cp.OpenConnection();
			return cp;
		}

		/// <summary>The first column of the first row of a query, read through DB.</summary>
		public object Scalar(string sql) => NewDB().Get_Tabledata(sql, false, true).Rows[0][0];

		public void Dispose()
		{
			SqlConnection.ClearAllPools();
			server.Dispose();
		}
	}
}
