/*
 * Drives the document side of DB against the database shared through the class fixture. Helpers
 * seed an application, a template with its file, a document type with two statuses, and document
 * rows. Each test then calls one DB method and reads the resulting columns back, through fresh DB
 * instances or the fixture's Scalar. Binary content is written through a parameterized command,
 * because Exec_SQL only takes SQL text. Binary data is compared as base64, using the database
 * function BinaryToBase64 for raw columns. Every test uses its own type, document and partner
 * numbers, and the inherited temp and WriteFile serve the calls that take file paths.
 */
using System.Data;
using System.Data.SqlClient;
using Database;
using Model;
using Xunit;

namespace Backend.Tests
{
	public class DocumentJobsTests : TempFolderTest, IClassFixture<StandIn>
	{
		/// <summary>
		/// Template and Content differ, so a check can tell a type's template apart from a
		/// document's own stored content.
		/// </summary>
		private static readonly byte[] Template = { 0x50, 0x4B, 0x03, 0x04, 0x00, 0xFF };
		private static readonly byte[] Content = { 0x25, 0x50, 0x44, 0x46, 0x00, 0x80, 0x01 };
		private readonly StandIn standIn;

		public DocumentJobsTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		/// <summary>Runs a statement with binary content bound to @b.</summary>
		private void Exec(string sql, byte[] content)
		{
			using SqlConnection connection = new SqlConnection(standIn.ConnectionString);
			using SqlCommand command = new SqlCommand(sql, connection);
			// A byte[] value binds @b as binary data, which Exec_SQL cannot pass.
			command.Parameters.AddWithValue("@b", content);
			connection.Open();
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Each call uses a new DB, so parameters or data left on another instance cannot affect
		/// the read.
		/// </summary>
		private DataTable Rows(string sql) => standIn.NewDB().Get_Tabledata(sql, false, true);

		private DataRow Row(string sql) => Rows(sql).Rows[0];

		/// <summary>Document type nr with template nr (Word, file brief.dotx, prefix EDK) and the type's statuses
		/// In Bearbeitung (reihenfolge 1) and Abgeschlossen (2); set = more column values of the type.</summary>
		private void Type(DB db, int nr, string set = null)
		{
			// Several tests call Type on the one shared database, so the application row is
			// inserted only when it is absent.
			db.Exec_SQL("insert into anwendung (anwendungnr, bezeichnung) select 4, 'Microsoft Office Word' where not exists (select 1 from anwendung where anwendungnr = 4)");
			db.Exec_SQL($"insert into office_vorlage (office_vorlagenr, bezeichnung, anwendungnr, prefix_dokumentname) values ({nr}, 'Brief', 4, 'EDK')");
			Exec($"insert into office_vorlage_datei (office_vorlage_dateinr, vorlage, dateiname) values ({nr}, @b, 'brief.dotx')", Template);
			db.Exec_SQL("insert into dokumenttyp (dokumenttypnr, bezeichnung, office_vorlagenr, zu_retournieren, eldokimport, nurnative, aufbewahrungsfrist_elektronisch, "
				+ $"aufbewahrungsfrist_physisch, tage_mutation, dbearbeitungszeit, anzahl_tage) values ({nr}, 'Offerte', {nr}, 0, 0, 0, 10, 5, 30, 60, 14)");
			// Status numbers are built by appending a digit to nr in the SQL text: nr 21 gives 212
			// for Abgeschlossen (status_bezeichnungnr -2) and 211 for In Bearbeitung.
			db.Exec_SQL("insert into dokumentstatus (dokumentstatusnr, dokumenttypnr, status_bezeichnungnr, reihenfolge, folgestatus_durch_anderen_verantwortlichen, "
				+ $"dokumentbearbeitung_moeglich, erledigung_ab, aktiv) values ({nr}2, {nr}, -2, 2, 0, 0, 0, 1), ({nr}1, {nr}, 1, 1, 0, 1, 0, 1)");
			// The extra columns run as a second update, so callers can switch flags such as
			// nurnative or bearbeitung_zwingend without repeating the insert.
			if (set != null)
			{
				db.Exec_SQL($"update dokumenttyp set {set} where dokumenttypnr = {nr}");
			}
		}

		/// <summary>A document row of that type and partner, created by 7, signed left by 7 and right by 9.</summary>
		private static void Doc(DB db, string id, int typ, int partner = 501, string set = null)
		{
			// The name is the EDK prefix plus the id, so D23 gives EDKD23.docx, which the edit
			// test expects to stay unchanged.
			db.Exec_SQL("insert into dokument (dokumentid, dokumentname, bezeichnung, dokumenttypnr, nrpar00, ersteller, mutierer, unterschriftlinks, unterschriftrechts, "
				+ $"aktiv, erstellungsdatum) values ('{id}', 'EDK{id}.docx', 'Offerte {id}', {typ}, {partner}, 7, 7, 7, 9, 1, '2024-03-01')");
			if (set != null)
			{
				db.Exec_SQL($"update dokument set {set} where dokumentid = '{id}'");
			}
		}

		/// <summary>The values a caller creates a document with: info field 901 (cold_indexfeld 0) and COLD field 5.</summary>
		private static clsDocData Data(int typ, string bezeichnung = "Offerte")
		{
			DataTable werte = new DataTable();
			werte.Columns.Add("vorlagenfeldnr");
			werte.Columns.Add("cold_indexfeld");
			werte.Columns.Add("feldwert");
			// The row with an empty cold_indexfeld ends up in dokumentinfo_wert, and the row
			// mapped to 5 shows up as the 5,CH-123 index row.
			werte.Rows.Add("901", "", "Hypothek");
			werte.Rows.Add("902", "5", "CH-123");
			// Result_as_PDF False keeps a .docx name; As_Faksimile True and sign true feed the
			// faksimile and signiert columns that the approval checks read.
			return new clsDocData
			{
				DokumenttypNr = typ.ToString(), PartnerNr = "501", Bezeichnung = bezeichnung, DokumentDatum = "2024-03-01", Termin = "2024-03-15",
				Ersteller = "7", Verantwortlich = "8", Zustaendig = "9", Zustaendig_Kube = "1", Team = "3", Unterschrift_Links = "7",
				Unterschrift_Rechts = "", postzustellung = "2", zustelladresse = "Bahnhofstrasse 1", anrede = "Herr", Result_as_PDF = "False",
				As_Faksimile = "True", approval1 = 1, sign = true, dokumentwerte = werte,
			};
		}

		/// <summary>
		/// The columns are joined in this fixed order, so an expected string such as 1,1,1,0,1,0,1
		/// reads faksimile, bearbeitung_zwingend, toapprove, approved, approval1, approval2,
		/// signiert.
		/// </summary>
		private string Approval(string id) => string.Join(",", Row("select faksimile, bearbeitung_zwingend, toapprove, approved, approval1, approval2, signiert "
			+ $"from dokument where dokumentid = '{id}'").ItemArray);

		/// <summary>
		/// Ordering by dokument_statusnr keeps the expected string independent of the order the
		/// database returns rows in.
		/// </summary>
		private string StatusRows(string id) => string.Join(";", Rows($"select status_bezeichnungnr, bezeichnung, reihenfolge from dokument_status where dokumenitid = '{id}' order by dokument_statusnr")
			.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));

		private object StatusNr(string id, string name) => standIn.Scalar($"select dokument_statusnr from dokument_status where dokumenitid = '{id}' and bezeichnung = '{name}'");

		/// <summary>
		/// Ids are sorted so that list checks do not depend on the order Get_Dokumente returns.
		/// </summary>
		private static string[] Ids(DataTable t) => t.Rows.Cast<DataRow>().Select(r => r["dokumentid"].ToString()).OrderBy(x => x).ToArray();

		[Fact]
		public void save_vorlage_to_db_replaces_a_template_or_stores_one_under_a_new_number_that_the_template_readers_return()
		{
			DB db = standIn.NewDB();
			Type(db, 11);
			byte[] neu = { 1, 0, 2, 0xFE };

			// Number 11 already has a template file, so saving replaces its content and keeps the
			// stored name brief.dotx. Number 19 has no template and gets a new row.
			Assert.True(db.save_vorlage_to_db(WriteFile("neu.dotx", neu), "11"));
			// The file is written into the given folder under the document id, joined with a
			// backslash, and that path is returned.
			string file = db.get_vorlage_to_file("11", temp + "out", "D11");

			Assert.Equal(Convert.ToBase64String(neu), db.Get_Office_Vorlage_asBase64("11"));
			Assert.Equal(Convert.ToBase64String(neu), db.get_vorlage_for_file("11", temp, "D11"));
			Assert.Equal(temp + "out\\D11", file);
			Assert.Equal(neu, File.ReadAllBytes(file));
			Assert.Equal("brief.dotx", standIn.Scalar("select dateiname from office_vorlage_datei where office_vorlage_dateinr = 11"));

			Assert.True(db.save_vorlage_to_db(WriteFile("neu.dotx", neu), "19"));
			Assert.Equal(Convert.ToBase64String(neu), db.Get_Office_Vorlage_asBase64("19"));
		}

		[Fact]
		public void Get_ApplicationType_from_Vorlage_gives_the_applications_last_word_and_the_file_extension()
		{
			DB db = standIn.NewDB();
			Type(db, 12);

			// ApplType is the last word of the application name, and Extension is the part of the
			// template file name after the dot.
			DataTable type = db.Get_ApplicationType_from_Vorlage(12);

			Assert.Equal("Word", type.Rows[0]["ApplType"]);
			Assert.Equal("dotx", type.Rows[0]["Extension"]);
		}

		[Fact]
		public void Get_Vorlage_By_DokumentID_gives_the_type_template_directly_and_through_a_temp_file()
		{
			DB db = standIn.NewDB();
			Type(db, 13);
			Doc(db, "D13", 13);

			// Without the edit flag, the type's template comes back as base64 with its template
			// number in nr. The file route returns the same data and leaves no file named after
			// the document.
			DataTable direct = db.Get_Vorlage_By_DokumentID("D13");
			DataTable viaFile = db.Get_Vorlage_By_DokumentID("D13", true, temp);

			Assert.Equal(Convert.ToBase64String(Template), direct.Rows[0]["Data"]);
			Assert.Equal(13, direct.Rows[0]["nr"]);
			Assert.Equal(Convert.ToBase64String(Template), viaFile.Rows[0]["Data"]);
			Assert.False(File.Exists(temp + "D13"));
		}

		[Fact]
		public void Get_Vorlage_By_DokumentID_for_editing_gives_the_documents_own_content()
		{
			DB db = standIn.NewDB();
			Type(db, 14);
			Doc(db, "D14", 14);
			Exec("insert into doks (dokumentid, dokument, doktype) values ('D14', @b, 'W')", Content);

			// With the fourth argument true, the document's own stored content is returned, while
			// nr still holds the type's template number.
			DataTable edit = db.Get_Vorlage_By_DokumentID("D14", true, temp, true);

			Assert.Equal(Convert.ToBase64String(Content), edit.Rows[0]["Data"]);
			Assert.Equal(14, edit.Rows[0]["nr"]);
		}

		[Fact]
		public void Create_EDOKA_Doc_stores_a_new_document_with_index_status_values_and_approval()
		{
			DB db = standIn.NewDB();
			// These type flags switch on return, signature check, left signature and mandatory
			// editing, which the approval and zu_retournieren checks below rely on.
			Type(db, 21, "zu_retournieren = 1, unterschrift_pruefung = 1, unterschrift_links = 1, bearbeitung_zwingend = 1");

			string id = db.Create_EDOKA_Doc(Data(21), false, "");
			DataRow doc = Row($"select * from dokument where dokumentid = '{id}'");

			// The id must match generate_key applied to the Dokument counter as it stands after
			// the call.
			Assert.Equal(db.generate_key(standIn.Scalar("select key_wert from key_tabelle where beschreibung = 'Dokument'").ToString()), id);
			Assert.Equal("EDK" + id + ".docx", doc["dokumentname"]);
			Assert.Equal(("Offerte", 501, 21, 7, 8, 9, true, 2), ((string)doc["bezeichnung"], (int)doc["nrpar00"], (int)doc["dokumenttypnr"], (int)doc["ersteller"],
				(int)doc["verantwortlich"], (int)doc["zustaendiger"], (bool)doc["zustaendig_kube"], (int)doc["postzustellung"]));
			// Retention, editing and reminder values are copied from the type, matching the 10, 5,
			// 30, 60 and 14 seeded in Type.
			Assert.Equal((10, 5, 30, 60, 14, true), ((int)doc["aufbewahrung_elektronisch"], (int)doc["aufbewahrung_phaysisch"], (int)doc["bearbeitung_nach_abschluss"],
				(int)doc["bearbeitungszeit_in_minuten"], (int)doc["monierung_in_tagen"], (bool)doc["zu_retournieren"]));
			Assert.Equal(new DateTime(2024, 3, 15), doc["termin"]);
			Assert.True((bool)doc["aktiv"]);
			// Both type statuses are copied to the document, and statusnr points at the copied In
			// Bearbeitung row rather than at the type's own status.
			Assert.Equal("1,In Bearbeitung,1;-2,Abgeschlossen,2", StatusRows(id));
			Assert.Equal(StatusNr(id, "In Bearbeitung"), doc["statusnr"]);
			// Index type 1 holds partner, type and document date as fields 1 to 3, plus the
			// caller's COLD field 5. Index type 2 holds only fields 1 to 3.
			Assert.Equal(new[] { "1,1,501", "1,2,21", "1,3,2024-03-01", "1,5,CH-123", "2,1,501", "2,2,21", "2,3,2024-03-01" },
				Rows($"select indextyp, coldfeldnr, wert from dokumentcoldindexwert where dokumentid = '{id}' order by indextyp, coldfeldnr")
					.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			Assert.Equal("Hypothek", standIn.Scalar($"select wert from dokumentinfo_wert where dokumentid = '{id}' and vorlagenfeldnr = 901"));
			// Expected: faksimile and signiert from the caller's data, bearbeitung_zwingend from
			// the type, toapprove and approval1 set, approved and approval2 clear.
			Assert.Equal("1,1,1,0,1,0,1", Approval(id));
		}

		[Fact]
		public void Create_EDOKA_Doc_stores_a_native_only_document_inactive_with_its_reason()
		{
			DB db = standIn.NewDB();
			// nurnative = 1 together with Result_as_PDF True gives an inactive document with
			// loeschgrund Einzeldokument and a .pdf name, and every approval column stays 0.
			Type(db, 22, "nurnative = 1");
			clsDocData data = Data(22);
			data.Result_as_PDF = "True";
			data.As_Faksimile = "False";

			string id = db.Create_EDOKA_Doc(data, false, "");
			DataRow doc = Row($"select aktiv, loeschgrund, dokumentname from dokument where dokumentid = '{id}'");

			Assert.False((bool)doc["aktiv"]);
			Assert.Equal("Einzeldokument", doc["loeschgrund"]);
			Assert.Equal("EDK" + id + ".pdf", doc["dokumentname"]);
			Assert.Equal("0,0,0,0,0,0,0", Approval(id));
		}

		[Fact]
		public void Create_EDOKA_Doc_with_editdoc_updates_the_existing_document()
		{
			DB db = standIn.NewDB();
			Type(db, 23, "unterschrift_pruefung = 1, bearbeitung_zwingend = 1");
			// The existing row has statusnr 5; editing must keep it and must not add any status
			// rows.
			Doc(db, "D23", 23, 501, "statusnr = 5");

			// With editdoc true, the given id is returned as is and the row is updated in place:
			// new bezeichnung and verantwortlich, same name and status.
			Assert.Equal("D23", db.Create_EDOKA_Doc(Data(23, "Offerte neu"), true, "D23"));
			DataRow doc = Row("select bezeichnung, dokumentname, statusnr, verantwortlich from dokument where dokumentid = 'D23'");

			Assert.Equal(("Offerte neu", "EDKD23.docx", 5, 8), ((string)doc["bezeichnung"], (string)doc["dokumentname"], (int)doc["statusnr"], (int)doc["verantwortlich"]));
			Assert.Equal("", StatusRows("D23"));
			Assert.Equal("Hypothek", standIn.Scalar("select wert from dokumentinfo_wert where dokumentid = 'D23' and vorlagenfeldnr = 901"));
			// Index rows are compared by coldfeldnr only, which gives the four fields 1, 2, 3 and
			// 5 for the edited document.
			Assert.Equal(new[] { "1,501", "2,23", "3,2024-03-01", "5,CH-123" },
				Rows("select coldfeldnr, wert from dokumentcoldindexwert where dokumentid = 'D23' order by coldfeldnr").Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			// Unlike the new-document case, bearbeitung_zwingend is expected to be 0 here even
			// though the type sets it.
			Assert.Equal("1,0,1,0,1,0,1", Approval("D23"));
		}

		[Fact]
		public void Get_DokumentWertList_lists_the_type_fields_with_the_stored_values()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into vorlagenfeld (dokumenttypnr, bezeichnung, cold_indexfeld) values (24, 'Objekt', 0)");
			db.Exec_SQL("insert into vorlagenfeld (dokumenttypnr, bezeichnung, cold_indexfeld) values (24, 'Vertrag', 5)");
			object objekt = standIn.Scalar("select vorlagenfeldnr from vorlagenfeld where dokumenttypnr = 24 and bezeichnung = 'Objekt'");
			db.Exec_SQL($"insert into dokumentinfo_wert (dokumentid, vorlagenfeldnr, wert) values ('D24', {objekt}, 'Haus')");
			db.Exec_SQL("insert into dokumentcoldindexwert (dokumentid, indextyp, coldfeldnr, wert) values ('D24', 1, 5, 'V-9')");

			// With third argument 0, stored values are joined in: the info value for the plain
			// field and the COLD index value for the field with cold_indexfeld 5. With 1, the same
			// fields come back with empty values.
			DataTable werte = db.Get_DokumentWertList("D24", 24, 0);
			DataTable neu = db.Get_DokumentWertList("D24", 24, 1);

			// The second field's number is taken as objekt + 1, so the check relies on the two
			// fields getting consecutive numbers.
			Assert.Equal(new[] { $"{objekt},Objekt,0,Haus", $"{(int)objekt + 1},Vertrag,5,V-9" },
				werte.Rows.Cast<DataRow>().Select(r => $"{r["vorlagenfeldnr"]},{r["bezeichnung"]},{r["cold_indexfeld"]},{r["feldwert"]}"));
			Assert.Equal(new[] { "", "" }, neu.Rows.Cast<DataRow>().Select(r => r["feldwert"]));
		}

		[Fact]
		public void Insert_Vorlagenfeld_adds_a_field_from_a_rule()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into vorlagenfeldregel (vorlagenfeldregelnr, bezeichnung, cold_indexfeld) values (31, 'Kreditnummer', 6)");

			// Arguments are rule, document type and mutierer. bezeichnung and cold_indexfeld come
			// from the rule, and mandantnr is set to 1.
			db.Insert_Vorlagenfeld(31, 25, 7);

			Assert.Equal("25,31,Kreditnummer,6,1,7", string.Join(",", Row("select dokumenttypnr, vorlagenfeldregelnr, bezeichnung, cold_indexfeld, mandantnr, mutierer "
				+ "from vorlagenfeld where vorlagenfeldregelnr = 31").ItemArray));
		}

		[Fact]
		public void set_approvalstate_recomputes_the_approval_columns()
		{
			DB db = standIn.NewDB();
			// D31 starts with stale approval flags, while D32 names staff 7 for both signatures.
			Doc(db, "D31", 31, 501, "toapprove = 1, approved = 1, approval1 = 0, approval2 = 1");
			Doc(db, "D32", 31, 501, "toapprove = 1, unterschriftrechts = 7");

			db.set_approvalstate("D31");
			db.set_approvalstate("D32");

			// D31 ends with approved and approval2 cleared and approval1 set; D32 ends with
			// approved, approval1 and approval2 all set.
			Assert.Equal("0,0,1,0,1,0,0", Approval("D31"));
			Assert.Equal("0,0,1,1,1,1,0", Approval("D32"));
		}

		[Fact]
		public void Save_To_DB_stores_a_file_that_GetDocumentAsBase64_returns_with_the_type_letter_of_its_extension()
		{
			DB db = standIn.NewDB();
			Doc(db, "D41", 41);

			// The type letter is derived from the file's .docx extension and gives D; the returned
			// extension comes from the document name.
			Assert.True(db.Save_To_DB("D41", WriteFile("D41.docx", Content)));
			clsdok dok = db.GetDocumentAsBase64("D41");

			Assert.Equal((Convert.ToBase64String(Content), "D", "docx"), (dok.dokument, dok.doktype, dok.extension));
		}

		[Fact]
		public void Save_To_DB_from_base64_inserts_then_replaces_the_content()
		{
			DB db = standIn.NewDB();
			string b64 = Convert.ToBase64String(new byte[] { 9, 8, 7 });

			// The base64 overload inserts on the first call and replaces on the second, so the id
			// keeps a single row.
			Assert.True(db.Save_To_DB("D42", "", Convert.ToBase64String(Content)));
			Assert.Equal(Convert.ToBase64String(Content), standIn.Scalar("select dbo.BinaryToBase64(dokument) from doks where dokumentid = 'D42'"));
			Assert.True(db.Save_To_DB("D42", "", b64));

			Assert.Equal(b64, standIn.Scalar("select dbo.BinaryToBase64(dokument) from doks where dokumentid = 'D42'"));
			Assert.Equal(1, standIn.Scalar("select count(*) from doks where dokumentid = 'D42'"));
		}

		[Fact]
		public void Save_To_DB_for_a_serial_letter_stores_its_template()
		{
			DB db = standIn.NewDB();

			// An empty document id with a serial letter number stores the file as that letter's
			// template, not in doks.
			Assert.True(db.Save_To_DB("", WriteFile("sb.dotx", Template), "", 43));

			Assert.Equal(Convert.ToBase64String(Template), standIn.Scalar("select dbo.BinaryToBase64(vorlage) from edex_sb_vorlage where serienbriefnr = 43"));
		}

		[Fact]
		public void GetDocumentAsBase64_gives_the_stored_type_letter_and_empty_values_for_an_unknown_id()
		{
			DB db = standIn.NewDB();
			Doc(db, "D44", 44);
			Exec("insert into doks (dokumentid, dokument, doktype) values ('D44', @b, 'W')", Content);

			// A stored doktype W is returned as is, and an unknown id yields three empty strings.
			clsdok dok = db.GetDocumentAsBase64("D44");
			clsdok none = db.GetDocumentAsBase64("FEHLT");

			Assert.Equal((Convert.ToBase64String(Content), "W", "docx"), (dok.dokument, dok.doktype, dok.extension));
			Assert.Equal(("", "", ""), (none.dokument, none.doktype, none.extension));
		}

		[Fact]
		public void Dok_in_Bearbeitung_locks_reports_and_releases_a_document()
		{
			DB db = standIn.NewDB();

			// Mode 1 locks for staff 7, mode 2 releases and mode 3 checks: the check returns false
			// while the lock stands and true once it is released.
			Assert.True(db.Dok_in_Bearbeitung(1, "D51", 7));
			Assert.Equal(7, standIn.Scalar("select mitarbeiternr from DokInBearbeitung where dokumentid = 'D51'"));
			Assert.False(db.Dok_in_Bearbeitung(3, "D51", 7));
			Assert.True(db.Dok_in_Bearbeitung(2, "D51", 7));
			Assert.True(db.Dok_in_Bearbeitung(3, "D51", 7));
		}

		[Fact]
		public void Get_Partnerstruktur_lists_all_partners_or_one()
		{
			DB db = standIn.NewDB();
			db.Exec_SQL("insert into partner (partnernr, name, ort) values (611, 'Muster', 'Bern'), (612, 'Meier', 'Chur')");

			// Partner number 0 lists all partners, and any other number narrows the result to that
			// partner.
			DataTable all = db.Get_Partnerstruktur(0, true, 7, 1);
			DataTable one = db.Get_Partnerstruktur(612, true, 7, 1);

			Assert.Equal("Muster", all.Select("partnernr = 611")[0]["name"]);
			Assert.Equal("Meier", all.Select("partnernr = 612")[0]["name"]);
			Assert.Equal("612,Chur", string.Join(";", one.Rows.Cast<DataRow>().Select(r => r["partnernr"] + "," + r["ort"])));
		}

		[Fact]
		public void Get_Dokumente_lists_the_active_documents_of_a_partner()
		{
			DB db = standIn.NewDB();
			Doc(db, "D61A", 61, 621);
			Doc(db, "D61B", 61, 621, "aktiv = 0");
			Doc(db, "D61C", 62, 622);

			// By default only the partner's active documents are listed: D61B is inactive and D61C
			// belongs to another partner.
			Assert.Equal(new[] { "D61A" }, Ids(db.Get_Dokumente(621, 0, 1, 7, "")));
		}

		[Fact]
		public void Get_Dokumente_lists_all_documents_one_type_or_one_id()
		{
			DB db = standIn.NewDB();
			Doc(db, "D62A", 63, 623);
			Doc(db, "D62B", 63, 623, "aktiv = 0");
			Doc(db, "D62C", 64, 623);

			// With the last flag true, inactive documents are included; a type number or a
			// document id narrows the list further.
			Assert.Equal(new[] { "D62A", "D62B", "D62C" }, Ids(db.Get_Dokumente(623, 0, 1, 7, "", true)));
			Assert.Equal(new[] { "D62A", "D62B" }, Ids(db.Get_Dokumente(623, 63, 1, 7, "", true)));
			Assert.Equal(new[] { "D62B" }, Ids(db.Get_Dokumente(623, 0, 1, 7, "D62B", true)));
		}

		[Fact]
		public void insert_note_stores_a_note_for_a_document()
		{
			DB db = standIn.NewDB();

			db.insert_note(7, "Rückruf", "Kunde ruft morgen an", "D71");

			// The note is stored active for mandant 1, with the given staff number as both creator
			// and mutator.
			Assert.Equal("Rückruf,Kunde ruft morgen an,1,True,7,7", string.Join(",", Row("select betreff, notiz, mandantnr, aktiv, ersteller, mutierer from notizen "
				+ "where dokumentid = 'D71'").ItemArray));
		}

		[Fact]
		public void copydoc_copies_a_document_with_content_status_and_approval()
		{
			DB db = standIn.NewDB();
			Type(db, 81, "unterschrift_pruefung = 1, unterschrift_links = 1, bearbeitung_zwingend = 1");
			Doc(db, "D81", 81, 501, "unterschriftlinks = 8");
			Exec("insert into doks (dokumentid, dokument, doktype) values ('D81', @b, 'W')", Content);
			db.Exec_SQL("insert into dokumentinfo_wert (dokumentid, vorlagenfeldnr, wert) values ('D81', 901, 'Hypothek')");
			// COLD_Index_Sichern with 1 writes index fields 1 to 3 for D81, and field 5 is added
			// by hand, giving the four rows counted at the end.
			db.COLD_Index_Sichern(1, "D81");
			db.Exec_SQL("insert into dokumentcoldindexwert (dokumentid, indextyp, coldfeldnr, wert) values ('D81', 1, 5, 'CH-123')");

			// The copy gets a new 22-character id, staff 8 as creator and mutator, fresh copies of
			// the type statuses, and the stored content with its type letter, info values and COLD
			// values.
			string copy = db.copydoc("D81", 8);
			DataRow doc = Row($"select * from dokument where dokumentid = '{copy}'");

			Assert.Equal(22, copy.Length);
			Assert.Equal(("Offerte D81", "EDKD81.docx", 8, 8), ((string)doc["bezeichnung"], (string)doc["dokumentname"], (int)doc["ersteller"], (int)doc["mutierer"]));
			Assert.Equal("1,In Bearbeitung,1;-2,Abgeschlossen,2", StatusRows(copy));
			Assert.Equal(StatusNr(copy, "In Bearbeitung"), doc["statusnr"]);
			Assert.Equal((Convert.ToBase64String(Content), "W"), (standIn.Scalar($"select dbo.BinaryToBase64(dokument) from doks where dokumentid = '{copy}'"),
				standIn.Scalar($"select doktype from doks where dokumentid = '{copy}'")));
			// Expected on the copy: faksimile 0, bearbeitung_zwingend, toapprove, approved and
			// approval1 set, approval2 and signiert clear.
			Assert.Equal("0,1,1,1,1,0,0", Approval(copy));
			Assert.Equal(new[] { "1,501", "2,81", "3,2024-03-01", "5,CH-123" },
				Rows($"select coldfeldnr, wert from dokumentcoldindexwert where dokumentid = '{copy}' order by coldfeldnr").Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			Assert.Equal("901,Hypothek", string.Join(",", Row($"select vorlagenfeldnr, wert from dokumentinfo_wert where dokumentid = '{copy}'").ItemArray));
			// The source keeps all four of its index rows after the copy.
			Assert.Equal(4, standIn.Scalar("select count(*) from dokumentcoldindexwert where dokumentid = 'D81'"));
		}

		[Fact]
		public void dokument_abschliessen_completes_the_closing_status()
		{
			DB db = standIn.NewDB();
			Doc(db, "D91", 91);
			// Statuses are seeded directly on the document, so no type row is needed for D91.
			db.Exec_SQL("insert into dokument_status (dokumenitid, status_bezeichnungnr, bezeichnung, reihenfolge) values ('D91', 1, 'In Bearbeitung', '1'), ('D91', -2, 'Abgeschlossen', '2')");

			// Closing sets statusnr to the row with status_bezeichnungnr -2, marks only that row
			// erledigt and flags the document ready for archiving.
			Assert.True(db.dokument_abschliessen("D91"));
			DataRow doc = Row("select statusnr, bereit_zur_archivierung from dokument where dokumentid = 'D91'");

			Assert.Equal(StatusNr("D91", "Abgeschlossen"), doc["statusnr"]);
			Assert.True((bool)doc["bereit_zur_archivierung"]);
			Assert.Equal("1,False;-2,True", string.Join(";", Rows("select status_bezeichnungnr, erledigt from dokument_status where dokumenitid = 'D91' order by reihenfolge")
				.Rows.Cast<DataRow>().Select(r => r[0] + "," + r[1])));
		}

		[Fact]
		public void dokument_reaktivieren_makes_a_document_active_again()
		{
			DB db = standIn.NewDB();
			Doc(db, "D92", 92, 501, "aktiv = 0");

			// Reactivation sets aktiv and records the staff number, passed as a string, as
			// mutierer.
			Assert.True(db.dokument_reaktivieren("D92", "8"));

			Assert.Equal("True,8", string.Join(",", Row("select aktiv, mutierer from dokument where dokumentid = 'D92'").ItemArray));
		}

		[Fact]
		public void save_edkdata_stores_the_file_with_the_tg_number()
		{
			DB db = standIn.NewDB();

			// The file is stored with status 0 and both timestamps set; erstellt_am is compared by
			// date only, since the time part varies.
			Assert.True(db.save_edkdata(WriteFile("edk.xml", Content), "TG101"));
			DataRow row = Row("select status, dbo.BinaryToBase64(data) as data, erstellt_am, mutiert_am from edk_data where tgnummer = 'TG101'");

			Assert.Equal(("0", Convert.ToBase64String(Content)), (row["status"], row["data"]));
			Assert.Equal(DateTime.Today, ((DateTime)row["erstellt_am"]).Date);
			Assert.IsType<DateTime>(row["mutiert_am"]);
		}

		[Fact]
		public void save_edk_stores_the_file_with_the_staff_number()
		{
			DB db = standIn.NewDB();
			string file = WriteFile("edk102.xml", Content);

			// The full path passed in is stored as dateiname, next to the content and the staff
			// number.
			Assert.True(db.save_edk(file, 102));
			DataRow row = Row("select status, dbo.BinaryToBase64(data) as data, dateiname, datum from edk_log where mitarbeiternr = 102");

			Assert.Equal(("0", Convert.ToBase64String(Content), file), (row["status"], row["data"], row["dateiname"]));
			Assert.Equal(DateTime.Today, ((DateTime)row["datum"]).Date);
		}
	}
}
