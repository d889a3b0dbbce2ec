/*
 * Tests how DB builds document keys and draws numbers from key_tabelle. generate_key makes a
 * 22-character key from a fixed nine-character prefix, the current year, the number zero-padded to
 * eight digits and a modulo-10 check digit computed over characters 6 to 20. get_dbkey increments
 * the stored counter for a description. It returns a full key for "Dokument" and the plain number
 * for any other description. The class fixture gives each test class its own database.
 */
using System.Data;
using Database;
using edoka_dms;
using Helper;
using Xunit;

// DB keeps its stored-procedure parameters in a static table: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
	public class KeyTests : IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public KeyTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		[Fact]
		public void generate_key_pads_the_key_and_appends_the_modulo10_digit()
		{
			string year = DateTime.Now.Year.ToString();

			string key = new DB().generate_key("123");

			// The prefix takes characters 0 to 8 and the year characters 9 to 12. "123" is padded
			// to "00000123" in characters 13 to 20. The year is read at run time because the key
			// carries the current one.
			Assert.Equal("OFFEDK008" + year + "00000123", key.Substring(0, 21));
			Assert.Equal(DivFnkt.modulo10(key.Substring(6, 15)).ToString(), key.Substring(21));
			// By hand for 008202600000123, carry = table[(carry + digit) % 10] with table
			// 0,9,4,6,8,2,7,1,3,5: 0 0 3 2 4 7 6 7 1 9 5 2 6 3 7, so the digit is (10 - 7) % 10 = 3.
			Assert.Equal(3, DivFnkt.modulo10("008202600000123"));
		}

		[Fact]
		public void get_dbkey_draws_consecutive_document_ids()
		{
			DB db = standIn.NewDB();

			string first = db.get_dbkey("Dokument");
			string second = db.get_dbkey("Dokument");

			Assert.Equal(22, first.Length);
			Assert.Equal(DivFnkt.modulo10(first.Substring(6, 15)).ToString(), first.Substring(21));
			// Characters 13 to 20 hold the counter, so two draws in a row must differ by exactly
			// one.
			Assert.Equal(int.Parse(first.Substring(13, 8)) + 1, int.Parse(second.Substring(13, 8)));
			Assert.Equal(db.generate_key(int.Parse(second.Substring(13, 8)).ToString()), second);
		}

		[Fact]
		public void get_dbkey_draws_through_an_open_provider_and_leaves_its_connection_open()
		{
			clsConnectionProvider cp = standIn.OpenProvider();
			clsMyKey_Tabelle keys = new clsMyKey_Tabelle();
			keys.cpMainConnectionProvider = cp;

			// Through clsMyKey_Tabelle the draw comes back as the bare counter value, which is why
			// the next line can parse it as an integer.
			string first = keys.get_dbkey("Dokument");

			// The provider belongs to the caller, so the draw must leave its connection open; the
			// test closes it itself afterwards.
			Assert.Equal(ConnectionState.Open, cp.scoDBConnection.State);
			Assert.Equal((int.Parse(first) + 1).ToString(), keys.get_dbkey("Dokument"));
			cp.CloseConnection(true);
		}

		[Fact]
		public void get_dbkey_gives_other_tables_the_plain_number()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into key_tabelle (beschreibung, key_wert) values ('Notiz', 41)");

			// The counter starts at 41, so the draw returns "42" without prefix, year or check
			// digit and writes 42 back to the row.
			Assert.Equal("42", db.get_dbkey("Notiz"));
			Assert.Equal(42, standIn.Scalar("select key_wert from key_tabelle where beschreibung = 'Notiz'"));
		}
	}
}
