/*
 * Runs the DB class against a SQL Server database reached through the class fixture. Each test
 * takes a fresh DB from NewDB, seeds rows with Exec_SQL and calls the method under test. It then
 * checks the returned DataTable or reads the result back through the fixture's Scalar. The fixture
 * and its database are shared by the whole class, so each test uses its own partner, staff or key
 * numbers to keep its rows apart from other tests.
 */
using System.Data;
using System.Data.SqlClient;
using Database;
using Xunit;

namespace Backend.Tests
{
	public class DataJobsTests : IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public DataJobsTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		[Fact]
		public void Get_Tabledata_reads_by_table_name_by_sql_and_by_procedure()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into partner (partnernr, name, ort) values (11, 'Muster', 'Bern')");
			db.Exec_SQL("insert into key_tabelle (beschreibung, key_wert) values ('Tabledata', 5)");

			// The insert leaves keynr to the database, so its value is read back to address the
			// row through the stored procedure.
			object keynr = standIn.Scalar("select keynr from key_tabelle where beschreibung = 'Tabledata'");

			DataTable all = db.Get_Tabledata("partner");
			// A bare table name and a full select both go through Get_Tabledata; the two extra
			// flags let the text run as a plain select.
			DataTable one = db.Get_Tabledata("select ort from partner where partnernr = 11", false, true);
			// Parameters collect on the DB object, so they are cleared before @ikeynr is added as
			// a string; the single true flag then runs the text as a stored procedure.
			db.clear_parameter();
			db.add_parameter("@ikeynr", keynr.ToString());
			DataTable key = db.Get_Tabledata("dbo.[pr_key_tabelle_SelectOne]", true);

			// The whole partner table comes back, so the row is picked by key rather than by
			// position.
			Assert.Equal("Muster", all.Select("partnernr = 11")[0]["name"]);
			Assert.Equal("Bern", one.Rows[0]["ort"]);
			Assert.Equal(5, key.Rows[0]["key_wert"]);
		}

		[Fact]
		public void Exec_SQL_changes_rows()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into partner (partnernr, name) values (12, 'Alt')");

			db.Exec_SQL("update partner set name = 'Neu' where partnernr = 12");

			Assert.Equal("Neu", standIn.Scalar("select name from partner where partnernr = 12"));
		}

		[Fact]
		public void Update_Data_writes_a_changed_row_back()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into partner (partnernr, name, ort) values (13, 'Meier', 'Basel')");

			// Get_Tabledata_for_Update fills db.daten, which Update_Data writes back; only ort is
			// changed, and the name check shows the other columns keep their values.
			db.Get_Tabledata_for_Update("select * from partner where partnernr = 13", false, true);
			db.daten.Tables[0].Rows[0]["ort"] = "Chur";
			db.Update_Data();

			Assert.Equal("Chur", standIn.Scalar("select ort from partner where partnernr = 13"));
			Assert.Equal("Meier", standIn.Scalar("select name from partner where partnernr = 13"));
		}

		[Fact]
		public void InsertDataRow_leaves_out_the_identity_and_returns_the_new_key()
		{
			DataTable notes = new DataTable("notizen");
			DataColumn key = notes.Columns.Add("notiznr", typeof(int));
			key.AutoIncrement = true;
			notes.Columns.Add("dokumentid", typeof(string));
			notes.Columns.Add("betreff", typeof(string));
			DataRow row = notes.NewRow();
			row["dokumentid"] = "D1";
			row["betreff"] = "Rückruf";
			DB db = standIn.NewDB();

			// CreateInsertCommand builds parameters only for the columns that are not
			// AutoIncrement, so three columns give two parameters, while BuildAllFieldsSQL still
			// lists all three.
			SqlCommand command = db.CreateInsertCommand(row);
			// InsertDataRow works over the given connection string and returns the new key as an
			// int, which the last check uses to find the row.
			object newKey = db.InsertDataRow(row, standIn.ConnectionString);

			Assert.Equal("notiznr, dokumentid, betreff", db.BuildAllFieldsSQL(notes));
			Assert.Equal(2, command.Parameters.Count);
			Assert.IsType<int>(newKey);
			Assert.Equal("Rückruf", standIn.Scalar("select betreff from notizen where notiznr = " + newKey));
		}

		[Fact]
		public void Missing_table_throws_from_Exec_SQL_and_gives_null_from_Get_Tabledata()
		{
			DB db = standIn.NewDB();

			// The two calls differ on failure: Exec_SQL lets the SqlException escape with the
			// table name in its message, while Get_Tabledata returns null.
			SqlException error = Assert.Throws<SqlException>(() => db.Exec_SQL("delete from fehlt"));

			Assert.Contains("fehlt", error.Message);
			Assert.Null(db.Get_Tabledata("fehlt"));
		}

		[Fact]
		public void Get_Mitarbeiternr_takes_numbers_and_looks_up_tg_numbers()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into mitarbeiter (mitarbeiternr, tgnummer, fuermandant, showtip, partnernr) values (77, 'TG77', 1, 0, 0)");

			// No staff row 42 is seeded, so a numeric argument comes back as its own number. A TG
			// number is looked up, and an unknown one or an empty string gives 0.
			Assert.Equal(42, db.Get_Mitarbeiternr("42"));
			Assert.Equal(77, db.Get_Mitarbeiternr("TG77"));
			Assert.Equal(0, db.Get_Mitarbeiternr("TG99"));
			Assert.Equal(0, db.Get_Mitarbeiternr(""));
		}

		[Fact]
		public void Get_Teamnr_reads_the_active_standard_profile()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into profil (mitarbeiternr, team, standard, aktiv) values (78, 4, 0, 1)");
			db.Exec_SQL("insert into profil (mitarbeiternr, team, standard, aktiv) values (78, 5, 1, 1)");

			// Staff 78 has two active profiles, and only the one with standard = 1 counts, so team
			// 5 wins over 4. An unknown staff number and an empty string both give 0.
			Assert.Equal(5, db.Get_Teamnr("78"));
			Assert.Equal(0, db.Get_Teamnr("79"));
			Assert.Equal(0, db.Get_Teamnr(""));
		}
	}
}
