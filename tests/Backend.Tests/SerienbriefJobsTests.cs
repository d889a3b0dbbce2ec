/*
 * Exercises the serial-letter jobs of DB, each test with a fresh database from the class fixture
 * and its own temp folder. The jobs covered are saving and reloading a letter with its recipients,
 * storing and replacing templates and per-entry documents, and checking recipients' partner
 * numbers in a TMPSB_ table. They also cover building the EDKB09_ data table that
 * Fill_And_Get_Data fills with newly drawn document keys. Letter, LetterData and LetterWithData
 * build inputs in the shape callers pass. LetterWithData saves the letter before creating its data
 * table, because the table name carries the letter's serienbriefnr.
 */
using System.Data;
using Database;
using Model;
using Xunit;

namespace Backend.Tests
{
	public class SerienbriefJobsTests : TempFolderTest, IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public SerienbriefJobsTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		/// <summary>A letter as a caller fills it, with one recipient per (partner number, status).</summary>
		private static serienbrief Letter(int dokumenttypnr, params (string Partnernr, int Status)[] recipients)
		{
			// Every field set here is read back in the first test. approved and approval2 stay at
			// their defaults, and the load test expects 0 for both.
			serienbrief sb = new serienbrief
			{
				bezeichnung = "Zinsanpassung", verantwortlich = 7, postzustellung = 1, dokumentdatum = new DateTime(2024, 3, 1),
				zustaendig = 8, unterschriftlinks = 7, unterschriftrechts = 9, team = 3, archivdatum = new DateTime(2024, 4, 1),
				termin = new DateTime(2024, 3, 15, 10, 30, 0), bemerkung = "Frühling", erstellt_am = new DateTime(2024, 2, 1),
				mutiert_am = new DateTime(2024, 2, 2), mutierer = 7, aktiv = true, status = 1, dokumenttypnr = dokumenttypnr,
				vertrag = 5, ppfaktura = 1, officevorlagenr = 12, toapproval = 1, approval1 = 1, faksimile = 1, ohneunterschrift = 1,
			};
			// Both recipient columns are untyped, so the status is stored as text. An empty
			// partner number is a valid entry that later jobs treat specially.
			DataTable empf = sb.dsempfaenger.Tables.Add("Empfaenger");
			empf.Columns.Add("Partnernr");
			empf.Columns.Add("status");
			foreach (var (partnernr, status) in recipients)
			{
				empf.Rows.Add(partnernr, status.ToString());
			}
			return sb;
		}

		/// <summary>The letter's data as a caller passes it: partner number first, the key column IntEintragnr.</summary>
		private static DataTable LetterData(params string[] columns)
		{
			DataTable dt = new DataTable();
			// Partnernr and IntEintragnr always come first, in that order, and the extra columns
			// follow.
			foreach (string c in new[] { "Partnernr", "IntEintragnr" }.Concat(columns))
			{
				dt.Columns.Add(c);
			}
			return dt;
		}

		/// <summary>Saves a letter of that document type with two recipients and stores its two data rows.</summary>
		private serienbrief LetterWithData(DB db, int dokumenttypnr)
		{
			serienbrief sb = Letter(dokumenttypnr, ("501", 0), ("502", 0));
			db.Save_Serienbrief(sb, temp);
			DataTable dt = LetterData("Anrede");
			dt.Rows.Add("501", "1", "Herr");
			dt.Rows.Add("502", "2", "Frau");
			// The table must exist before Save_sb_Data_To_Temptable can write the two rows into
			// it.
			db.Create_sb_SQL_Server_Table(ref dt, sb);
			db.Save_sb_Data_To_Temptable(ref dt, sb);
			return sb;
		}

		[Fact]
		public void Save_Serienbrief_inserts_then_updates_and_Load_Serienbrief_reads_it_all_back()
		{
			DB db = standIn.NewDB();
			// The second recipient has an empty partner number and status 1, and it must still
			// come back from Load_Serienbrief.
			serienbrief sb = Letter(0, ("501", 0), ("", 1));

			int nr = db.Save_Serienbrief(sb, temp);
			serienbrief loaded = db.Load_Serienbrief(new serienbrief { serienbriefnr = nr }, temp);

			Assert.True(nr > 0);
			Assert.Equal("Zinsanpassung", loaded.bezeichnung);
			Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 0), loaded.termin);
			Assert.Equal("Frühling", loaded.bemerkung);
			Assert.Equal((7, 9, 3, 5), (loaded.unterschriftlinks, loaded.unterschriftrechts, loaded.team, loaded.vertrag));
			Assert.Equal((1, 12, 1, 0, 1, 0, 1, 1), (loaded.ppfaktura, loaded.officevorlagenr, loaded.toapproval, loaded.approved,
				loaded.approval1, loaded.approval2, loaded.faksimile, loaded.ohneunterschrift));
			Assert.Equal(new[] { "501", "" }, loaded.dsempfaenger.Tables[0].Rows.Cast<DataRow>().Select(r => r["Partnernr"].ToString()));
			// The folder passed to Save and Load is left empty, so neither call leaves a file
			// behind for this letter.
			Assert.Empty(Directory.GetFiles(temp));

			loaded.bezeichnung = "Zinsanpassung 2";
			loaded.ppfaktura = 0;
			loaded.faksimile = 0;
			loaded.dsempfaenger.Tables[0].Rows.Add("503", "0");
			// A letter that already carries a number is updated rather than inserted, and the same
			// number is returned.
			Assert.Equal(nr, db.Save_Serienbrief(loaded, temp));
			serienbrief reloaded = db.Load_Serienbrief(new serienbrief { serienbriefnr = nr }, temp);

			Assert.Equal("Zinsanpassung 2", reloaded.bezeichnung);
			Assert.Equal((0, 0, 12), (reloaded.ppfaktura, reloaded.faksimile, reloaded.officevorlagenr));
			Assert.Equal(3, reloaded.dsempfaenger.Tables[0].Rows.Count);
			Assert.Equal(1, standIn.Scalar("select count(*) from edex_sb_empfaenger where serienbriefnr = " + nr));
		}

		[Fact]
		public void save_sb_vorlage_to_db_stores_then_replaces_the_template_that_get_sb_vorlage_returns()
		{
			DB db = standIn.NewDB();

			// The return value is the path of the source file. get_sb_vorlage writes the stored
			// template into the folder as the number plus the given extension.
			string saved = db.save_sb_vorlage_to_db(WriteFile("a.docx", new byte[] { 1, 2, 3 }), "docx", 901);
			string first = db.get_sb_vorlage(901, temp);
			byte[] firstContent = File.ReadAllBytes(first);
			// Saving again under number 901 replaces the stored content rather than adding a
			// second template. The next read therefore yields the new bytes at the same path.
			db.save_sb_vorlage_to_db(WriteFile("b.docx", new byte[] { 4, 5 }), "docx", 901);
			string second = db.get_sb_vorlage(901, temp);

			Assert.Equal(temp + "901.docx", first);
			Assert.Equal(new byte[] { 1, 2, 3 }, firstContent);
			Assert.Equal(temp + "901.docx", second);
			Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(second));
			Assert.Equal(temp + "a.docx", saved);
			// No server listens on port 1: the failed save answers "" like every other failure.
			Assert.Equal("", new DB("Data Source=127.0.0.1,1;User ID=sa;Password=x;Encrypt=false;Connect Timeout=1").save_sb_vorlage_to_db(temp + "a.docx", "docx", 902));
		}

		[Fact]
		public void save_serienbrief_datei_stores_then_replaces_a_letter_entrys_document()
		{
			DB db = standIn.NewDB();
			string file = WriteFile("brief1.docx", new byte[] { 7, 8 });

			Assert.Equal(file, db.save_serienbrief_datei(903, 2, file, "SBDOK1"));
			// The second save under the same dokumentid replaces the first, so only one row with
			// the newer single byte remains.
			Assert.Equal(file, db.save_serienbrief_datei(903, 2, WriteFile("brief1.docx", new byte[] { 9 }), "SBDOK1"));

			// dbo.BinaryToBase64 turns the binary document into text so it can be compared with
			// Convert.ToBase64String.
			DataTable rows = db.Get_Tabledata("select serienbriefnr, eintragnr, dbo.BinaryToBase64(dokument) as data from edex_sb_serienbrief_dokument where dokumentid = 'SBDOK1'", false, true);
			Assert.Single(rows.Rows);
			Assert.Equal((903, 2), ((int)rows.Rows[0]["serienbriefnr"], (int)rows.Rows[0]["eintragnr"]));
			Assert.Equal(Convert.ToBase64String(new byte[] { 9 }), rows.Rows[0]["data"]);
		}

		[Fact]
		public void Partner_check_passes_known_partners_and_fails_unknown_ones()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into partner (partnernr, name) values (601, 'Bekannt')");
			// Partner 601 is known, 602 is unknown, the third recipient is empty and 603 has
			// status 1.
			serienbrief sb = Letter(0, ("601", 0), ("602", 0), ("", 0), ("603", 1));

			db.create_sb_check_table(31);
			db.save_sb_checkdata(31, sb);
			DataTable stored = db.Get_Tabledata("select Partnernr, Status, Rowid, Fehlercode from TMPSB_31 order by Rowid", false, true);
			DataTable checkedRows = db.Check_sb_Data(31, sb);

			// One row per recipient whose status is not 1; an empty partner number is marked -1.
			Assert.Equal(new[] { "601,0,0,3", "602,0,1,3", "0,-1,2,0" },
				stored.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			// Traced case by case: 603 with status 1 was never stored, and the empty entry was
			// stored as partner 0 with status -1 and error code 0. The check sets 601 to status 1
			// with error code 0. It sets 602 to -1 and keeps error code 3. The empty entry is left
			// as it was.
			Assert.Equal(new[] { "601,1,0", "602,-1,3", "0,-1,0" },
				checkedRows.Rows.Cast<DataRow>().Select(r => r["Partnernr"] + "," + r["Status"] + "," + r["Fehlercode"]));

			// Creating the check table again for the same number leaves it empty.
			db.create_sb_check_table(31);
			Assert.Equal(0, standIn.Scalar("select count(*) from TMPSB_31"));
		}

		[Fact]
		public void Letter_data_table_is_created_filled_with_the_next_reserved_ids_and_replaced()
		{
			DB db = standIn.NewDB();
			// bedr 0 on document type 61 means rows get no second key.
			db.Exec_SQL("insert into dokumenttyp (dokumenttypnr, bezeichnung, bedr) values (61, 'Brief', 0)");
			serienbrief sb = LetterWithData(db, 61);
			DataTable stored = db.Get_Tabledata("EDKB09_" + sb.serienbriefnr);

			// A leading NRPAR00 column is added in front of the caller's columns.
			Assert.Equal(new[] { "NRPAR00", "Partnernr", "IntEintragnr", "Anrede" }, stored.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			// The first column is stored as NRPAR00; the table's own column of that name stays empty.
			Assert.Equal(new[] { "501,,1,Herr", "502,,2,Frau" }, stored.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));

			// Setting the counter to 9999998 makes the two draws 9999999 and 10000000. That
			// crosses from seven to eight digits, which generate_key pads to "09999999" and
			// "10000000".
			db.Exec_SQL("update key_tabelle set key_wert = 9999998 where beschreibung = 'Dokument'");
			DataTable filled = db.Fill_And_Get_Data(sb);

			Assert.Equal(new[] { "9999999", "10000000" }.Select(db.generate_key), filled.Rows.Cast<DataRow>().Select(r => r["Dokumentid"]));
			// With bedr 0 the second key column exists but is set to an empty string for every
			// row.
			Assert.All(filled.Rows.Cast<DataRow>(), r => Assert.Equal("", r["dokumentidbdr"]));
			Assert.Equal(new[] { "Herr", "Frau" }, filled.Rows.Cast<DataRow>().Select(r => r["Anrede"]));
			// The counter keeps the last value drawn, one higher per row.
			Assert.Equal(10000000, standIn.Scalar("select key_wert from key_tabelle where beschreibung = 'Dokument'"));

			DataTable other = LetterData("Neu");
			// Creating the data table again with other columns drops the old columns and rows. The
			// new table has the same leading NRPAR00 column.
			db.Create_sb_SQL_Server_Table(ref other, sb);
			DataTable replaced = db.Get_Tabledata("EDKB09_" + sb.serienbriefnr);

			Assert.Equal(new[] { "NRPAR00", "Partnernr", "IntEintragnr", "Neu" }, replaced.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Empty(replaced.Rows);
		}

		[Fact]
		public void Fill_And_Get_Data_gives_each_row_a_second_id_when_the_document_type_asks_for_it()
		{
			DB db = standIn.NewDB();
			// bedr 1 makes every row draw a second key.
			db.Exec_SQL("insert into dokumenttyp (dokumenttypnr, bezeichnung, bedr) values (62, 'Brief mit BedR', 1)");
			serienbrief sb = LetterWithData(db, 62);
			db.Exec_SQL("update key_tabelle set key_wert = 9999998 where beschreibung = 'Dokument'");

			DataTable filled = db.Fill_And_Get_Data(sb);

			// Keys are drawn row by row, Dokumentid before dokumentidbdr. From 9999998 that gives
			// 9999999 and 10000000 for the first row and 10000001 and 10000002 for the second.
			Assert.Equal(new[] { "9999999", "10000000", "10000001", "10000002" }.Select(db.generate_key),
				filled.Rows.Cast<DataRow>().SelectMany(r => new[] { r["Dokumentid"], r["dokumentidbdr"] }));
			Assert.Equal(10000002, standIn.Scalar("select key_wert from key_tabelle where beschreibung = 'Dokument'"));
		}
	}
}
