/*
 * Each test follows one pattern on a provider connection it opens and later closes itself. One
 * object inserts and a second object, given only the key, reads the row back. The second object
 * updates, and the first re-reads and sees the change. SelectAll filtered by the key then shows
 * the row before Delete and no row after it. key_tabelle, dokument_status and edex_sb_serienbrief
 * take their key from the inserting object after Insert. mitarbeiter and dokumentstatus keys are
 * set by the caller.
 */
using System.Data;
using edoka_dms;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// Each generated table class on a provider connection, as DB uses them: Insert, SelectOne,
	/// Update, SelectAll and Delete, read back through a second object.
	/// </summary>
	public class TableClassTests : IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public TableClassTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		[Fact]
		public void clsKey_tabelle_round_trip()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsKey_tabelle key = new clsKey_tabelle { cpMainConnectionProvider = cp };
			key.sBeschreibung = "Vorlage";
			key.iKey_wert = 7;
			key.daErstellt_am = new DateTime(2026, 3, 4, 5, 6, 7);
			// Insert fills iKeynr, which the reading object needs before SelectOne.
			key.Insert();

			clsKey_tabelle read = new clsKey_tabelle { cpMainConnectionProvider = cp, iKeynr = key.iKeynr };
			read.SelectOne();
			// Fields are wrapper types read through Value, with IsNull for columns that hold no
			// value.
			Assert.Equal("Vorlage", read.sBeschreibung.Value);
			Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), read.daErstellt_am.Value);
			// iMandantnr was never set on insert, so it reads back as null.
			Assert.True(read.iMandantnr.IsNull);

			read.iKey_wert = 8;
			read.Update();
			key.SelectOne();
			Assert.Equal(8, key.iKey_wert.Value);
			// SelectAll returns a DataTable, and DataTable.Select filters it in memory with the
			// given expression.
			Assert.Single(key.SelectAll().Select("keynr = " + key.iKeynr.Value));

			key.Delete();
			Assert.Empty(key.SelectAll().Select("keynr = " + key.iKeynr.Value));
			cp.CloseConnection(true);
		}

		[Fact]
		public void clsMitarbeiter_round_trip()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsMitarbeiter employee = new clsMitarbeiter { cpMainConnectionProvider = cp };
			// The employee number is chosen by the caller, so a fixed 501 serves as the key for
			// reading, filtering and deleting.
			employee.iMitarbeiternr = 501;
			employee.sName = "Keller";
			employee.sTgnummer = "TG501";
			employee.iFuermandant = 1;
			employee.bShowtip = true;
			employee.iPartnernr = 0;
			employee.bMailempfang = false;
			employee.Insert();

			clsMitarbeiter read = new clsMitarbeiter { cpMainConnectionProvider = cp, iMitarbeiternr = 501 };
			read.SelectOne();
			Assert.Equal("TG501", read.sTgnummer.Value);
			Assert.True(read.bShowtip.Value);
			// false is stored as a value, not as null, so Value can be read.
			Assert.False(read.bMailempfang.Value);

			read.sName = "Keller-Huber";
			read.Update();
			employee.SelectOne();
			Assert.Equal("Keller-Huber", employee.sName.Value);
			Assert.Single(employee.SelectAll().Select("mitarbeiternr = 501"));

			employee.Delete();
			Assert.Empty(employee.SelectAll().Select("mitarbeiternr = 501"));
			cp.CloseConnection(true);
		}

		[Fact]
		public void clsDokumentstatus_round_trip()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsDokumentstatus status = new clsDokumentstatus { cpMainConnectionProvider = cp };
			// The status key is set by the caller, so 601 identifies the row in every later step.
			status.iDokumentstatusnr = 601;
			status.iDokumenttypnr = 60;
			status.iReihenfolge = 1;
			status.bFolgestatus_durch_anderen_verantwortlichen = false;
			status.bDokumentbearbeitung_moeglich = true;
			status.iErledigung_ab = 0;
			status.iStatus_bezeichnungnr = 1;
			status.Insert();

			clsDokumentstatus read = new clsDokumentstatus { cpMainConnectionProvider = cp, iDokumentstatusnr = 601 };
			read.SelectOne();
			Assert.Equal(60, read.iDokumenttypnr.Value);
			Assert.True(read.bDokumentbearbeitung_moeglich.Value);

			read.iReihenfolge = 2;
			read.Update();
			status.SelectOne();
			Assert.Equal(2, status.iReihenfolge.Value);
			Assert.Single(status.SelectAll().Select("dokumentstatusnr = 601"));

			status.Delete();
			Assert.Empty(status.SelectAll().Select("dokumentstatusnr = 601"));
			cp.CloseConnection(true);
		}

		[Fact]
		public void clsDokument_status_round_trip()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsDokument_status status = new clsDokument_status { cpMainConnectionProvider = cp };
			// The property name is used as it stands.
			status.sDokumenitid = "D701";
			status.iStatus_bezeichnungnr = 1;
			status.sBezeichnung = "In Bearbeitung";
			status.sReihenfolge = "1";
			status.Insert();

			// The key is taken from the inserting object, which Insert has filled.
			clsDokument_status read = new clsDokument_status { cpMainConnectionProvider = cp, iDokument_statusnr = status.iDokument_statusnr };
			read.SelectOne();
			Assert.Equal("D701", read.sDokumenitid.Value);
			Assert.Equal("In Bearbeitung", read.sBezeichnung.Value);

			read.sReihenfolge = "2";
			read.Update();
			status.SelectOne();
			Assert.Equal("2", status.sReihenfolge.Value);
			Assert.Single(status.SelectAll().Select("dokument_statusnr = " + status.iDokument_statusnr.Value));

			status.Delete();
			Assert.Empty(status.SelectAll().Select("dokument_statusnr = " + status.iDokument_statusnr.Value));
			cp.CloseConnection(true);
		}

		[Fact]
		public void clsEdex_sb_serienbrief_round_trip()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsEdex_sb_serienbrief letter = new clsEdex_sb_serienbrief { cpMainConnectionProvider = cp };
			letter.sBezeichnung = "Zinsanpassung";
			letter.iDokumenttypnr = 80;
			letter.daDokumentdatum = new DateTime(2026, 5, 1);
			letter.bAktiv = true;
			// Only four fields are set; the rest stay null on insert.
			letter.Insert();

			clsEdex_sb_serienbrief read = new clsEdex_sb_serienbrief { cpMainConnectionProvider = cp, iSerienbriefnr = letter.iSerienbriefnr };
			read.SelectOne();
			Assert.Equal("Zinsanpassung", read.sBezeichnung.Value);
			Assert.Equal(new DateTime(2026, 5, 1), read.daDokumentdatum.Value);

			read.sBemerkung = "zweiter Entwurf";
			read.Update();
			letter.SelectOne();
			Assert.Equal("zweiter Entwurf", letter.sBemerkung.Value);
			// The second object loaded the whole row before its Update, so the unchanged
			// iDokumenttypnr keeps 80 after the update.
			Assert.Equal(80, letter.iDokumenttypnr.Value);
			Assert.Single(letter.SelectAll().Select("serienbriefnr = " + letter.iSerienbriefnr.Value));

			letter.Delete();
			Assert.Empty(letter.SelectAll().Select("serienbriefnr = " + letter.iSerienbriefnr.Value));
			cp.CloseConnection(true);
		}
	}
}
