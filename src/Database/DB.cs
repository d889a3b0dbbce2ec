/*
 * Data-access layer over SQL Server for a document store. It reads and writes document rows,
 * stored template and document bytes, serial-letter data and approval flags through ADO.NET,
 * mixing inline SQL text, stored procedures and DataAdapter/SqlCommandBuilder upserts. Most
 * queries go through Get_Tabledata, which clears and refills the public dsdaten DataSet, so
 * callers read dsdaten.Tables[0] right after the call and the next call replaces it.
 * Stored-procedure parameters are queued in a static table shared by every DB instance:
 * clear_parameter must run before add_parameter, and Get_Tabledata reuses the queued pairs until
 * they are cleared again. Row edits go through Get_Tabledata_for_Update followed by Update_Data,
 * while binary content moves between temp files, Base64 text and binary columns.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using VBFileManagement;
using Model;
using Helper;
using Logging;
using edoka_dms;
using System.Text;
using System.Data.SqlTypes;

namespace Database
{
	/// <summary>
	/// One instance holds the connection string plus the result and edit buffers, so calls on the
	/// same instance overwrite each other's results; only the parameter queue is shared across
	/// instances.
	/// </summary>
	public class DB
	{
		/// <summary>
		/// Static, so one queue is shared by every DB instance in the process; the
		/// document-creation method, for example, fills it through a second DB object. It starts
		/// without columns, and add_parameter writes by index, so add_parameter fails until
		/// clear_parameter has run once.
		/// </summary>
		private static DataTable SP_Parameters = new DataTable();
        /// <summary>
        /// Used by most connections opened here; InsertDataRow takes its own connection string
        /// instead. The parameterless constructor leaves it null, so it must be assigned before any
        /// database call.
        /// </summary>
        public string connectionstring;
        /// <summary>
        /// Adapter kept between Get_Tabledata_for_Update and Update_Data; it is null until
        /// Get_Tabledata_for_Update has run, so Update_Data fails before that. Get_Tabledata and
        /// the save helpers declare local adapters with this name and leave this field untouched.
        /// </summary>
        private SqlDataAdapter da;
        /// <summary>
        /// Result buffer of Get_Tabledata: its tables are cleared and refilled as "Daten1" on each
        /// call, so methods read Tables[0] directly afterwards and must take what they need before
        /// the next call.
        /// </summary>
        public DataSet dsdaten = new DataSet();
        /// <summary>
        /// Command builder bound to da by Get_Tabledata_for_Update; it derives the INSERT, UPDATE
        /// and DELETE commands that Update_Data runs from the adapter's select command.
        /// </summary>
        private SqlCommandBuilder qb = new SqlCommandBuilder();
        /// <summary>
        /// Edit buffer filled into table "Daten" by Get_Tabledata_for_Update and written back by
        /// Update_Data; no method here clears it, so later fills add to the same table.
        /// </summary>
        public DataSet daten = new DataSet();

        public DB(string connectionstring)
        {
            this.connectionstring = connectionstring;
           
        }



        /// <summary>
        /// Leaves connectionstring null; callers assign the public field before the first database
        /// call.
        /// </summary>
        public DB()
        {

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...'-quoted SQL literal, e.g. d'art
        /// becomes d''art; null becomes an empty string, so a null id matches ''.
        /// </summary>
        private static string Sql_Quote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Appends one name/value pair to the shared queue. The value is stored as text, and
        /// Get_Tabledata sends it as VarChar whatever type the procedure declares; duplicate names
        /// are not checked.
        /// </summary>
        public void add_parameter(string name,string value)
        {
            DataRow dr;

            dr = SP_Parameters.NewRow();
            dr[0] = name;
            dr[1] = value;
            SP_Parameters.Rows.Add(dr);
        }

        /// <summary>
        /// Empties the queue and rebuilds its two columns. Callers run it before each new parameter
        /// set because Get_Tabledata copies the queue without removing the pairs.
        /// </summary>
        public void clear_parameter()
        {
            SP_Parameters.Columns.Clear();
            SP_Parameters.Rows.Clear();
            SP_Parameters.Clear();

            SP_Parameters.Columns.Add("Paramname");
            SP_Parameters.Columns.Add("Paramvalue");

        }
        /// <summary>
        /// Runs a table select, a stored procedure or raw SQL text and returns the first result
        /// table, or null after logging an error. StoredProc runs Tablename as a procedure,
        /// otherwise it is wrapped as Select * from Tablename; is_SQL_String then replaces the text
        /// with Tablename unchanged. The result also stays in dsdaten for the caller to read.
        /// </summary>
        public DataTable Get_Tabledata(string Tablename, bool StoredProc = false, bool is_SQL_String = false,DataTable sp_params=null)
		{

			

			SqlConnection db = new SqlConnection();
            try
			{
				Logging.Logging.Debug("", "EDOKA_DB:Get_Tabledata Start:" + Tablename,"");
				// An explicit sp_params argument takes precedence; otherwise a copy of the shared
				// queue is used when it holds rows. The queue is copied, not emptied, so the same
				// pairs go to the next stored-procedure call unless clear_parameter runs in
				// between.
				if (sp_params == null && SP_Parameters.Rows.Count > 0)
				{
					sp_params = SP_Parameters.Copy();
				}
				// Clearing first makes the fill below the only table, so Tables[0] is this call's
				// result; after a failure dsdaten stays empty and a caller's Tables[0] access
				// throws.
				dsdaten.Tables.Clear();

				db.ConnectionString = connectionstring;
				// Local adapter that shadows the da field, so this method never changes what
				// Update_Data writes.
				SqlDataAdapter da = new SqlDataAdapter("", db);


                SqlCommand command = new SqlCommand();
                command.Connection = db;
                if (StoredProc)
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // The marker is removed only when found after the first character (IndexOf >
                    // 0): "sp_x@@Mandantnr@@" becomes "sp_x", while a name starting with the
                    // marker keeps it.
                    if (Tablename.IndexOf("@@Mandantnr@@") > 0)
                    {
                        Tablename = Tablename.Replace("@@Mandantnr@@", "");

                    }
                    command.CommandText = Tablename;

                    try
                    {
                        // Every queued value is sent as VarChar text. With nothing queued,
                        // sp_params is null, the loop throws, and the empty catch lets the
                        // procedure run without parameters.
                        foreach(DataRow dr in sp_params.Rows)
                        {
                            command.Parameters.Add(dr["Paramname"].ToString(), SqlDbType.VarChar);
                            command.Parameters[command.Parameters.Count - 1].Value = dr["Paramvalue"].ToString();
                        }
                        

                    }
                    catch
                    {
                        

                    }
                }
                else
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = "Select * from " + Tablename;
                }
                // Applied after the branch above, so raw text overrides the Select * wrapper; with
                // StoredProc also true, the text still runs with CommandType.StoredProcedure.
                if (is_SQL_String)
                {
                    command.CommandText = Tablename;
                }


                da.SelectCommand = command;
				db.Open();
				// The connection is opened explicitly before Fill and closed after it; the catch
				// also closes it when Fill fails.
				da.Fill(dsdaten, "Daten1");
				db.Close();
				Logging.Logging.Debug("", "EDOKA_DB:Get_Tabledata:" + Tablename, "");
				return dsdaten.Tables[0];
			}


			catch (Exception ex)
			{
				// Errors are logged and turned into null instead of being thrown; callers that
				// index dsdaten afterwards still fail because its tables were cleared.
				db.Close();
				Logging.Logging.Error(ex.Message, "EDOKA_DB:Get_Tabledata:" + Tablename, "");
				return null;
			}

		}

		/// <summary>
		/// Runs one non-query statement on its own connection. Unlike Get_Tabledata, database
		/// errors reach the caller, and the finally closes the connection on both paths.
		/// </summary>
		public void Exec_SQL(string sql)
		{

			SqlConnection db = new SqlConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = db;
			db.ConnectionString = connectionstring;
			command.CommandType = CommandType.Text;
			command.CommandText = sql;



			command.Connection.Open();
			try
			{
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Connection.Close();
			}


		}


		/// <summary>
		/// Prepares an editable set: it fills daten's "Daten" table, keeps the adapter in the da
		/// field and binds a SqlCommandBuilder so that Update_Data can write added or changed rows
		/// back. The mode flags work as in Get_Tabledata, but the parameter queue is not used.
		/// Callers pass a filter that matches no row to get only the schema before adding rows.
		/// </summary>
		public void Get_Tabledata_for_Update(string Tablename, bool StoredProc = false, bool is_SQL_String = false)

		{

			SqlConnection db = new SqlConnection();


			db.ConnectionString = connectionstring;

			db.Open();
			da = new SqlDataAdapter("", db);

			SqlCommand command = new SqlCommand();
			command.Connection = db;
			if (StoredProc)
			{
				command.CommandType = CommandType.StoredProcedure;
				command.CommandText = Tablename;
			}
			else
			{
				command.CommandType = CommandType.Text;
				command.CommandText = "Select * from " + Tablename;
			}
			if (is_SQL_String)
			{
				command.CommandText = Tablename;
			}


			da.SelectCommand = command;
			// Fill adds to an existing "Daten" table, because daten is not cleared here.
			da.Fill(daten, "Daten");
			db.Close();
			// The builder is attached after the connection is closed; it needs only the select
			// command, and the adapter reopens the connection itself when Update_Data runs.
			qb = new SqlCommandBuilder(da);

		}

		/// <summary>
		/// Writes the pending changes in daten's "Daten" table through the builder-generated
		/// commands. Get_Tabledata_for_Update must have run on this instance first, and errors
		/// propagate to the caller.
		/// </summary>
		public void Update_Data()
		{
			da.Update(daten, "Daten");
		}


		/// <summary>
		/// Builds a document key from the fixed prefix, the four-digit current year and dbkey
		/// left-padded with zeros to eight characters, then appends what DivFnkt.modulo10 returns
		/// for the last 15 characters. Example: dbkey "123" gives prefix + year + "00000123", which
		/// is 21 characters before the computed value is added.
		/// </summary>
		public string generate_key(string dbkey)
		{
			string keyv = "OFFEDK008";
			string s;
			s = DateTime.Now.Year.ToString().Trim();

			keyv = keyv + s;

			//' Mit 0 bis 8 vollständig
			while (dbkey.Length < 8)
			{
				// Prepends one zero per pass until the value has eight characters; a longer value
				// is left as it is, which makes the key longer.
				dbkey = "0" + dbkey;

			}

			keyv = keyv + dbkey;

			// With an eight-character key, the last 15 characters are the prefix's final three
			// characters, the year and the padded key. Changing the prefix or key length therefore
			// changes what goes into the calculation.
			s = DivFnkt.modulo10(keyv.Substring(keyv.Length - 15, 15)).ToString();
			keyv = keyv + s;
			return keyv;

		}


		/// <summary>
		/// Gets the next key value for Tablename from clsMyKey_Tabelle. Only "Dokument" keys are
		/// formatted through generate_key; other tables get the raw value as text.
		/// </summary>
		public string get_dbkey(string Tablename)
		{
			// MyKey bezogen von Sql Server


			clsMyKey_Tabelle mytable = new clsMyKey_Tabelle();
			mytable.connectionstring = connectionstring;
			string keyvalue = mytable.get_dbkey(Tablename).ToString();


			// Schlüssel für Dokument
			if (Tablename == "Dokument")
			{
				return generate_key(keyvalue);

			}


			return keyvalue;

		}

		/// <summary>
		/// Resolves an employee number: "" gives 0, and a numeric string is parsed directly. Any
		/// other value is looked up by tgnummer, and mitarbeiternr is taken from the first matching
		/// row. No match, a failed query or an unparsable value all give 0, so 0 is also the
		/// failure value.
		/// </summary>
		public int Get_Mitarbeiternr(string mitarbeiter)

		{


			try
			{
				if (mitarbeiter == "")
				{
					return 0;

				}


				if (DivFnkt.IsNumeric(mitarbeiter))
				{
					return Int32.Parse(mitarbeiter);


				}

                Get_Tabledata("Select * from mitarbeiter where tgnummer='" + Sql_Quote(mitarbeiter) + "'", false, true);
				if (dsdaten.Tables[0].Rows.Count < 1)
				{
					return 0;

				}
				else
				{
					return Int32.Parse(dsdaten.Tables[0].Rows[0]["mitarbeiternr"].ToString());

				}
			}
			catch
			{
				return 0;
			}

		}

		/// <summary>
		/// Returns the team of the employee's profile with standard=1 and aktiv=1, taking the first
		/// row when several match; "" input, no row or any error gives 0.
		/// </summary>
		public int Get_Teamnr(string mitarbeiternr)

		{
			try
			{
				if (mitarbeiternr == "")
				{
					return 0;

				}
                Get_Tabledata("Select team from profil where standard=1 and aktiv=1 and mitarbeiternr='" + Sql_Quote(mitarbeiternr) + "'", false, true);

				if (dsdaten.Tables[0].Rows.Count < 1)
				{
					return 0;

				}
				else
				{
					return Int32.Parse(dsdaten.Tables[0].Rows[0]["team"].ToString());

				}
			}
			catch
			{
				return 0;
			}

		}

		/// <summary>
		/// Returns a one-row table with Data (Base64 content) and nr (template number). Without
		/// editdoc the bytes are the template of the document's type; with editdoc they are the
		/// document's stored content in Doks. Both queries join dokument to dokumenttyp,
		/// office_vorlage and Office_Vorlage_Datei.
		/// </summary>
		public DataTable Get_Vorlage_By_DokumentID(string dokumentid, bool useoffice = false, string tempdir = "", bool editdoc = false)
		{
			string sql = "";
			if (!editdoc)
			{
				sql = "Select dbo.BinaryToBase64(vorlage) as Data, dbo.office_vorlage.office_vorlagenr as nr from dbo.Office_Vorlage_Datei INNER JOIN ";
				sql = sql + " dbo.office_vorlage ON dbo.Office_Vorlage_Datei.office_vorlage_dateinr = dbo.office_vorlage.office_vorlagenr INNER JOIN ";
				sql = sql + "dbo.dokumenttyp INNER JOIN ";
				sql = sql + "dbo.dokument ON dbo.dokumenttyp.dokumenttypnr = dbo.dokument.dokumenttypnr ON dbo.office_vorlage.office_vorlagenr = dbo.dokumenttyp.office_vorlagenr ";

				sql = sql + "WHERE        dbo.dokument.dokumentid = '" + Sql_Quote(dokumentid) + "' ";
			}
            //Edit a doc
            else
            {
                sql = "SELECT dbo.BinaryToBase64(dbo.Doks.Dokument) AS Data, dbo.office_vorlage.office_vorlagenr AS nr ";
                sql = sql + " FROM dbo.Office_Vorlage_Datei INNER JOIN ";
                sql = sql + " dbo.office_vorlage ON dbo.Office_Vorlage_Datei.office_vorlage_dateinr = dbo.office_vorlage.office_vorlagenr INNER JOIN";
                sql = sql + " dbo.dokumenttyp INNER JOIN ";
                sql = sql + " dbo.dokument ON dbo.dokumenttyp.dokumenttypnr = dbo.dokument.dokumenttypnr ON dbo.office_vorlage.office_vorlagenr = dbo.dokumenttyp.office_vorlagenr INNER JOIN ";
                sql = sql + " dbo.Doks ON dbo.dokument.dokumentid = dbo.Doks.DokumentID ";
                sql = sql + " WHERE(dbo.dokument.dokumentid = '" + Sql_Quote(dokumentid) + "')";
            }
            Get_Tabledata(sql, false, true);
			// The Base64 built by the database is returned as is when useoffice is false or
			// editdoc is true. Otherwise the file is written to tempdir + dokumentid through
			// VBFileManagement, re-encoded and deleted; tempdir must end with a path separator
			// because it is concatenated directly.
			if ((!useoffice| editdoc))
			{
				return dsdaten.Tables[0];
			}


            VBFileManagement.VBFileManagement vbfm = new VBFileManagement.VBFileManagement();
            if (!editdoc)
            {
                // Rows[0][1] is the nr column; when the id has no row, this throws to the caller,
                // since nothing here catches it.
                vbfm.Get_From_DB(Convert.ToInt32(dsdaten.Tables[0].Rows[0][1]), tempdir + dokumentid, connectionstring, false);
            }
            else
            {
                 vbfm.Get_Dok_From_DB(dokumentid, tempdir + dokumentid, connectionstring);
            }
			clsFileHelper f = new clsFileHelper();

			// Replaces the Data cell of the cached row, so the returned table carries the
			// file-based encoding instead of the one built in SQL.
			dsdaten.Tables[0].Rows[0][0] = f.Base64FromFile(tempdir + dokumentid);

			f = null;
			vbfm = null;
			File.Delete(tempdir + dokumentid);
			return dsdaten.Tables[0];


		}


		/// <summary>
		/// Returns the Base64 text of one stored template file by its number; an unknown number
		/// throws on Rows[0], and a failed query throws on Tables[0].
		/// </summary>
		public string Get_Office_Vorlage_asBase64(string nr)
		{

			string sql = "Select dbo.BinaryToBase64(vorlage) as Data from office_vorlage_datei where office_vorlage_dateinr='" + Sql_Quote(nr) + "'";
            Get_Tabledata(sql, false, true);
			return dsdaten.Tables[0].Rows[0][0].ToString();



		}

		/// <summary>
		/// Runs the same lookup as Get_Office_Vorlage_asBase64 with a fully qualified column name
		/// and returns the text; get_vorlage_to_file is the method that writes the bytes to disk.
		/// </summary>
		public string get_vorlage_for_file(string nr, string tempdir, string dokumentid)
		{
			string sql = "Select dbo.BinaryToBase64(vorlage) from office_vorlage_datei where dbo.office_vorlage_datei.office_vorlage_dateinr='" + Sql_Quote(nr) + "'";
            Get_Tabledata(sql, false, true);
			return dsdaten.Tables[0].Rows[0][0].ToString();

		}

		/// <summary>
		/// Returns ApplType, the last space-separated word of the application name, and Extension,
		/// the text after the last dot of the template file name. Example: "Alpha Beta" and
		/// "brief.v2.docx" give "Beta" and "docx". A value without a space or dot makes CHARINDEX
		/// return 0 and RIGHT get -1, which SQL Server rejects; Get_Tabledata then returns null and
		/// the Tables[0] access throws.
		/// </summary>
		public DataTable Get_ApplicationType_from_Vorlage(int vorlagenr)
		{
			string sql;

			sql = "SELECT  RIGHT(dbo.anwendung.bezeichnung, CHARINDEX(' ', REVERSE(dbo.anwendung.bezeichnung)) - 1) AS ApplType, ";
			sql = sql + " RIGHT(dbo.Office_Vorlage_Datei.dateiname, CHARINDEX('.', REVERSE(dbo.Office_Vorlage_Datei.dateiname)) - 1) as Extension";
			sql = sql + " FROM   dbo.office_vorlage INNER JOIN dbo.anwendung ON dbo.office_vorlage.anwendungnr = dbo.anwendung.anwendungnr INNER JOIN";
			sql = sql + " dbo.Office_Vorlage_Datei ON dbo.office_vorlage.office_vorlagenr = dbo.Office_Vorlage_Datei.office_vorlage_dateinr ";
			sql = sql + " WHERE dbo.office_vorlage.office_vorlagenr = " + vorlagenr;
            Get_Tabledata(sql, false, true);
			return dsdaten.Tables[0];
		}

		/// <summary>
		/// Writes a document row built from DocData and its document type, then stores field values
		/// and approval flags, and returns the id used. An empty dokumentid gets a new key from
		/// get_dbkey("Dokument"); editdoc chooses Update over Insert. Non-edit writes also get COLD
		/// index entries, an initial status and the status number.
		/// </summary>
		public string Create_EDOKA_Doc(clsDocData DocData, bool editdoc, string dokumentid)
		{


			// A second instance is used for the lookups below, so this object's dsdaten is not
			// overwritten by them; the parameter queue is still shared because it is static.
			DB edoka_db = new DB(connectionstring);
			clsDokument doc = new clsDokument();
			clsDokumenttyp doctype = new clsDokumenttyp();
			clsConnectionProvider cp = new clsConnectionProvider();

			cp.sConnectionString = connectionstring;


			// Loading an existing row first means that fields this method does not set keep their
			// stored values when the row is written back.
			if (dokumentid == "")
			{
				dokumentid = edoka_db.get_dbkey("Dokument");
			}
			else
			{
				doc.sDokumentid = dokumentid;
				doc.cpMainConnectionProvider = cp;
				doc.SelectOne();
			}
			// Laden Dokumenttyp



			doctype.cpMainConnectionProvider = cp;
			// Convert.ToInt32 throws on a non-numeric DokumenttypNr; nothing here catches it, so
			// the exception reaches the caller.
			doctype.iDokumenttypnr = Convert.ToInt32(DocData.DokumenttypNr);
			doctype.SelectOne();

			doc.cpMainConnectionProvider = cp;
			doc.sDokumentid = dokumentid;
			doc.bAktiv = true;
			doc.bAmsdokument = false;
			doc.bAuserstuebernahme = false;
			doc.bAusgangsarchiviert = false;

			doc.daTermin = Convert.ToDateTime("1900.01.01");
			doc.bBereit_zur_archivierung = false;
			doc.bEingangsarchiviert = false;
			doc.bGesperrt = false;
			doc.bUnvollstaendig = false;
			doc.iBck = 0;
			doc.iColdstatus = 0;
			doc.iPostzustellung = 0;
			try
			{
				// A missing or non-numeric postzustellung leaves the 0 set above.
				doc.iPostzustellung = Convert.ToInt32(DocData.postzustellung);
			}
			catch
			{

			}

			// Empty signer values become "0" so the conversions below succeed; the change is made
			// on the caller's DocData object.
			if (DocData.Unterschrift_Links == "")
			{
				DocData.Unterschrift_Links = "0";

			}

			if (DocData.Unterschrift_Rechts == "")
			{
				DocData.Unterschrift_Rechts = "0";

			}


            doc.iUnterschriftlinks = Convert.ToInt32(DocData.Unterschrift_Links);
            doc.iUnterschriftrechts = Convert.ToInt32(DocData.Unterschrift_Rechts);
            doc.iErsteller = Convert.ToInt32(DocData.Ersteller);
            doc.iVerantwortlich = Convert.ToInt32(DocData.Verantwortlich);

            doc.sBezeichnung = DocData.Bezeichnung;
            // Replaces the value assigned earlier; Termin must parse as a date or the call throws.
            doc.daTermin = Convert.ToDateTime(DocData.Termin);

			doc.bVertraulich = false;
			doc.sZustelladresse = "";
			doc.sAnredezustelladresse = "";

            doc.iZustaendiger = Convert.ToInt32(DocData.Zustaendig);
            // Only the exact text "1" sets the flag; any other value, including "true", leaves it
            // false.
            doc.bZustaendig_kube = DocData.Zustaendig_Kube == "1";
            doc.iMa_ausgangsarchivierung = 0;
			doc.iMa_eingangsarchivierung = 0;
			doc.sBemerkung = "";
			doc.sColddokumentid = "";
			doc.iDokdurchkubeweitergegeben = 0;
			doc.sBedRDokumentid = "";
			doc.iDokumenttypnr = doctype.iDokumenttypnr;
			// Return, retention, processing-time and reminder settings are copied from the
			// document type.
			doc.bZu_retournieren = doctype.bZu_retournieren;
			doc.iAufbewahrung_elektronisch = doctype.iAufbewahrungsfrist_elektronisch;
			doc.iAufbewahrung_phaysisch = doctype.iAufbewahrungsfrist_physisch;
			doc.iBearbeitung_nach_abschluss = doctype.iTage_mutation;
			doc.iBearbeitungszeit_in_minuten = doctype.iDbearbeitungszeit;
			doc.iMonierung_in_tagen = doctype.iAnzahl_tage;
            doc.iNrpar00 = Convert.ToInt32(DocData.PartnerNr);

			// Modifier and owner both take the creator's number, and the three team fields all
			// take DocData.Team.
			doc.iMutierer = doc.iErsteller;
			doc.iMitarbeiternr = doc.iErsteller;
			doc.daMutiertam = DateTime.Now;
			doc.daErstelltam = DateTime.Now;
            doc.iMutiererteam = Convert.ToInt32(DocData.Team);

            doc.iMutierertieam = Convert.ToInt32(DocData.Team);
            doc.iErstellerteam = Convert.ToInt32(DocData.Team);
			doc.daErstellungsdatum = Convert.ToDateTime(DocData.DokumentDatum);
			doc.sZustelladresse = DocData.zustelladresse;
			doc.sAnredezustelladresse = DocData.anrede;
			// COLD status 1 marks documents whose type has bElDokImport; all others stay 0.
			if (doctype.bElDokImport == true)
			{
				doc.iColdstatus = 1;
			}
			else
			{
				doc.iColdstatus = 0;
			}

			// Nur Natives
			if (doctype.bNurnative == true)
			{
				// Types flagged bNurnative are stored inactive, with a deletion reason set.
				doc.bAktiv = false;
				doc.sLoeschgrund = "Einzeldokument";
			}



            // Dokumentnamen prüfen
            string dbsql = "Select * from office_vorlage where office_vorlagenr=" + doctype.iOffice_vorlagenr;
			// Reads the type's template row for the application number and name prefix; with no
			// row, Rows[0] throws.
			edoka_db.Get_Tabledata(dbsql, false, true);
			string dokumentname;
			string ext;

			dokumentname = "";
			ext = "";
			int anwendungnr;
			anwendungnr = Convert.ToInt32(edoka_db.dsdaten.Tables[0].Rows[0]["Anwendungnr"]);
			// Maps the application number to a file extension. Numbers 12 and 13 also map to .pdf,
			// and any number not listed leaves ext empty, so the name gets no extension.
			switch (anwendungnr)
			{
				case 1:
					ext = ".doc";
					break;
				case 2:
					ext = ".xls";
					break;
				case 3:
					ext = ".pdf";
					break;
				case 4:
					ext = ".docx";
					break;
                case 5:
                    ext = ".docm";
                    break;
                case 6:
                    ext = ".dotx";
                    break;
                case 7:
                    ext = ".dotm";
                    break;
                case 8:
                    ext = ".xlsx";
                    break;
                case 9:
                    ext = ".xlsm";
                    break;
                case 10:
                    ext = ".xltx";
                    break;
                case 11:
                    ext = ".xltm";
                    break;
                case 12:     // ODT
                    ext = ".pdf";
					break;
				case 13:    // ODS
					ext = ".pdf";
					break;

			}
			// Only the exact text "True" forces .pdf over the application's extension; "true" does
			// not match.
			if (DocData.Result_as_PDF=="True")
			{
				ext = ".pdf";

			}


			// Name = template prefix + id + extension: prefix "BR_", id K and application number 4
			// give "BR_K.docx".
			dokumentname = edoka_db.dsdaten.Tables[0].Rows[0]["Prefix_Dokumentname"].ToString();
			dokumentname = dokumentname + dokumentid;
			dokumentname = dokumentname + ext;
			doc.sDokumentname = dokumentname;

			//Doc in Basis einfügen

			doc.cpMainConnectionProvider = cp;
			// The connection provider is opened around the write and closed again before the index
			// and status steps, which open their own connections.
			cp.OpenConnection();
			if (!editdoc)
			{
				doc.Insert();
			}
			else
			{
				doc.Update();
			}
			cp.CloseConnection(true);
			// Only non-edit writes get index, status and status number. These steps take the
			// document id, so they follow the insert, and the second Update stores the status
			// number found.
			if (!editdoc)
			{
				// Cold-Index-Sicherung

				COLD_Index_Sichern(1, dokumentid);

				// Retourenindex sichern

				if (doc.bZu_retournieren == true)
				{
					// A type-2 COLD index is added when bZu_retournieren, copied from the type
					// above, is true.
					COLD_Index_Sichern(2, dokumentid);
				}


				// Status setzen

				Status_Erstellen(dokumentid, false);
				// Status_Erstellen runs first so that get_current_Status finds a status to return;
				// the long result is narrowed to int.
				doc.iStatusnr = Convert.ToInt32(get_current_Status(dokumentid));

				cp.OpenConnection();
				doc.Update();
				cp.CloseConnection(true);
			}
            //Informationen sichern


            foreach (DataRow dr in DocData.dokumentwerte.Rows)
            {

                // An empty cold_indexfeld is normalised to 0, so that row goes to the plain
                // information-value procedure below.
                if (dr["cold_indexfeld"].ToString()=="")
                {
                    dr["cold_indexfeld"] = 0;
                }

                if (dr["cold_indexfeld"].ToString() == "0")

				{
					// The queue is cleared before each call because it is shared and Get_Tabledata
					// does not empty it; without this, the previous row's parameters would be sent
					// again.
					edoka_db.clear_parameter();
					edoka_db.add_parameter("@dokumentid", dokumentid);
					edoka_db.add_parameter("@vorlagenfeldnr", dr["vorlagenfeldnr"].ToString());
				edoka_db.add_parameter("@value", dr["feldwert"].ToString());

					edoka_db.Get_Tabledata("dbo.SP_Dokument_Information_Wert", true);


				}
				else

				{
					//Prüfung auf Index
					edoka_db.Get_Tabledata("Select count(*) from dokumentcoldindexwert where dokumentid='" + Sql_Quote(dokumentid) + "'", false, true);
					// When no dokumentcoldindexwert row exists for the id, SP_Dokument_Cold_Index
					// runs with indextyp 1 before the field update; non-edit writes already ran
					// COLD_Index_Sichern above.
					if (Convert.ToInt32(edoka_db.dsdaten.Tables[0].Rows[0][0]) == 0)
					{

						edoka_db.clear_parameter();
						edoka_db.add_parameter("@dokumentid", dokumentid);

						edoka_db.add_parameter("@indextyp", "1");
						edoka_db.Get_Tabledata("SP_Dokument_Cold_Index", true);

					}

					// cold_indexfeld selects which index field receives feldwert.
					edoka_db.clear_parameter();
					edoka_db.add_parameter("@dokumentid", dokumentid);
					edoka_db.add_parameter("@coldfeldnr", dr["cold_indexfeld"].ToString()) ;
					edoka_db.add_parameter("@value", dr["feldwert"].ToString()) ;

					edoka_db.Get_Tabledata("SP_Dokument_Cold_Index_Update", true);

				}

			}




			//Freigabe setzen

			edoka_db.Get_Tabledata("Select * from dokumenttyp where dokumenttypnr=" + doc.iDokumenttypnr, false, true);

			// The type's approval settings were just read into edoka_db.dsdaten, replacing the
			// template row read earlier.
			int toapprove;
			int approved;
			int approval1;
			int approval2;
			int unter_links;
			int unter_rechts;
			int bearbeitung_zwingend;
			int faksimile;
			int signature;


			// Approval values start from the caller's DocData, but they reach the database only in
			// the branch below.
			toapprove = DocData.toapprove;
			approved = DocData.approved;
			approval1 = DocData.approval1;
			approval2 = DocData.approval2;

			// The non-short-circuit | checks both conditions: the type requires a signature check,
			// or As_Faksimile is "True". Either one forces toapprove to 1 and writes all flags
			// with one UPDATE; otherwise no approval flags are written here.
			if (Convert.ToBoolean(edoka_db.dsdaten.Tables[0].Rows[0]["Unterschrift_Pruefung"]) | DocData.As_Faksimile=="True")
			{
				toapprove = 1;


				unter_links = Convert.ToInt32(edoka_db.dsdaten.Tables[0].Rows[0]["Unterschrift_links"]);
				unter_rechts = Convert.ToInt32(edoka_db.dsdaten.Tables[0].Rows[0]["Unterschrift_rechts"]);
				bearbeitung_zwingend = Convert.ToInt32(edoka_db.dsdaten.Tables[0].Rows[0]["bearbeitung_zwingend"]);
				// For edits, bearbeitung_zwingend is written as 0 whatever the type says.
				if (editdoc)
				{
					bearbeitung_zwingend = 0;
				}
				faksimile = 0;
				if (DocData.As_Faksimile == "True")
				{
					faksimile = 1;

				}


				signature = 0;
				if (DocData.sign == true)
				{
					signature = 1;
				}

				edoka_db.Exec_SQL("Update dokument set faksimile=" + faksimile + ", bearbeitung_zwingend = " + bearbeitung_zwingend + ", toapprove=" + toapprove.ToString() + ", approved=" + approved.ToString() + ", approval1=" + approval1.ToString() + ", approval2=" + approval2.ToString() + ", signiert="
									+ signature + " where dokumentid = '" + Sql_Quote(dokumentid) + "'");
			}

			return dokumentid;
		}

		/// <summary>
		/// Recomputes approval flags for a document marked toapprove. A side counts as approved
		/// when its signer equals the creator, and approved needs both sides. Example: ersteller
		/// 42, unterschriftlinks 42, unterschriftrechts 7 give approval1 1, approval2 0, approved
		/// 0. Documents without toapprove are left untouched.
		/// </summary>
		public void set_approvalstate(string dokumentid, bool init = false)
		{


			//Unterschriften berechnen

			int approved;
			int approval1;
			int approval2;

			approved = 0;
			approval1 = 0;
			approval2 = 0;


			Get_Tabledata("Select * from dokument where dokumentid='" + Sql_Quote(dokumentid) + "'", false, true);
			if (Convert.ToBoolean(dsdaten.Tables[0].Rows[0]["toapprove"]) == true)

			{

				if (dsdaten.Tables[0].Rows[0]["unterschriftlinks"].ToString() == dsdaten.Tables[0].Rows[0]["ersteller"].ToString())
				{
					approval1 = 1;

				}


				if (dsdaten.Tables[0].Rows[0]["unterschriftrechts"].ToString() == dsdaten.Tables[0].Rows[0]["ersteller"].ToString())
				{
					approval2 = 1;

				}


				if ((approval1 == 1 && approval2 == 1))
				{
					approved = 1;

				}




				// All three flags are written, so earlier approvals are reset to 0 when the
				// signers no longer match the creator.
				Exec_SQL("Update dokument set approved=" + approved.ToString() + ", approval1=" + approval1.ToString() + ", approval2=" + approval2.ToString() + " where dokumentid = '" + Sql_Quote(dokumentid) + "'");
			}



		}

		/// <summary>
		/// Runs SP_Dokument_Cold_Index for one id and index type and returns whatever rows it
		/// selects. Fill opens and closes the connection itself, and errors are wrapped with the
		/// procedure name and rethrown.
		/// </summary>
		public DataTable COLD_Index_Sichern(int indextyp, string dokumentid)
		{


			SqlCommand command = new SqlCommand();
			command.CommandText = "dbo.SP_Dokument_Cold_Index";
			command.CommandType = CommandType.StoredProcedure;

			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);
			SqlConnection MyConnection = new SqlConnection(connectionstring);

			command.Connection = MyConnection;

			try
			{

				// The long SqlParameter constructor sets size, direction, nullability, precision
				// 10, scale 0 and the value; source column and row version matter only when an
				// adapter updates rows.
				command.Parameters.Add(new SqlParameter("@dokumentid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumentid));

				command.Parameters.Add(new SqlParameter("@indextyp", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, indextyp));
				adapter.Fill(table);

				return table;
			}
			catch (Exception ex)
			{
				throw new Exception("Dokumenterstellung::Generic_Select::" + command.CommandText + "::Error occured." + ex.Message, ex);
			}
			finally
			{

				command.Dispose();
				adapter.Dispose();

			}

		}
		public object Status_Erstellen(string dokumentid, bool blsequenz)
		{
			SqlCommand command = new SqlCommand();
			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);

			command.CommandText = "dbo.sp_dokumentberabeigung_status_erstellen";
			command.CommandType = CommandType.StoredProcedure;


			SqlConnection MyConnection = new SqlConnection(connectionstring);

			command.Connection = MyConnection;

			try
			{

				command.Parameters.Add(new SqlParameter("@dokumentid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumentid));
				command.Parameters.Add(new SqlParameter("@bck", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@blsequenz", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				adapter.Fill(table);
				return table;

			}
			catch (Exception ex)
			{
				throw new Exception("Dokument_Information_Wert::" + command.CommandText + "::Error occured." + ex.Message, ex);
			}
			finally
			{

				command.Dispose();
				adapter.Dispose();

			}
		}
		/// <summary>
		/// Reads the current status number through an output parameter, passing the status text "In
		/// Bearbeitung" and the id as inputs.
		/// </summary>
		private long get_current_Status(string dokumentid)
		{

			SqlCommand command = new SqlCommand();
			command.CommandText = "dbo.SP_Dokumentbearbeitung_current_status";
			command.CommandType = CommandType.StoredProcedure;


			DataTable table = new DataTable();

			SqlDataAdapter adapter = new SqlDataAdapter(command);

			SqlConnection MyConnection = new SqlConnection(connectionstring);
			command.Connection = MyConnection;

			try
			{

				command.Parameters.Add(new SqlParameter("@statustext", SqlDbType.VarChar, 255, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, "In Bearbeitung"));
				command.Parameters.Add(new SqlParameter("@dokumentid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumentid));
				command.Parameters.Add(new SqlParameter("@currentstatus", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));
				adapter.Fill(table);

				// Output values are set only after the command has run, so this read follows Fill;
				// index 2 is @currentstatus.
				return Convert.ToInt64(command.Parameters[2].Value);
			}
			catch (Exception ex)
			{
				throw new Exception("Dokumenterstellung::Generic_Select::" + command.CommandText + "::Error occured." + ex.Message, ex);

			}
			finally
			{

				command.Dispose();
				adapter.Dispose();

			}

		}

		/// <summary>
		/// Loads partner data from the procedure with doklist 0 and partnerlist 1, language and
		/// mandant 1, and entries 0 to 1,000,000. Errors are logged and null is returned, unlike
		/// Get_Dokumente, which rethrows.
		/// </summary>
		public DataTable Get_Partnerstruktur(int partnernr,bool partnerlist,int mitarbeiternr, int profilnr)
		{

			SqlConnection MyConnection = new SqlConnection(connectionstring);

			SqlCommand command = new SqlCommand();
			command.Connection = MyConnection;
			command.CommandText = "dbo.[sp_trefferliste_getdata_new_relaunch]";
			command.CommandType = CommandType.StoredProcedure;

			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);


			command.Connection.ConnectionString = connectionstring;

			try
			{
				// -1 is treated the same as no partner and becomes 0.
				if (partnernr==-1)
				{
					partnernr = 0;

				}
				command.Parameters.Add(new SqlParameter("@profilnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, profilnr));
				command.Parameters.Add(new SqlParameter("@inrpar00", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, partnernr));
				command.Parameters.Add(new SqlParameter("@isprache", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@imandant", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@doklist", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));

				command.Parameters.Add(new SqlParameter("@partnerlist", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));




				command.Parameters.Add(new SqlParameter("@doklistdokumentartnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@doklistpartnernr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));

				// @vollstaendig is 1 only when a partner is given, and @partnereingegeben is 1
				// only when partnerlist is true and a partner is given. Example: partnernr -1 with
				// partnerlist true sends 0 for both.
				if (partnernr==0)
				{
					command.Parameters.Add(new SqlParameter("@vollstaendig", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				}
				else
				{
					command.Parameters.Add(new SqlParameter("@vollstaendig", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));

				}

				if (partnerlist & partnernr!=0)
				{
					command.Parameters.Add(new SqlParameter("@partnereingegeben", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				}
				else
				{
					command.Parameters.Add(new SqlParameter("@partnereingegeben", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				}


				command.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));



				command.Parameters.Add(new SqlParameter("@ihasmessage", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));

				command.Parameters.Add(new SqlParameter("@firstentry", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@lastentry", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1000000));
				command.Parameters.Add(new SqlParameter("@pagedirection", SqlDbType.Int, 4, ParameterDirection.InputOutput, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@searchstring", SqlDbType.VarChar, 25, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, ""));
				command.Parameters.Add(new SqlParameter("@fanummer3", SqlDbType.VarChar, 128, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, ""));


				// The connection is opened explicitly and closed in finally; Fill leaves a
				// connection it finds open as it is.
				command.Connection.Open();
				adapter.Fill(table);
				return table;

			}
			catch (Exception ex)
			{
				Logging.Logging.Error(ex.Message, "EDOKA_DB:Get_Partnerstruktur", "");
				return null;
			}
			finally
			{
				command.Connection.Close();
				command.Dispose();
				adapter.Dispose();

			}
		}

		/// <summary>
		/// Queries the same procedure with doklist 1 and partnerlist 0, filtered by partner,
		/// document kind, profile and ForMa. searchdocid is passed as VarChar(22), and
		/// alleDokumente sends 1 or 0. Errors are wrapped and rethrown.
		/// </summary>
		public DataTable Get_Dokumente(int partnernr,int dokumentartnr,int profilnr,int ForMa, string searchdocid, bool alleDokumente = false)
		{

			SqlConnection MyConnection = new SqlConnection(connectionstring);

			SqlCommand command = new SqlCommand();
			command.Connection = MyConnection;
			command.CommandText = "dbo.SP_Trefferliste_getdata_new_relaunch";
			command.CommandType = CommandType.StoredProcedure;

			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);


			command.Connection.ConnectionString = connectionstring;

			try
			{
				command.Parameters.Add(new SqlParameter("@profilnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, profilnr));
				command.Parameters.Add(new SqlParameter("@inrpar00", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, partnernr));
				command.Parameters.Add(new SqlParameter("@iforMA", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, ForMa));
				command.Parameters.Add(new SqlParameter("@isprache", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@imandant", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@doklist", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@partnerlist", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@doklistdokumentartnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumentartnr));
				command.Parameters.Add(new SqlParameter("@doklistpartnernr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, partnernr));
				command.Parameters.Add(new SqlParameter("@vollstaendig", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				command.Parameters.Add(new SqlParameter("@partnereingegeben", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));

				if (alleDokumente)
				{
					command.Parameters.Add(new SqlParameter("@alledokumente", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));

				}
				else
				{
					command.Parameters.Add(new SqlParameter("@alledokumente", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 0));

				}

				command.Parameters.Add(new SqlParameter("@searchdocid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, searchdocid));


				command.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@searchstring", SqlDbType.VarChar, 25, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, ""));
				command.Parameters.Add(new SqlParameter("@fanummer3", SqlDbType.VarChar, 255, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, ""));


				adapter.Fill(table);
				return table;

			}
			catch (Exception e)
			{
				throw new Exception("Dokumente lesen::" + command.CommandText + "::Error occured." + e.Message, e);

			}
			finally
			{
				command.Dispose();
				adapter.Dispose();

			}

		}

		/// <summary>
		/// Reads one row of View_Get_Base64Doc and wraps its first three columns, by position, in a
		/// clsdok. No row or any error yields a clsdok with three empty strings.
		/// </summary>
		public clsdok GetDocumentAsBase64(string dokumentid)
		{
			try
			{

				string sql = "Select * from View_Get_Base64Doc where dokumentid='" + Sql_Quote(dokumentid) + "' ";
				Get_Tabledata(sql, false, true);
				if (dsdaten.Tables[0].Rows.Count < 1)
				{
					return new clsdok("", "", "");
				}
				// An empty second column is filled with the upper-cased first character of the
				// third, e.g. "pdf" gives "P"; if the third is empty too, Substring throws, the
				// catch ignores it, and the second stays empty.
				if (dsdaten.Tables[0].Rows[0][1].ToString()=="")
				{
					try
					{
						dsdaten.Tables[0].Rows[0][1] = dsdaten.Tables[0].Rows[0][2].ToString().Substring(0, 1).ToUpper();


					}
					catch
					{

					}
				}
				return new clsdok(dsdaten.Tables[0].Rows[0][0].ToString(), dsdaten.Tables[0].Rows[0][1].ToString(), dsdaten.Tables[0].Rows[0][2].ToString());

			}
			catch
			{
				return new clsdok("", "", "");
			}

		}

		/// <summary>
		/// Stores bytes either in doks, keyed by the document id, or, when serienbriefnr is not 0,
		/// in the first edex_sb_vorlage row for that number, keyed by the number as text. The bytes
		/// come from the file sDokumentName unless base64document is given. Any error returns
		/// false.
		/// </summary>
		public bool Save_To_DB(string sDokumentID, string sDokumentName, string base64document = "", int serienbriefnr = 0)
		{

			try
			{

				string dokid;
				dokid = sDokumentID;

				SqlConnection MyConnection = new SqlConnection();
				string sql;
				sql = "";
				if (serienbriefnr == 0)
				{
					sql = "select * from doks where dokumentid='" + Sql_Quote(dokid) + "'";

				}


				if (serienbriefnr != 0)
				{
					sql = "select top 1 * from edex_sb_vorlage where serienbriefnr=" + serienbriefnr;
					dokid = serienbriefnr.ToString();

				}




				// The command builder derives INSERT and UPDATE from this select, so the target
				// table needs a primary key; rows are written by position, with column 0 as the
				// key and column 1 as the bytes.
				SqlDataAdapter bMADataAdapter = new SqlDataAdapter(sql, MyConnection);
				SqlCommandBuilder catCB  = new SqlCommandBuilder(bMADataAdapter);
				DataSet bMADataSet = new DataSet();
				byte[] fileByteArray=null;
				// An empty base64document means the bytes are read from disk; an invalid Base64
				// string throws, and the outer catch returns false.
				if (base64document=="")
				{
					// Open a FileStream and read it into a byteArray
					FileStream fileStream = new FileStream(sDokumentName, FileMode.Open, FileAccess.Read);
					fileByteArray = new byte[fileStream.Length];
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));
					fileStream.Close();
					fileStream = null;
				}
				else
				{
					fileByteArray = Convert.FromBase64String(base64document);

				}

				try
				{
					MyConnection.ConnectionString = connectionstring;
					MyConnection.Open();

					bMADataAdapter.Fill(bMADataSet, "docs");

					// Add a new row and set its value
					if (bMADataSet.Tables[0].Rows.Count == 0)
					{
						// With no row yet, a new row gets the key and the bytes; otherwise the
						// existing row's bytes are replaced.
						DataRow drnew;
						drnew = bMADataSet.Tables[0].NewRow();
						drnew[0] = dokid;
						drnew[1] = fileByteArray;
						bMADataSet.Tables[0].Rows.Add(drnew);
						bMADataAdapter.Update(bMADataSet, "docs");
					}
					else
					{
						DataRow drnew;
						drnew = bMADataSet.Tables[0].Rows[0];
						drnew[1] = fileByteArray;
						bMADataAdapter.Update(bMADataSet, "docs");
					}


				}
				catch (Exception)
				{
					return false;
				}
				finally
				{
					bMADataSet = null;
					bMADataAdapter = null;
					MyConnection.Close();
					MyConnection = null;
				}



				return true;



			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Manages edit-marker rows in DokInBearbeitung. Type 1 inserts a marker for the employee,
		/// 2 deletes every marker of the document, and 3 returns true only when none exists. Any
		/// other type returns true without a query. Exec_SQL errors propagate, and a failed count
		/// query throws on Tables[0].
		/// </summary>
		public bool Dok_in_Bearbeitung(int typ, string dokumentid, int mitarbeiter)
		{
			//1=erstellen,2=loeschen,3=prüfen,4=zugriff

			string sql;
			switch (typ)
			{

				case 1:
					sql = "Insert DokInBearbeitung (dokumentid, mitarbeiternr,datum,erstellung,dokumentname,stationsname) ";
					// The marker stores the server time from getdate() and empty texts for the
					// remaining columns. Inserting twice creates two markers, and type 2 removes
					// both.
					sql = sql + " values('" + Sql_Quote(dokumentid) + "'," + mitarbeiter + ",getdate(),'','','')";
					Exec_SQL(sql);
					return true;
				case 2:
					Exec_SQL("Delete from dokinbearbeitung where dokumentid='" + Sql_Quote(dokumentid) + "'");
					return true;

				case 3:
					Get_Tabledata("Select count(*) from dokinbearbeitung where dokumentid='" + Sql_Quote(dokumentid) + "'", false, true);
					if (Convert.ToInt32(dsdaten.Tables[0].Rows[0][0]) > 0)
					{

						return false;
					}
					else

					{
						return true;
					}

				default:
					return true;

			}

		}

		/// <summary>
		/// Upserts template bytes from a file into office_vorlage_datei by number. A new row gets
		/// the number in column 0 and the bytes in column 1; an existing row gets its vorlage
		/// column replaced. Any error, including a missing file, returns false.
		/// </summary>
		public bool save_vorlage_to_db(string filename, string office_vorlage_nr)
		{
			try
			{

				SqlConnection MyConnection = new SqlConnection();
				string sql;


				sql = "select top 1 * from office_vorlage_datei where office_vorlage_dateinr='" + Sql_Quote(office_vorlage_nr) + "'";


				SqlDataAdapter bMADataAdapter = new SqlDataAdapter(sql, MyConnection);
				SqlCommandBuilder catCB = new SqlCommandBuilder(bMADataAdapter);
				DataSet bMADataSet = new DataSet();


				// Open a FileStream and read it into a byteArray
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] fileByteArray = new byte[fileStream.Length];

				try
				{
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

					fileStream.Close();

					MyConnection.ConnectionString = connectionstring;
					MyConnection.Open();

					bMADataAdapter.Fill(bMADataSet, "vorlage");

					// Add a new row and set its value
					if (bMADataSet.Tables[0].Rows.Count == 0)
					{
						DataRow drnew;
						drnew = bMADataSet.Tables[0].NewRow();
						drnew[0] = office_vorlage_nr;
						drnew[1] = fileByteArray;
						bMADataSet.Tables[0].Rows.Add(drnew);
						bMADataAdapter.Update(bMADataSet, "vorlage");
					}
					else
					{
						DataRow drnew;
						drnew = bMADataSet.Tables[0].Rows[0];
						drnew["vorlage"] = fileByteArray;
						bMADataAdapter.Update(bMADataSet, "vorlage");
					}

				}
				catch (Exception)
				{
					return false;
				}
				finally
				{
					fileStream = null;
					bMADataSet = null;
					bMADataAdapter = null;
					MyConnection.Close();
					MyConnection = null;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		

		/// <summary>
		/// Returns a document's field values for a document type from a stored procedure, passing
		/// CreateNew through as an int; errors are wrapped and rethrown.
		/// </summary>
		public DataTable Get_DokumentWertList(string dokumentid, int dokumenttypnr, int CreateNew)
		{

			SqlCommand command = new SqlCommand();
			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);

			SqlConnection MyConnection = new SqlConnection();

			MyConnection.ConnectionString = connectionstring;

			command.CommandText = "dbo.SP_Dokumentbearbeitung_Dokumentwerte";
			command.CommandType = CommandType.StoredProcedure;
			command.Connection = MyConnection;

			try
			{
				command.Parameters.Add(new SqlParameter("@dokumentid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumentid));

				//Input_Parameter aus der Tabelle . Parameters in .Net erstellen(Größe, Typ)

				command.Parameters.Add(new SqlParameter("@dokumenttypnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumenttypnr));

				//Input_Parameter aus der Tabelle . Parameters in .Net erstellen(Größe, Typ)
				command.Parameters.Add(new SqlParameter("@CreateNew", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, CreateNew));
				adapter.Fill(table);
				return table;
			}

			catch (Exception ex)
			{
				throw new Exception("Dokument_Information_Wert::" + command.CommandText + "::Error occured." + ex.Message, ex);
			}

			finally
			{

				command.Dispose();
				adapter.Dispose();

			}


		}

		/// <summary>
		/// Joins the column names with ", " in table order: columns A, B and C give "A, B, C", and
		/// a table without columns gives "". Names are not bracketed.
		/// </summary>
		public string BuildAllFieldsSQL(DataTable table)
		{

			string sqlCommand = "";

			foreach (DataColumn column in table.Columns)
			{

				if (sqlCommand.Length > 0)
				{

					sqlCommand += ", ";

				}
				sqlCommand += column.ColumnName;
			}

			return sqlCommand;
		}


		public string BuildInsertSQL(DataTable table)
		{

			StringBuilder sqlCommand = new StringBuilder("INSERT INTO " + table.TableName + " (");
			StringBuilder paramList = new StringBuilder("VALUES (");

			bool first = true;
			bool hasAutoIncrement = false;
			String decimalDeclaration = null;

			foreach (DataColumn column in table.Columns)
			{

				if (column.AutoIncrement)
				{

					hasAutoIncrement = true;

					// Maps the key column's .NET type to the SQL type used in the CAST, with
					// unlisted types such as Int32 falling back to int; with several
					// auto-increment columns, the last one decides.
					switch (column.DataType.Name)
					{
						case "Int16":
							decimalDeclaration = "smallint";
							break;

						case "SByte":
							decimalDeclaration = "tinyint";
							break;

						case "Int64":
							decimalDeclaration = "bigint";
							break;

						case "Decimal":
							decimalDeclaration = "decimal";
							break;

						default:
							decimalDeclaration = "int";
							break;

					}


					// Auto-increment columns are left out so that the database assigns their
					// values.
					continue;

				}

				// first suppresses the separator before the first included column; skipped
				// auto-increment columns do not reset it.
				if (first)
				{

					first = false;

				}
				else
				{

					sqlCommand.Append(", ");
					paramList.Append(", ");

				}

				sqlCommand.Append(column.ColumnName);
				paramList.Append("@" + column.ColumnName);

			}

			sqlCommand.Append(") ");
			sqlCommand.Append(paramList.ToString());
			sqlCommand.Append(")");


			if (hasAutoIncrement)
			{

				sqlCommand.Append("; SELECT CAST(scope_identity() AS ");
				sqlCommand.Append(decimalDeclaration);
				sqlCommand.Append(")");

			}

			return sqlCommand.ToString();


		}


		/// <summary>
		/// Adds one input parameter bound to sourceColumn with DataRowVersion.Current; the value is
		/// captured now, so the command carries the row's values as they were when it was built.
		/// </summary>
		public void InsertParameter(SqlCommand command, string parameterName, string sourceColumn, object value)
		{

			//  build parameter

			SqlParameter newParameter = new SqlParameter(parameterName, value);

			// set parameter properties

			newParameter.Direction = ParameterDirection.Input;
			newParameter.ParameterName = parameterName;
			newParameter.SourceColumn = sourceColumn;
			newParameter.SourceVersion = DataRowVersion.Current;

			// add parameter

			command.Parameters.Add(newParameter);
			return;
		}


		/// <summary>
		/// Builds the INSERT with BuildInsertSQL and adds parameters for the same
		/// non-auto-increment columns, so the names line up. The command has no connection;
		/// InsertDataRow sets one.
		/// </summary>
		public SqlCommand CreateInsertCommand(DataRow row)
		{

			//  determine information on the row data

			DataTable table = row.Table;
			SqlCommand command = new SqlCommand(BuildInsertSQL(table));

			// set command properties

			command.CommandType = CommandType.Text;

			// associate parameters with command

			foreach (DataColumn column in table.Columns)
			{

				if (!column.AutoIncrement)
				{

					string parameterName = "@" + column.ColumnName;
					InsertParameter(command, parameterName, column.ColumnName, row[column.ColumnName]);

				}
			}


			//  return the InsertCommand

			return command;
		}

		/// <summary>
		/// Inserts one row on its own connection and returns ExecuteScalar's result. That is the
		/// new identity, cast to the key column's SQL type, when the table has an auto-increment
		/// column, and null otherwise. The table name comes from row.Table.TableName, so it must
		/// match the database table.
		/// </summary>
		public object InsertDataRow(DataRow row, string connectionString)
		{

			SqlCommand insertCommand = CreateInsertCommand(row);
			using (SqlConnection connection = new SqlConnection(connectionString))
			{

				insertCommand.Connection = connection;
				insertCommand.CommandType = CommandType.Text;
				connection.Open();
				return insertCommand.ExecuteScalar();

			}
		}


		/// <summary>
		/// Adds a note through the edit buffer. The notiznr=-1 filter selects no existing note as
		/// long as none has that number, so only the schema is fetched. One row is then added and
		/// inserted by Update_Data, with mandant and aktiv fixed at 1 and ersteller also used as
		/// modifier.
		/// </summary>
		public void insert_note(int ersteller, string gbetreff, string note, string dokumentid)
		{


			Get_Tabledata_for_Update("Select top 1 * from notizen where notiznr=-1", false, true);

			DataRow dr;
			dr = daten.Tables[0].NewRow();
			dr["dokumentid"] = dokumentid;
			dr["betreff"] = gbetreff;
			dr["notiz"] = note;
			dr["mandantnr"] =1;
			dr["aktiv"] = 1;
			dr["erstellt_am"] = DateTime.Now;
			dr["mutiert_am"] = DateTime.Now;
			dr["mutierer"] = ersteller;
			dr["ersteller"] = ersteller;
			daten.Tables[0].Rows.Add(dr);
			this.Update_Data();



		}

		/// <summary>
		/// Runs sp_vorlagenfeld_insert for a field rule, document type and employee with mandant 1.
		/// Errors are wrapped and rethrown, and finally closes the connection.
		/// </summary>
		public void Insert_Vorlagenfeld(int vorlagenfeldregelnr, int dokumenttypnr, int mitarbeiternr)
		{
			SqlConnection MyConnection = new SqlConnection(connectionstring);

			SqlCommand command = new SqlCommand();
			command.Connection = MyConnection;

			command.Connection.ConnectionString = connectionstring;

			int retcode;
			retcode = 0;

			command.Connection.Open();
			command.CommandType = CommandType.StoredProcedure;
			command.CommandText = "dbo.[sp_vorlagenfeld_insert]";
			command.Parameters.Add(new SqlParameter("@dokumenttypnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, dokumenttypnr));
			command.Parameters.Add(new SqlParameter("@vorlagenfeldregelnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, vorlagenfeldregelnr));
			command.Parameters.Add(new SqlParameter("@mitarbeiternr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, mitarbeiternr));
			command.Parameters.Add(new SqlParameter("@mandantnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
			command.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, retcode));

			try
			{
				command.ExecuteNonQuery();
				return;

			}
			catch (Exception e)
			{
				throw new Exception("sp_vorlagenfeld_standard_insert:Error occured." + e.Message, e);

			}
			finally
			{
				command.Connection.Close();
				command.Dispose();

			}
		}
		/// <summary>
		/// Fills sb from the edex_sb_serienbrief row for sb.serienbriefnr, then loads the recipient
		/// data set and the columns the table class does not cover. Nullable fields are read with
		/// .Value, which throws on a null column. The exceptions are termin and vertrag: their
		/// failures are caught, so sb keeps its previous values there.
		/// </summary>
		public Model.serienbrief Load_Serienbrief(Model.serienbrief sb , string temppath)
		{

			clsEdex_sb_serienbrief sbtab = new clsEdex_sb_serienbrief();
			clsConnectionProvider cp = new clsConnectionProvider();
			cp.sConnectionString = connectionstring;
			sbtab.cpMainConnectionProvider = cp;
			sbtab.iSerienbriefnr =sb.serienbriefnr;
			sbtab.SelectOne();
			sb.bezeichnung = sbtab.sBezeichnung.ToString();
			sb.serienbriefnr = sbtab.iSerienbriefnr.Value;
			sb.verantwortlich = sbtab.iVerantwortlich.Value;
			sb.postzustellung = sbtab.iPostzustellung.Value;
			sb.dokumentdatum = sbtab.daDokumentdatum.Value;
			sb.zustaendig = sbtab.iZustaendig.Value;
			sb.unterschriftlinks = sbtab.iUnterschriftlinks.Value;
			sb.unterschriftrechts = sbtab.iUnterschriftrechts.Value;
			sb.team = sbtab.iTeam.Value;
			sb.archivdatum = sbtab.daArchivdatum.Value;
			try
			{
				sb.termin = sbtab.daTermin.Value;
			}
			catch
			{

			}




			sb.bemerkung = sbtab.sBemerkung.ToString();
			sb.erstellt_am = sbtab.daErstellt_am.Value;
			sb.mutiert_am = sbtab.daMutiert_am.Value;
			sb.mutierer = sbtab.iMutierer.Value;
			sb.aktiv = sbtab.bAktiv.Value;
			sb.status = sbtab.iStatus.Value;
			sb.dokumenttypnr = sbtab.iDokumenttypnr.Value;
			sb.windowwidth = sbtab.iWindowwidth.Value;
			sb.windowheight = sbtab.iWindowheight.Value;
			sb.treewidth = sbtab.iTreewidth.Value;
			sb.inBearbeitung = sbtab.iInBearbeitung.Value;
			sb.fehlerhaft = sbtab.iFehlerhaft.Value;
			sb.erstellt = sbtab.iErstellt.Value;
			sb.gedruckt = sbtab.iGedruckt.Value;
			sb.bestaetigt = sbtab.iBestaetigt.Value;
			sb.ausgeloest = sbtab.iAusgeloest.Value;
			try
			{
				sb.vertrag = sbtab.iBldossier.Value;

			}
			catch
			{

			}

			string empf;
			// read_empfaengerdata writes the stored XML under temppath; "" means nothing usable
			// was found, and dsempfaenger is left as it was.
			empf = read_empfaengerdata(sb.serienbriefnr, temppath);
			if (empf != "")
			{
				sb.dsempfaenger.Tables.Clear();
				// The tables are cleared before ReadXml so the stored recipients replace the old
				// ones; the temp file is deleted after loading.
				sb.dsempfaenger.ReadXml(empf);
				File.Delete(empf);

			}

			// isnull turns missing values into 0, and the values are read by position in the order
			// of this select.
			Get_Tabledata("Select isnull(faktura,0), isnull(office_vorlagenr,0), isnull(toapprove,0), isnull(approved,0), isnull(approval1,0), isnull(approval2,0), isnull(faksimile,0), isnull(ohneunterschrift,0) from edex_sb_serienbrief where serienbriefnr=" + sb.serienbriefnr, false, true);
			sb.ppfaktura = Convert.ToInt32(dsdaten.Tables[0].Rows[0][0]);
			sb.officevorlagenr = Convert.ToInt32(dsdaten.Tables[0].Rows[0][1]);
			sb.toapproval = Convert.ToInt32(dsdaten.Tables[0].Rows[0][2]);
			sb.approved = Convert.ToInt32(dsdaten.Tables[0].Rows[0][3]);
			sb.approval1 = Convert.ToInt32(dsdaten.Tables[0].Rows[0][4]);
			sb.approval2 = Convert.ToInt32(dsdaten.Tables[0].Rows[0][5]);
			sb.faksimile = Convert.ToInt32(dsdaten.Tables[0].Rows[0][6]);
			sb.ohneunterschrift = Convert.ToInt32(dsdaten.Tables[0].Rows[0][7]);
			return sb;


		}
		/// <summary>
		/// Inserts sb when serienbriefnr is 0; otherwise it loads and then updates the existing
		/// row. It then saves the recipients and the extra columns and returns the number, which
		/// for an insert is read back from the table class.
		/// </summary>
		public int Save_Serienbrief(Model.serienbrief sb, string temppath)
		{
			clsEdex_sb_serienbrief sbtab = new clsEdex_sb_serienbrief();
			clsConnectionProvider cp = new clsConnectionProvider();
			cp.sConnectionString = connectionstring;
			sbtab.cpMainConnectionProvider = cp;

            if (sb.serienbriefnr!=0)
			{
				sbtab.iSerienbriefnr = sb.serienbriefnr;
				// Loading first keeps any columns that the table class holds but this method does
				// not set.
				sbtab.SelectOne();

			}


			sbtab.sBezeichnung = sb.bezeichnung;
			sbtab.iSerienbriefnr = sb.serienbriefnr;
			sbtab.iVerantwortlich = sb.verantwortlich;
			sbtab.iPostzustellung = sb.postzustellung;
			sbtab.daDokumentdatum = sb.dokumentdatum;
			sbtab.iZustaendig = sb.zustaendig;
			sbtab.iUnterschriftlinks = sb.unterschriftlinks;
			sbtab.iUnterschriftrechts = sb.unterschriftrechts;
			sbtab.iTeam = sb.team;
			sbtab.daArchivdatum = sb.archivdatum;
			sbtab.daTermin = sb.termin;
			sbtab.sBemerkung = sb.bemerkung;
			sbtab.daErstellt_am = sb.erstellt_am;
			sbtab.daMutiert_am = sb.mutiert_am;
			sbtab.iMutierer = sb.mutierer;
			sbtab.bAktiv = sb.aktiv;
			sbtab.iStatus = sb.status;
			sbtab.iDokumenttypnr = sb.dokumenttypnr;
			sbtab.iWindowwidth = sb.windowwidth;
			sbtab.iWindowheight = sb.windowheight;
			sbtab.iTreewidth = sb.treewidth;
			sbtab.iInBearbeitung = sb.inBearbeitung;
			sbtab.iFehlerhaft = sb.fehlerhaft;
			sbtab.iErstellt = sb.erstellt;
			sbtab.iGedruckt = sb.gedruckt;
			sbtab.iBestaetigt = sb.bestaetigt;
			sbtab.iAusgeloest = sb.ausgeloest;
			sbtab.iBldossier = sb.vertrag;

			cp.OpenConnection();
			if (sb.serienbriefnr == 0)
			{

				sbtab.Insert();
				// The new number is needed before the recipient save and the UPDATEs below, which
				// key on it.
				sb.serienbriefnr = Convert.ToInt32(sbtab.iSerienbriefnr.ToString());



			}
			else
			{
				sbtab.Update();
			}
			save_empfaengerdata(sb.serienbriefnr, temppath, sb.dsempfaenger);
			cp.CloseConnection(true);

			// These three UPDATEs write columns that are set outside the table class; each runs on
			// its own connection through Exec_SQL, after the provider is closed.
			Exec_SQL("Update edex_sb_serienbrief set faktura=" + sb.ppfaktura + ", office_vorlagenr=" + sb.officevorlagenr + " where serienbriefnr = " + sb.serienbriefnr);
			Exec_SQL("update edex_sb_serienbrief set toapprove=" + sb.toapproval + ", approved=" + sb.approved + ", approval1=" + sb.approval1 + ", approval2=" + sb.approval2 + " where serienbriefnr=" + sb.serienbriefnr);
			Exec_SQL("update edex_sb_serienbrief set faksimile=" + sb.faksimile + ", ohneunterschrift=" + sb.ohneunterschrift + " where serienbriefnr=" + sb.serienbriefnr);
			return sb.serienbriefnr;




		}
		/// <summary>
		/// Writes the stored recipient XML to temppath + number + ".xml" and returns that path:
		/// temppath "T\" and 17 give "T\17.xml". No row, a failed query or invalid Base64 returns
		/// "".
		/// </summary>
		public string read_empfaengerdata(int serienbriefnr, string temppath)
		{


			string sql;
			string target;
			target = temppath + serienbriefnr + ".xml";

			sql = "Select dbo.BinaryToBase64(xmldata) from edex_sb_empfaenger where serienbriefnr=" + serienbriefnr;
			Get_Tabledata(sql, false, true);

			try
			{
				File.WriteAllBytes(target, Convert.FromBase64String(dsdaten.Tables[0].Rows[0][0].ToString()));


			}
			catch
			{
				target = "";
			}

			return target;


		}
		/// <summary>
		/// Serialises the recipient data set to a temp XML file, reads its bytes back and upserts
		/// them into edex_sb_empfaenger by number, with the number in column 1 and the bytes in
		/// column 2. The temp file is deleted in finally, and any error returns false.
		/// </summary>
		public bool save_empfaengerdata(int serienbriefnr, string temppath, DataSet empf)
		{




			try
			{
				string file;
				file = temppath + serienbriefnr + ".xml";
				empf.WriteXml(file);



				SqlConnection MyConnection = new SqlConnection();
				string sql;


				sql = "select top 1 * from edex_sb_empfaenger where serienbriefnr=" + serienbriefnr;


				// These local da and qb variables shadow the fields of the same name, so the
				// Update_Data adapter stays unchanged.
				SqlDataAdapter da = new SqlDataAdapter(sql, MyConnection);
				SqlCommandBuilder qb = new SqlCommandBuilder(da);
				DataSet ds = new DataSet();


				// Open a FileStream and read it into a byteArray
				FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
				byte[] fileByteArray = new byte[fileStream.Length];

				try
				{
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

					fileStream.Close();

					MyConnection.ConnectionString = connectionstring;
					MyConnection.Open();

					da.Fill(ds, "empfaenger");

					// Add a new row and set its value
					if (ds.Tables[0].Rows.Count == 0)
					{
						DataRow newrow;
						newrow = ds.Tables[0].NewRow();
						newrow[1] = serienbriefnr.ToString();
						newrow[2] = fileByteArray;
						ds.Tables[0].Rows.Add(newrow);
						da.Update(ds, "empfaenger");
					}
					else
					{
						DataRow newrow;
						newrow = ds.Tables[0].Rows[0];
						newrow[2] = fileByteArray;
						da.Update(ds, "empfaenger");
					}

				}
				catch (Exception)
				{
					return false;
				}
				finally
				{
					fileStream = null;
					ds = null;
					da = null;
					MyConnection.Close();
					MyConnection = null;
					File.Delete(file);

				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Upserts one generated file into edex_sb_serienbrief_dokument, keyed by dokumentid. A new
		/// row stores the number, entry number, bytes and id; an existing row gets new bytes only.
		/// Returns filename, or "" on a database error; a missing file throws, because the
		/// FileStream opens outside the try.
		/// </summary>
		public string save_serienbrief_datei(int serienbriefnr, int eintragnr, string filename,string dokumentid)
		{
			SqlConnection MyConnection = new SqlConnection();
			string sql;

			sql = "select top 1 * from edex_sb_serienbrief_dokument where dokumentid='" + Sql_Quote(dokumentid) + "'";


			SqlDataAdapter da = new SqlDataAdapter(sql, MyConnection);
			SqlCommandBuilder qb = new SqlCommandBuilder(da);
			DataSet ds = new DataSet();


			// Open a FileStream and read it into a byteArray
			FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			byte[] fileByteArray = new byte[fileStream.Length];

			try
			{
				fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

				fileStream.Close();

				MyConnection.ConnectionString = connectionstring;
				MyConnection.Open();

				da.Fill(ds, "sbdokument");

				// Add a new row and set its value
				if (ds.Tables[0].Rows.Count == 0)
				{
					DataRow newrow;
					newrow = ds.Tables[0].NewRow();
					newrow[1] = serienbriefnr.ToString();
					newrow[2] = eintragnr.ToString();
					newrow[3] = fileByteArray;
					newrow[4] = dokumentid;
					ds.Tables[0].Rows.Add(newrow);
					da.Update(ds, "sbdokument");
				}
				else
				{
					DataRow newrow;
					newrow = ds.Tables[0].Rows[0];
					newrow[3] = fileByteArray;
					da.Update(ds, "sbdokument");
				}

			}
			catch (Exception)
			{
				return "";
			}
			finally
			{
				fileStream = null;
				ds = null;
				da = null;
				MyConnection.Close();
				MyConnection = null;
			}


			return filename;
		}

		/// <summary>
		/// Upserts a serial-letter template into edex_sb_vorlage by number. doctype is stored only
		/// for a new row, so an update keeps the earlier type. Returns filename, or "" on any
		/// error.
		/// </summary>
		public string save_sb_vorlage_to_db(string filename, string doctype, int serienbriefnr)
		{
			try
			{

				SqlConnection MyConnection = new SqlConnection();
				string sql;


				sql = "select top 1 * from edex_sb_vorlage where serienbriefnr=" + serienbriefnr;


				SqlDataAdapter bMADataAdapter = new SqlDataAdapter(sql, MyConnection);
				SqlCommandBuilder catCB= new SqlCommandBuilder(bMADataAdapter);
				DataSet bMADataSet = new DataSet();


				// Open a FileStream and read it into a byteArray
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] fileByteArray = new byte[fileStream.Length];

				try
				{
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

					fileStream.Close();

					MyConnection.ConnectionString = connectionstring;
					MyConnection.Open();

					bMADataAdapter.Fill(bMADataSet, "vorlage");

					// Add a new row and set its value
					if (bMADataSet.Tables[0].Rows.Count == 0)
					{
						DataRow drnew;
						drnew = bMADataSet.Tables[0].NewRow();
						drnew[0] = serienbriefnr.ToString();
						drnew[1] = fileByteArray;
						drnew[2] = doctype;
						bMADataSet.Tables[0].Rows.Add(drnew);
						bMADataAdapter.Update(bMADataSet, "vorlage");
					}
					else
					{
						DataRow drnew;
						drnew = bMADataSet.Tables[0].Rows[0];

						drnew[1] = fileByteArray;
						bMADataAdapter.Update(bMADataSet, "vorlage");
					}


				}
				catch (Exception)
				{
					return "";
				}
				finally
				{
					fileStream = null;
					bMADataSet = null;
					bMADataAdapter = null;
					MyConnection.Close();
					MyConnection = null;
				}
				return filename;
			}
			catch (Exception)
			{
				return "";
			}
		}


		/// <summary>
		/// Writes the serial-letter template to temppath + number + "." + doctype and returns that
		/// path: 17 and "docx" give "17.docx" under temppath. Any failure returns "".
		/// </summary>
		public string get_sb_vorlage(int serienbriefnr, string temppath)
		{
			string sql;
			string target;
			target = temppath + serienbriefnr + ".xml";

			sql = "Select dbo.BinaryToBase64(vorlage), doctype from edex_sb_vorlage where serienbriefnr=" + serienbriefnr;
			Get_Tabledata(sql, false, true);

			try
			{
				target = temppath + serienbriefnr + "." + dsdaten.Tables[0].Rows[0][1].ToString();
				File.WriteAllBytes(target, Convert.FromBase64String(dsdaten.Tables[0].Rows[0][0].ToString()));


			}
			catch
			{
				target="";
			}

			return target;
		}
		/// <summary>
		/// Writes the raw template bytes for a number into tempdir\dokumentid. Unlike the other
		/// temp-path helpers, it adds the separator itself. It returns the path, or "" when no row
		/// matches, and sends the number as a parameter instead of quoting it into the text.
		/// </summary>
		public string get_vorlage_to_file(string nr, string tempdir, string dokumentid)
		{
			string target;
			target = "";

			SqlConnection MyConnection = new SqlConnection(connectionstring);
			SqlCommand cmd = new SqlCommand("Select vorlage from office_vorlage_datei where dbo.office_vorlage_datei.office_vorlage_dateinr=@nr", MyConnection);
			cmd.Parameters.AddWithValue("@nr", (object)nr ?? DBNull.Value);
			MyConnection.Open();
			SqlDataReader MyReader = cmd.ExecuteReader();

			while (MyReader.Read())
			{
				target = tempdir + "\\" + dokumentid;
				// The cast to byte[] requires the vorlage column to hold binary data.
				byte[] buffer = (byte[])MyReader.GetValue(0);

				FileStream fs = new FileStream(target, FileMode.Create);

				fs.Write(buffer, 0, buffer.Length);
				fs.Close();
			}

			MyConnection.Close();
			return target;


		}

		public void create_sb_check_table(int mitarbeiternr)
		{
			clear_parameter();
			add_parameter("@manr", mitarbeiternr.ToString());

			Get_Tabledata("dbo.sp_edex_sb_check_partner_create_table",true);
		}


		/// <summary>
		/// Copies recipients whose status is not 1 into a table shaped like
		/// TMPSB_&lt;mitarbeiternr&gt; and inserts them through a command builder. Rowid counts
		/// every recipient, including skipped ones, so it keeps each recipient's position: statuses
		/// 0, 1, 0 give rows with Rowid 0 and 2.
		/// </summary>
		public void save_sb_checkdata(int mitarbeiternr,Model.serienbrief sb)
		{

		


			DataTable dt;
			dt = new DataTable("TMPSB_" + mitarbeiternr);
			dt.Columns.Add("Partnernr");
			dt.Columns.Add("Status");
			dt.Columns.Add("Rowid");
			dt.Columns.Add("Fehlercode");
			dt.Columns.Add("BLKunde");

			sb.dsempfaenger.Tables[0].Select();

			DataRow dr;

			int rowid;
			rowid = 0;

			
				foreach (DataRow rows in sb.dsempfaenger.Tables[0].Rows)
	       {
				int status;
				status = 0;
				status =Convert.ToInt32(rows["status"]);
				Logging.Logging.Debug("checkdata 1", "OnDoc", status.ToString());
				if (status.ToString()!="1")
				{


					dr = dt.NewRow();
					// With no partner number, the row gets Partnernr 0 and Status -1; otherwise it
					// gets the partner number, Status 0 and Fehlercode 3.
					if (rows["Partnernr"].ToString()=="")
					{
						dr[0] = 0;
						dr[1] = -1;
						dr[2] = rowid;
						dr[3] = 0;
						dr[4] = 0;

					}
					else
					{
						dr[0] = rows["Partnernr"];
						dr[1] = 0;
						dr[2] = rowid;
						dr[3] = 3;
						dr[4] = 0;

					}
					Logging.Logging.Debug("checkdata addrow ", "OnDoc", dr[0].ToString());

					dt.Rows.Add(dr);

				}
				rowid = rowid + 1;

			}


			SqlConnection MyConnection = new SqlConnection();
			SqlDataAdapter bMADataAdapter = new SqlDataAdapter("Select * from TMPSB_" + mitarbeiternr, MyConnection);
			SqlCommandBuilder catCB= new SqlCommandBuilder(bMADataAdapter);
			MyConnection.ConnectionString = connectionstring;
			MyConnection.Open();

			// Update inserts every row of dt because they are all in the Added state; the builder
			// matches dt's column names to the table's.
			bMADataAdapter.Update(dt);
			MyConnection.Close();

		}


		public DataTable Check_sb_Data(int mitarbeiternr,Model.serienbrief sb)
		{

            clear_parameter();
            add_parameter("@manr", mitarbeiternr.ToString());
            add_parameter("@vertrag", "0");
            add_parameter("@doktypnr", sb.dokumenttypnr.ToString());

            Get_Tabledata("dbo.sp_edex_sb_check_partner", true);

			return dsdaten.Tables[0];

		}

		/// <summary>
		/// Recreates table EDKB09_&lt;number&gt;. Errors from the drop, such as a missing table,
		/// are ignored. The create adds NRPAR00 varchar(11) plus one varchar(255) column per dt
		/// column, with names bracketed and ] doubled. The primary key is IntEintragnr, so dt must
		/// contain that column: columns Name and IntEintragnr for letter 17 give key PK_EDKB09_17.
		/// </summary>
		public void Create_sb_SQL_Server_Table(ref DataTable dt, Model.serienbrief sb)
		{
			string sqldel;
			string sql;
			sqldel = "Drop Table DBO.EDKB09_" + sb.serienbriefnr;
			sql = "Create Table DBO.EDKB09_" + sb.serienbriefnr + "( NRPAR00 varchar(11),";



			for (int c = 0; c <= dt.Columns.Count - 1; c++)
			{

				sql = sql + "[" + dt.Columns[c].ColumnName.Replace("]", "]]") + "] varchar(255),";

			}

			// Drops the trailing comma left after the last column.
			sql = sql.Substring(0, sql.Length - 1);
			sql = sql + " ,CONSTRAINT [PK_EDKB09_" + sb.serienbriefnr + "] PRIMARY KEY CLUSTERED  ([IntEintragnr] ASC)) ON[DEFAULT]";

			SqlConnection sqlcon = new SqlConnection();
			sqlcon.ConnectionString = connectionstring;
			sqlcon.Open();
			SqlCommand cmd = new SqlCommand(sqldel, sqlcon);
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{

			}



			SqlCommand cmd2 = new SqlCommand(sql, sqlcon);
			cmd2.ExecuteNonQuery();
			sqlcon.Close();

		}

		/// <summary>
		/// Copies dt into EDKB09_&lt;number&gt;. The schema is fetched with inteintragnr=-1, dt's
		/// first column is renamed NRPAR00 in a copy, and each value is added as text before
		/// Update_Data inserts the rows. Every column name of dt must exist in the table.
		/// </summary>
		public void Save_sb_Data_To_Temptable(ref DataTable dt, Model.serienbrief sb)
		{


			Get_Tabledata_for_Update("Select * from EDKB09_" + sb.serienbriefnr + " where inteintragnr=-1", false, true);
			DataTable dv;

			dv = dt.Copy();


			// Renaming happens in the copy, so the caller's dt keeps its column names.
			dv.Columns[0].ColumnName = "NRPAR00";


			dv.AcceptChanges();
			foreach (DataRow rows in dv.Rows)
			{

					DataRow dr = daten.Tables[0].NewRow();
					foreach (DataColumn col in dv.Columns)
					{
						dr[col.ColumnName] = rows[col.ColumnName].ToString();
					}
					daten.Tables[0].Rows.Add(dr);
			
			}



			Update_Data();




			Get_Tabledata_for_Update("Select * from EDKB09_" + sb.serienbriefnr + " where inteintragnr=-1", false, true);

			foreach (DataRow rows in dv.Rows)
			{

					DataRow dr = daten.Tables[0].NewRow();
					foreach (DataColumn col in dv.Columns)
					{
						dr[col.ColumnName] = rows[col.ColumnName];
					}

			}

			Update_Data();



		}

		public DataTable Fill_And_Get_Data(Model.serienbrief sb)
		{
			SqlCommand command = new SqlCommand();
			int i;
			SqlConnection MyConnection = new SqlConnection(connectionstring);
			DataTable table = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter(command);
			command.CommandText = "dbo.sp_edex_sb_fill_sbdata";
			command.CommandType = CommandType.StoredProcedure;
			command.Connection = MyConnection;
			string dokumentid;
			dokumentid = "";

			try
			{
				command.Parameters.Add(new SqlParameter("@serienbriefnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, sb.serienbriefnr));

				//Input_Parameter aus der Tabelle . Parameters in .Net erstellen(Größe, Typ)

				command.Parameters.Add(new SqlParameter("@ROWCOUNT", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, sb.dsempfaenger.Tables[0].Rows.Count));


				command.Parameters.Add(new SqlParameter("@dokumentid", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@bedr", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, 0));
				command.Parameters.Add(new SqlParameter("@preview", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, 1));
				adapter.Fill(table);
				// Output parameters are read after Fill, once the procedure has completed.
				dokumentid = command.Parameters["@dokumentid"].Value.ToString();
				for (i = 0; i <= table.Rows.Count - 1; i++)
				{
					table.Rows[i]["Dokumentid"] = generate_key(dokumentid);
					dokumentid = (Convert.ToInt32(dokumentid) + 1).ToString();
					if (command.Parameters["@bedr"].Value.ToString() == "1")
					{
						table.Rows[i]["dokumentidbdr"] = generate_key(dokumentid);
						dokumentid = (Convert.ToInt32(dokumentid) + 1).ToString();
					}
				}

				return table;

			}
			catch (Exception e)
			{
				throw new Exception("sp_check_dokumentreaktivierung::" + command.CommandText + "::Error occured." + e.Message, e);

			}
			finally
			{

				command.Dispose();
				adapter.Dispose();

			}

		}

		public bool dokument_abschliessen(string dokumentid)
		{
			try
			{
				string bearb;

				this.clear_parameter();
				add_parameter("@dokumentid", dokumentid);

				this.Get_Tabledata("SP_Dokumentstatus_statushandling_Select", true);
				foreach (DataRow dr in dsdaten.Tables[0].Rows)
				{
					// Convert.ToInt32 on a null status throws, which makes the method return
					// false.
					if (Convert.ToInt32(dr["status_bezeichnungnr"]) == -2)
					{
						this.clear_parameter();
						this.add_parameter("@fnkt", "3");
						this.add_parameter("@dokumentid", dokumentid);
						bearb = dr["dokument_statusnr"].ToString();
						this.add_parameter("@value1", bearb);
						// The queue is rebuilt for the second call because the previous set stays
						// queued.
						this.Get_Tabledata("sp_edoka_onbase", true);

						this.clear_parameter();
						this.add_parameter("@fnkt", "4");
						this.add_parameter("@dokumentid", dokumentid);
						this.add_parameter("@value1", bearb);
						this.Get_Tabledata("sp_edoka_onbase", true);
						break;
					}

				}


				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Inserts a new edk_data row holding the file bytes: tgnummer in column 1, the current
		/// time in columns 2 and 4, "0" in column 3 and the bytes in column 5. The rowid=-1 select
		/// provides the schema; if such a row exists, nothing is inserted and true is still
		/// returned.
		/// </summary>
		public bool save_edkdata(string filename, string tgnummer)
		{
			try
			{

				SqlConnection MyConnection = new SqlConnection();
				string sql;
				sql = "select * from edk_data where rowid=-1 ";


				SqlDataAdapter da = new SqlDataAdapter(sql, MyConnection);

				SqlCommandBuilder cb = new SqlCommandBuilder(da);

				DataSet ds = new DataSet();

				// Open a FileStream and read it into a byteArray
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] fileByteArray = new byte[fileStream.Length];

				try
				{
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

					fileStream.Close();

					// Open connection to the database.
					MyConnection.ConnectionString =connectionstring;
					MyConnection.Open();

					da.Fill(ds, "edk_data");

					// Add a new row and set its value
					if (ds.Tables[0].Rows.Count == 0)
					{
						DataRow newrow = ds.Tables[0].NewRow();
						newrow[1] = tgnummer;
						newrow[2] = DateTime.Now;
						newrow[3] = "0";
						newrow[4] = DateTime.Now;
						newrow[5] = fileByteArray;
						ds.Tables[0].Rows.Add(newrow);
						da.Update(ds, "edk_data");
					}

				}

				catch (Exception)
				{
					return false;
				}
				finally
				{
					fileStream = null;
					ds = null;
					da = null;
					MyConnection.Close();
					MyConnection = null;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Works the same way for edk_log: "0" in column 1, the employee number in column 2, the
		/// current time in column 5, the bytes in column 6 and the file path in column 7. Columns 3
		/// and 4 keep their defaults, and any error returns false.
		/// </summary>
		public bool save_edk(string filename, int mitarbeiternr)
		{
			try
			{

				SqlConnection MyConnection = new SqlConnection();
				string sql;
				sql = "select * from edk_log where rowid=-1 ";


				SqlDataAdapter da = new SqlDataAdapter(sql, MyConnection);

				SqlCommandBuilder cb = new SqlCommandBuilder(da);

				DataSet ds = new DataSet();

				// Open a FileStream and read it into a byteArray
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] fileByteArray = new byte[fileStream.Length];

				try
				{
					fileStream.Read(fileByteArray, 0, System.Convert.ToInt32(fileStream.Length));

					fileStream.Close();

					// Open connection to the database.
					MyConnection.ConnectionString = this.connectionstring;
					MyConnection.Open();

					da.Fill(ds, "edk_log");

					// Add a new row and set its value
					if (ds.Tables[0].Rows.Count == 0)
					{
						DataRow newrow = ds.Tables[0].NewRow();
						newrow[1] = "0";
						newrow[2] = mitarbeiternr ;
						newrow[5] = DateTime.Now;
						newrow[6] = fileByteArray;
						newrow[7] = filename;
						ds.Tables[0].Rows.Add(newrow);
						da.Update(ds, "edk_log");
					}

				}

				catch (Exception)
				{
					return false;
				}
				finally
				{
					fileStream = null;
					ds = null;
					da = null;
					MyConnection.Close();
					MyConnection = null;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Copies a document under a new key for employee manr. The base row gets COLD indexes and
		/// a status as for new documents; then the COLD index values, information values and stored
		/// content are copied, and the approval flags are recomputed for the new creator. Returns
		/// the new id, or "" on any error.
		/// </summary>
		public string copydoc(string dokumentid, int manr)
		{

			try
			{

				string newdok;
				newdok = this.get_dbkey("Dokument");

				

				this.clear_parameter();
				// These pairs sit in the shared queue; the text-mode Get_Tabledata calls below do
				// not attach queued parameters.
				this.add_parameter("UrsprungID",dokumentid);
				this.add_parameter("NewDokID",newdok);


				// Kopieren Basis

				clsDokument doc = new clsDokument();
				clsConnectionProvider cp = new clsConnectionProvider();
				cp.sConnectionString=connectionstring;
				doc.cpMainConnectionProvider = cp;
				// The provider stays open across Insert and Update, while the index and status
				// calls in between open their own connections.
				cp.OpenConnection();
				doc.sDokumentid = dokumentid;
				// SelectOne loads the source row; changing sDokumentid afterwards makes Insert
				// write a copy under the new key.
				doc.SelectOne();
				doc.sDokumentid = newdok;
				doc.daErstelltam = DateTime.Now;
				doc.daMutiertam = DateTime.Now;
				doc.iErsteller = manr;
				doc.iMutierer = manr;
				
				doc.Insert();

				
				// Cold-Index-Sicherung

				this.COLD_Index_Sichern(1, newdok);

				// Retourenindex sichern

				if (doc.bZu_retournieren == true)
				{
					this.COLD_Index_Sichern(2, newdok);
				}


				// Status setzen

				this.Status_Erstellen(newdok, false);
				doc.iStatusnr = Convert.ToInt32(this.get_current_Status(newdok));

				

				doc.Update();
				cp.CloseConnection(true);

				// Cold Index
				this.Get_Tabledata("Select * from dokumentcoldindexwert where dokumentid='" + Sql_Quote(dokumentid) + "'", false, true);
                // Source rows are now in dsdaten; the new id has no rows yet, so this fill
                // supplies only the target schema in daten.
                this.Get_Tabledata_for_Update("Select * from dokumentcoldindexwert where dokumentid='" + Sql_Quote(newdok) + "'", false, true);
				// Marks anything already in daten as unchanged, so Update_Data writes only the
				// rows imported below.
				this.daten.AcceptChanges();
				foreach (DataRow rows in this.dsdaten.Tables[0].Rows)
				{
					// SetAdded needs an Unchanged row, which freshly filled rows are; ImportRow
					// keeps the Added state, so Update_Data inserts these rows under the new id.
					rows.SetAdded();
					rows["dokumentid"] = newdok;
					this.daten.Tables[0].ImportRow(rows);

				}

				this.Update_Data();

				// Info_Wert
				this.Get_Tabledata("Select * from dokumentinfo_wert where dokumentid='" + Sql_Quote(dokumentid) + "'", false, true);
				// Information values are copied the same way; AcceptChanges again leaves the
				// earlier COLD index rows unchanged, so only the new rows are inserted.
				this.Get_Tabledata_for_Update("Select * from dokumentinfo_wert where dokumentid='" + Sql_Quote(newdok) + "'", false, true);
				this.daten.AcceptChanges();
				foreach (DataRow rows in this.dsdaten.Tables[0].Rows)
				{
					rows.SetAdded();
					rows["dokumentid"] = newdok;
					this.daten.Tables[0].ImportRow(rows);

				}

				this.Update_Data();

				// Docs updaten

				this.Exec_SQL("insert doks (dokumentid, dokument, doktype) select '" + Sql_Quote(newdok) + "', dokument,doktype from doks where dokumentid='"+ Sql_Quote(dokumentid) + "'");

				//Freigabe setzen

				this.Get_Tabledata("Select * from dokumenttyp where dokumenttypnr=" + doc.iDokumenttypnr, false, true);

				int toapprove;
				int approved;
				int approval1;
				int approval2;
				int unter_links;
				int unter_rechts;
				int bearbeitung_zwingend;

				// Approvals are recomputed, not copied: with signature checking, a side counts as
				// approved when its signer is the new creator manr.
				toapprove = 0;
				approved = 0;
				approval1 = 0;
				approval2 = 0;


				if (Convert.ToBoolean(this.dsdaten.Tables[0].Rows[0]["Unterschrift_Pruefung"]))
				{
					toapprove = 1;

					if (doc.iUnterschriftlinks == doc.iErsteller)
					{
						approval1 = 1;

					}


					if (doc.iUnterschriftrechts == doc.iErsteller)
					{
						approval2 = 1;

					}

				}


				unter_links = Convert.ToInt32(this.dsdaten.Tables[0].Rows[0]["Unterschrift_links"]);
				unter_rechts = Convert.ToInt32(this.dsdaten.Tables[0].Rows[0]["Unterschrift_rechts"]);
				bearbeitung_zwingend = Convert.ToInt32(this.dsdaten.Tables[0].Rows[0]["bearbeitung_zwingend"]);


				// approved is set only for types that need the left signature alone (unter_links
				// 1, unter_rechts 0) when approval1 is 1. Example: manr 42 as left signer on such
				// a type gives toapprove 1, approval1 1 and approved 1.
				if (unter_links == 1 & unter_rechts == 0 & approval1 == 1)
				{
					approved = 1;

				}

				// Unlike document creation, this UPDATE does not write faksimile or signiert.
				this.Exec_SQL("Update dokument set bearbeitung_zwingend = " + bearbeitung_zwingend + ", toapprove=" + toapprove.ToString() + ", approved=" + approved.ToString() + ", approval1=" + approval1.ToString() + ", approval2=" + approval2.ToString() + " where dokumentid = '" + Sql_Quote(newdok) + "'");



				return newdok;
			}
			catch
			{
				return "";

			}


		}

		public bool dokument_reaktivieren(string dokumentid,string mitarbeiternr)
		{



			clear_parameter();
			add_parameter("@fnkt", "8");
			add_parameter("@dokumentid",dokumentid);
			add_parameter("@value1",mitarbeiternr);
			Get_Tabledata("sp_edoka_onbase", true);

			return true;

		}

    }
}
