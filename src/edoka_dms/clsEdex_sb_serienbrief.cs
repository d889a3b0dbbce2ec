/*
 * Maps one row of the edex_sb_serienbrief table onto a set of SqlTypes fields and moves it to and
 * from SQL Server through five stored procedures, one for each operation. Insert and Update send
 * every field as a parameter, Delete and SelectOne send only the key, and SelectAll sends none.
 * SelectOne is the only method that loads column values back into the fields. All five handle the
 * connection the same way: a locally created connection is opened and closed around the call, and
 * otherwise the command joins the provider's pending transaction if there is one. Each procedure
 * reports failure through an @iErrorCode output, which becomes an exception that is then wrapped
 * again with the method name. A caller sets iSerienbriefnr before SelectOne, Update or Delete, and
 * reads it after Insert, which fills it from an output parameter.
 */
namespace edoka_dms 
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;

	/// <summary>
	/// Data-access object for a single row: each private field backs a public property of the same
	/// stem and a stored-procedure parameter of the same stem, and the five overrides replace the
	/// base class's members of the same names.
	/// </summary>
	public class clsEdex_sb_serienbrief : clsDBInteractionBase
	{
        /// <summary>
        /// Every field is a SqlTypes struct, so it can hold SQL NULL; a field that is never
        /// assigned keeps its default value, which for these structs is Null, and is passed to
        /// Insert or Update as NULL.
        /// </summary>
        private SqlBoolean m_bAktiv;
        private SqlDateTime m_daMutiert_am;
        private SqlDateTime m_daDokumentdatum;
        private SqlDateTime m_daArchivdatum;
        private SqlDateTime m_daTermin;
        private SqlDateTime m_daErstellt_am;
        /// <summary>
        /// These integer fields are sent and read as plain Int columns, and nothing in this class
        /// limits their range.
        /// </summary>
        private SqlInt32 m_iBestaetigt;
        private SqlInt32 m_iGedruckt;
        private SqlInt32 m_iErstellt;
        private SqlInt32 m_iInBearbeitung;
        private SqlInt32 m_iFehlerhaft;
        private SqlInt32 m_iTreewidth;
        private SqlInt32 m_iWindowheight;
        private SqlInt32 m_iWindowwidth;
        private SqlInt32 m_iDokumenttypnr;
        private SqlInt32 m_iStatus;
        /// <summary>
        /// Key of the row: input to Update, Delete and SelectOne, output of Insert, and the only
        /// field whose property setter refuses Null.
        /// </summary>
        private SqlInt32 m_iSerienbriefnr;
        private SqlInt32 m_iAusgeloest;
        private SqlInt32 m_iTeam;
        private SqlInt32 m_iUnterschriftrechts;
        private SqlInt32 m_iUnterschriftlinks;
        private SqlInt32 m_iZustaendig;
        private SqlInt32 m_iPostzustellung;
        private SqlInt32 m_iVerantwortlich;
        private SqlInt32 m_iMutierer;
        private SqlInt32 m_iBldossier;
        /// <summary>
        /// Both strings go out as VarChar, sBezeichnung with size 255 and sBemerkung with size
        /// 1024.
        /// </summary>
        private SqlString m_sBemerkung;
        private SqlString m_sBezeichnung;

        /// <summary>
        /// Adds nothing to the base constructor; the connection, provider and flag fields that
        /// every method reads are inherited from clsDBInteractionBase.
        /// </summary>
        public clsEdex_sb_serienbrief() : base()
        {
        }

		/// <summary>
		/// Sends every field except the key as input and receives the new key and an error code as
		/// outputs; every failure leaves as an exception, so true is the only value it returns.
		/// </summary>
		public override bool Insert()
        {
            SqlCommand InsertCMD = new SqlCommand();
            InsertCMD.CommandText = "dbo.[pr_edex_sb_serienbrief_Insert]";
            InsertCMD.CommandType = CommandType.StoredProcedure;
            // The command is bound to the shared connection object here, but that connection is
            // opened further down only when it was created locally.
            InsertCMD.Connection = m_scoMainConnection;
            
            try
            {
                // With CommandType.StoredProcedure, SqlClient binds these parameters by name, so
                // each name must match the procedure's parameter; each input carries the field's
                // current value, and a Null field reaches the server as NULL.
                InsertCMD.Parameters.Add(new SqlParameter("@sbezeichnung", SqlDbType.VarChar, 255, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBezeichnung));
                InsertCMD.Parameters.Add(new SqlParameter("@iverantwortlich", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iVerantwortlich));
                InsertCMD.Parameters.Add(new SqlParameter("@ipostzustellung", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iPostzustellung));
                InsertCMD.Parameters.Add(new SqlParameter("@dadokumentdatum", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daDokumentdatum));
                InsertCMD.Parameters.Add(new SqlParameter("@izustaendig", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iZustaendig));
                InsertCMD.Parameters.Add(new SqlParameter("@iunterschriftlinks", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iUnterschriftlinks));
                InsertCMD.Parameters.Add(new SqlParameter("@iunterschriftrechts", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iUnterschriftrechts));
                InsertCMD.Parameters.Add(new SqlParameter("@iteam", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iTeam));
                InsertCMD.Parameters.Add(new SqlParameter("@daarchivdatum", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daArchivdatum));
                InsertCMD.Parameters.Add(new SqlParameter("@datermin", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daTermin));
                InsertCMD.Parameters.Add(new SqlParameter("@sbemerkung", SqlDbType.VarChar, 1024, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBemerkung));
                InsertCMD.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
                InsertCMD.Parameters.Add(new SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am));
                InsertCMD.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));
                InsertCMD.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
                InsertCMD.Parameters.Add(new SqlParameter("@istatus", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iStatus));
                InsertCMD.Parameters.Add(new SqlParameter("@idokumenttypnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iDokumenttypnr));
                InsertCMD.Parameters.Add(new SqlParameter("@iwindowwidth", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iWindowwidth));
                InsertCMD.Parameters.Add(new SqlParameter("@iwindowheight", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iWindowheight));
                InsertCMD.Parameters.Add(new SqlParameter("@itreewidth", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iTreewidth));
                InsertCMD.Parameters.Add(new SqlParameter("@ifehlerhaft", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iFehlerhaft));
                InsertCMD.Parameters.Add(new SqlParameter("@iinBearbeitung", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iInBearbeitung));
                InsertCMD.Parameters.Add(new SqlParameter("@ierstellt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iErstellt));
                InsertCMD.Parameters.Add(new SqlParameter("@igedruckt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iGedruckt));
                InsertCMD.Parameters.Add(new SqlParameter("@ibestaetigt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iBestaetigt));
                InsertCMD.Parameters.Add(new SqlParameter("@iausgeloest", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iAusgeloest));
                InsertCMD.Parameters.Add(new SqlParameter("@ibldossier", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iBldossier));
                // The key is an output here: the current field value is only its starting value,
                // and after execution the server's value replaces it in the Parameters collection,
                // where it is read below.
                InsertCMD.Parameters.Add(new SqlParameter("@iserienbriefnr", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iSerienbriefnr));
                // The error code is also an output; any nonzero value is treated as failure
                // further down.
                InsertCMD.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));
                // With a locally created connection, the method opens it here and closes it in
                // finally. Otherwise nothing opens it, so it must already be open, and the command
                // is enlisted in the provider's transaction when one is pending, because SqlClient
                // refuses to run a command without that transaction on a connection that has one.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else if (m_cpMainConnectionProvider.bIsTransactionPending) InsertCMD.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
                // The row count goes into the inherited field and is not checked; success is
                // decided only by the error code.
                m_iRowsAffected = InsertCMD.ExecuteNonQuery();
                // The output value is converted through its text form, for example a returned 42
                // becomes "42" and then 42, and it is stored as the new key straight into the
                // field, bypassing the iSerienbriefnr setter.
                m_iSerienbriefnr = System.Convert.ToInt32((InsertCMD.Parameters["@iserienbriefnr"].Value.ToString()));
                m_iErrorCode = System.Convert.ToInt32(InsertCMD.Parameters["@iErrorCode"].Value.ToString());
                // A nonzero code raises an exception that the catch below wraps once more, so the
                // caller sees the method name on the outer exception and the procedure's code in
                // InnerException.
                if (m_iErrorCode != 0)
                {
                    throw new System.Exception("Stored Procedure 'pr_edex_sb_serienbrief_Insert' reported the ErrorCode: " + m_iErrorCode);
                }
                return true;
            }
            catch (System.Exception px)
            {
                // Every exception raised in the try block, including those from adding parameters,
                // from Open or from the error-code check, is rethrown wrapped, with the original
                // kept as InnerException.
                throw new System.Exception("clsEdex_sb_serienbrief::Insert::Error occured.", px);
            }
            finally
            {
                // Runs on both success and failure: it closes only a connection this object opened
                // itself and always disposes the command, leaving a shared connection and its
                // transaction as they were.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                InsertCMD.Dispose();
            }
        }

        /// <summary>
        /// Writes every field, including fields that were never loaded or set, to the row whose key
        /// is m_iSerienbriefnr; unlike in Insert, the key is an input, and only the error code
        /// comes back.
        /// </summary>
        public override bool Update()
        {
            SqlCommand UpdateCMD = new SqlCommand();
            UpdateCMD.CommandText = "dbo.[pr_edex_sb_serienbrief_Update]";
            UpdateCMD.CommandType = CommandType.StoredProcedure;
            UpdateCMD.Connection = m_scoMainConnection;
            
            try
            {
                // The key selects the row to change; its value is whatever was last set through
                // iSerienbriefnr or left there by Insert or SelectOne.
                UpdateCMD.Parameters.Add(new SqlParameter("@iserienbriefnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iSerienbriefnr));
                // The remaining inputs match Insert's one for one, so a column added to the table
                // needs a parameter in both methods and a read in SelectOne.
                UpdateCMD.Parameters.Add(new SqlParameter("@sbezeichnung", SqlDbType.VarChar, 255, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBezeichnung));
                UpdateCMD.Parameters.Add(new SqlParameter("@iverantwortlich", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iVerantwortlich));
                UpdateCMD.Parameters.Add(new SqlParameter("@ipostzustellung", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iPostzustellung));
                UpdateCMD.Parameters.Add(new SqlParameter("@dadokumentdatum", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daDokumentdatum));
                UpdateCMD.Parameters.Add(new SqlParameter("@izustaendig", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iZustaendig));
                UpdateCMD.Parameters.Add(new SqlParameter("@iunterschriftlinks", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iUnterschriftlinks));
                UpdateCMD.Parameters.Add(new SqlParameter("@iunterschriftrechts", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iUnterschriftrechts));
                UpdateCMD.Parameters.Add(new SqlParameter("@iteam", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iTeam));
                UpdateCMD.Parameters.Add(new SqlParameter("@daarchivdatum", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daArchivdatum));
                UpdateCMD.Parameters.Add(new SqlParameter("@datermin", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daTermin));
                UpdateCMD.Parameters.Add(new SqlParameter("@sbemerkung", SqlDbType.VarChar, 1024, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBemerkung));
                UpdateCMD.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
                UpdateCMD.Parameters.Add(new SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am));
                UpdateCMD.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));
                UpdateCMD.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
                UpdateCMD.Parameters.Add(new SqlParameter("@istatus", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iStatus));
                UpdateCMD.Parameters.Add(new SqlParameter("@idokumenttypnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iDokumenttypnr));
                UpdateCMD.Parameters.Add(new SqlParameter("@iwindowwidth", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iWindowwidth));
                UpdateCMD.Parameters.Add(new SqlParameter("@iwindowheight", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iWindowheight));
                UpdateCMD.Parameters.Add(new SqlParameter("@itreewidth", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iTreewidth));
                UpdateCMD.Parameters.Add(new SqlParameter("@ifehlerhaft", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iFehlerhaft));
                UpdateCMD.Parameters.Add(new SqlParameter("@iinBearbeitung", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iInBearbeitung));
                UpdateCMD.Parameters.Add(new SqlParameter("@ierstellt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iErstellt));
                UpdateCMD.Parameters.Add(new SqlParameter("@igedruckt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iGedruckt));
                UpdateCMD.Parameters.Add(new SqlParameter("@ibestaetigt", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iBestaetigt));
                UpdateCMD.Parameters.Add(new SqlParameter("@iausgeloest", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iAusgeloest));
                UpdateCMD.Parameters.Add(new SqlParameter("@ibldossier", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iBldossier));
                UpdateCMD.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));
                // Same connection and transaction handling as Insert: it opens a local connection,
                // or otherwise enlists the command in a pending transaction.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else if (m_cpMainConnectionProvider.bIsTransactionPending) UpdateCMD.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
                m_iRowsAffected = UpdateCMD.ExecuteNonQuery();
                // The error code is parsed through its text form, as in Insert.
                m_iErrorCode = System.Convert.ToInt32(UpdateCMD.Parameters["@iErrorCode"].Value.ToString());
                if (m_iErrorCode != 0)
                {
                    throw new System.Exception("Stored Procedure 'pr_edex_sb_serienbrief_Update' reported the ErrorCode: " + m_iErrorCode);
                }
                return true;
            }
            catch (System.Exception px)
            {
                // Wraps every failure with this method's name, in the same way as Insert.
                throw new System.Exception("clsEdex_sb_serienbrief::Update::Error occured.", px);
            }
            finally
            {
                // Closes only a locally created connection, then disposes the command.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                UpdateCMD.Dispose();
            }
        }

        /// <summary>
        /// Removes the row keyed by m_iSerienbriefnr; the fields are not cleared, so the object
        /// still holds the deleted row's values afterwards and could pass them to Insert.
        /// </summary>
        public override bool Delete()
        {
            SqlCommand DeleteCMD = new SqlCommand();
            DeleteCMD.CommandText = "dbo.[pr_edex_sb_serienbrief_Delete]";
            DeleteCMD.CommandType = CommandType.StoredProcedure;
            DeleteCMD.Connection = m_scoMainConnection;
            
            try
            {
                // The key is the only input; no other field affects which row is removed.
                DeleteCMD.Parameters.Add(new SqlParameter("@iserienbriefnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iSerienbriefnr));
                DeleteCMD.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));
                // Opens a local connection, or enlists the command in the provider's pending
                // transaction, as the other methods do.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else if (m_cpMainConnectionProvider.bIsTransactionPending) DeleteCMD.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
                m_iRowsAffected = DeleteCMD.ExecuteNonQuery();
                // A direct cast is used here, unlike Insert and Update: the output comes back as
                // SqlInt32, the type of the value the parameter was given.
                m_iErrorCode = (SqlInt32)(DeleteCMD.Parameters["@iErrorCode"].Value);
                // A nonzero code from the delete procedure is raised here and wrapped again by the
                // catch below.
                if (m_iErrorCode != 0)
                {
                    throw new System.Exception("Stored Procedure 'pr_edex_sb_serienbrief_Delete' reported the ErrorCode: " + m_iErrorCode);
                }
                return true;
            }
            catch (System.Exception px)
            {
                throw new System.Exception("clsEdex_sb_serienbrief::Delete::Error occured.", px);
            }
            finally
            {
                // Closes only a connection this object opened, and disposes the command on every
                // path.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                DeleteCMD.Dispose();
            }
        }

        /// <summary>
        /// Reads the row for m_iSerienbriefnr, copies its first row into the fields and also
        /// returns the filled table to the caller.
        /// </summary>
        public override DataTable SelectOne()
        {
            SqlCommand SelectOneCMD = new SqlCommand();
            SelectOneCMD.CommandText = "dbo.[pr_edex_sb_serienbrief_SelectOne]";
            SelectOneCMD.CommandType = CommandType.StoredProcedure;
            // The table carries the database table's name; SelectAll creates its result with the
            // same name.
            DataTable dtbData = new DataTable("edex_sb_serienbrief");
            // The adapter wraps the command before the command's connection is assigned; it runs
            // the command only when Fill is called.
            SqlDataAdapter daAdapter = new SqlDataAdapter(SelectOneCMD);
            SelectOneCMD.Connection = m_scoMainConnection;
            
            try
            {
                SelectOneCMD.Parameters.Add(new SqlParameter("@iserienbriefnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iSerienbriefnr));
                SelectOneCMD.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));
                // Opens a local connection before Fill, or enlists the command in the provider's
                // pending transaction, as the other methods do.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else if (m_cpMainConnectionProvider.bIsTransactionPending) SelectOneCMD.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
                // Fill runs the procedure and loads every returned row; the output error code is
                // read only after this, once the result set has been consumed.
                daAdapter.Fill(dtbData);
                m_iErrorCode = System.Convert.ToInt32(SelectOneCMD.Parameters["@iErrorCode"].Value.ToString());
                if (m_iErrorCode != 0)
                {
                    throw new System.Exception("Stored Procedure 'pr_edex_sb_serienbrief_SelectOne' reported the ErrorCode: " + m_iErrorCode);
                }
                // With zero rows the fields keep their earlier values and the empty table is
                // returned without error; with several rows only the first row is copied.
                if (dtbData.Rows.Count > 0)
                {
                    // The key column is cast without a DBNull check, so the procedure has to
                    // return it non-null; each other column maps DBNull to the field type's Null,
                    // so for example a NULL termin leaves daTermin.IsNull true.
                    m_iSerienbriefnr = (int)dtbData.Rows[0]["serienbriefnr"];
                    m_sBezeichnung = (dtbData.Rows[0]["bezeichnung"] != System.DBNull.Value) ? (string)dtbData.Rows[0]["bezeichnung"] : SqlString.Null;
                    m_iVerantwortlich = (dtbData.Rows[0]["verantwortlich"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["verantwortlich"] : SqlInt32.Null;
                    m_iPostzustellung = (dtbData.Rows[0]["postzustellung"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["postzustellung"] : SqlInt32.Null;
                    // DateTime columns arrive as System.DateTime and are wrapped into SqlDateTime
                    // by the field's implicit conversion.
                    m_daDokumentdatum = (dtbData.Rows[0]["dokumentdatum"] != System.DBNull.Value) ? (System.DateTime)dtbData.Rows[0]["dokumentdatum"] : SqlDateTime.Null;
                    m_iZustaendig = (dtbData.Rows[0]["zustaendig"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["zustaendig"] : SqlInt32.Null;
                    m_iUnterschriftlinks = (dtbData.Rows[0]["unterschriftlinks"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["unterschriftlinks"] : SqlInt32.Null;
                    m_iUnterschriftrechts = (dtbData.Rows[0]["unterschriftrechts"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["unterschriftrechts"] : SqlInt32.Null;
                    m_iTeam = (dtbData.Rows[0]["team"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["team"] : SqlInt32.Null;
                    m_daArchivdatum = (dtbData.Rows[0]["archivdatum"] != System.DBNull.Value) ? (System.DateTime)dtbData.Rows[0]["archivdatum"] : SqlDateTime.Null;
                    m_daTermin = (dtbData.Rows[0]["termin"] != System.DBNull.Value) ? (System.DateTime)dtbData.Rows[0]["termin"] : SqlDateTime.Null;
                    m_sBemerkung = (dtbData.Rows[0]["bemerkung"] != System.DBNull.Value) ? (string)dtbData.Rows[0]["bemerkung"] : SqlString.Null;
                    m_daErstellt_am = (dtbData.Rows[0]["erstellt_am"] != System.DBNull.Value) ? (System.DateTime)dtbData.Rows[0]["erstellt_am"] : SqlDateTime.Null;
                    m_daMutiert_am = (dtbData.Rows[0]["mutiert_am"] != System.DBNull.Value) ? (System.DateTime)dtbData.Rows[0]["mutiert_am"] : SqlDateTime.Null;
                    m_iMutierer = (dtbData.Rows[0]["mutierer"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["mutierer"] : SqlInt32.Null;
                    // The bit column arrives as bool and is wrapped into SqlBoolean, so the field
                    // can end up true, false or Null.
                    m_bAktiv = (dtbData.Rows[0]["aktiv"] != System.DBNull.Value) ? (bool)dtbData.Rows[0]["aktiv"] : SqlBoolean.Null;
                    m_iStatus = (dtbData.Rows[0]["status"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["status"] : SqlInt32.Null;
                    m_iDokumenttypnr = (dtbData.Rows[0]["dokumenttypnr"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["dokumenttypnr"] : SqlInt32.Null;
                    m_iWindowwidth = (dtbData.Rows[0]["windowwidth"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["windowwidth"] : SqlInt32.Null;
                    m_iWindowheight = (dtbData.Rows[0]["windowheight"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["windowheight"] : SqlInt32.Null;
                    m_iTreewidth = (dtbData.Rows[0]["treewidth"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["treewidth"] : SqlInt32.Null;
                    m_iFehlerhaft = (dtbData.Rows[0]["fehlerhaft"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["fehlerhaft"] : SqlInt32.Null;
                    m_iInBearbeitung = (dtbData.Rows[0]["inBearbeitung"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["inBearbeitung"] : SqlInt32.Null;
                    m_iErstellt = (dtbData.Rows[0]["erstellt"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["erstellt"] : SqlInt32.Null;
                    m_iGedruckt = (dtbData.Rows[0]["gedruckt"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["gedruckt"] : SqlInt32.Null;
                    m_iBestaetigt = (dtbData.Rows[0]["bestaetigt"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["bestaetigt"] : SqlInt32.Null;
                    m_iAusgeloest = (dtbData.Rows[0]["ausgeloest"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["ausgeloest"] : SqlInt32.Null;
                    m_iBldossier = (dtbData.Rows[0]["bldossier"] != System.DBNull.Value) ? (int)dtbData.Rows[0]["bldossier"] : SqlInt32.Null;
                }
                // The returned table is not disposed here; the caller owns it.
                return dtbData;
            }
            catch (System.Exception px)
            {
                throw new System.Exception("clsEdex_sb_serienbrief::SelectOne::Error occured.", px);
            }
            finally
            {
                // Closes a local connection and disposes both the command and the adapter, whether
                // or not the read succeeded.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                SelectOneCMD.Dispose();
                daAdapter.Dispose();
            }
        }

        /// <summary>
        /// Returns every row the procedure yields as a new DataTable; it needs no key and changes
        /// no field except the error code.
        /// </summary>
        public override DataTable SelectAll()
        {
            SqlCommand SelectAllCMD = new SqlCommand();
            SelectAllCMD.CommandText = "dbo.[pr_edex_sb_serienbrief_SelectAll]";
            SelectAllCMD.CommandType = CommandType.StoredProcedure;
            DataTable dtbData = new DataTable("edex_sb_serienbrief");
            SqlDataAdapter daAdapter = new SqlDataAdapter(SelectAllCMD);
            SelectAllCMD.Connection = m_scoMainConnection;
            
            try
            {
                // The error code is the only parameter, so the procedure receives no filter from
                // this object.
                SelectAllCMD.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else if (m_cpMainConnectionProvider.bIsTransactionPending) SelectAllCMD.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
                // Fill loads all rows before the output error code is read on the next line.
                daAdapter.Fill(dtbData);
                m_iErrorCode = (SqlInt32)(SelectAllCMD.Parameters["@iErrorCode"].Value);
                if (m_iErrorCode != 0)
                {
                    throw new System.Exception("Stored Procedure 'pr_edex_sb_serienbrief_SelectAll' reported the ErrorCode: " + m_iErrorCode);
                }
                // As in SelectOne, the caller owns the returned table.
                return dtbData;
            }
            catch (System.Exception px)
            {
                throw new System.Exception("clsEdex_sb_serienbrief::SelectAll::Error occured.", px);
            }
            finally
            {
                // Closes a local connection and disposes the command and the adapter on every
                // path.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                SelectAllCMD.Dispose();
                daAdapter.Dispose();
            }
        }

        /// <summary>
        /// The only property that checks its input: the setter throws ArgumentOutOfRangeException
        /// for Null, so the key that Update, Delete and SelectOne send cannot be cleared through
        /// this property.
        /// </summary>
        public SqlInt32 iSerienbriefnr
        {
			get { return m_iSerienbriefnr;}
			set 
			{ 
				if (value.IsNull)
                    throw new ArgumentOutOfRangeException("iSerienbriefnr","iSerienbriefnr can't be NULL");
				m_iSerienbriefnr = value; 
			}
        }

        /// <summary>
        /// Plain pass-through accessor, like all those below it; any value, Null included, is
        /// stored unchanged and reaches the database only when Insert or Update runs.
        /// </summary>
        public SqlString sBezeichnung
        {
            get { return m_sBezeichnung;}
            set { m_sBezeichnung = value; }
        }

        public SqlInt32 iVerantwortlich
        {
            get { return m_iVerantwortlich;}
            set { m_iVerantwortlich = value; }
        }

        public SqlInt32 iPostzustellung
        {
            get { return m_iPostzustellung;}
            set { m_iPostzustellung = value; }
        }

        /// <summary>
        /// SqlDateTime covers a narrower range than System.DateTime, so converting a value outside
        /// that range, such as DateTime.MinValue, throws when it is assigned, before any database
        /// call.
        /// </summary>
        public SqlDateTime daDokumentdatum
        {
            get { return m_daDokumentdatum;}
            set { m_daDokumentdatum = value; }
        }

        public SqlInt32 iZustaendig
        {
            get { return m_iZustaendig;}
            set { m_iZustaendig = value; }
        }

        public SqlInt32 iUnterschriftlinks
        {
            get { return m_iUnterschriftlinks;}
            set { m_iUnterschriftlinks = value; }
        }

        public SqlInt32 iUnterschriftrechts
        {
            get { return m_iUnterschriftrechts;}
            set { m_iUnterschriftrechts = value; }
        }

        public SqlInt32 iTeam
        {
            get { return m_iTeam;}
            set { m_iTeam = value; }
        }

        public SqlDateTime daArchivdatum
        {
            get { return m_daArchivdatum;}
            set { m_daArchivdatum = value; }
        }

        public SqlDateTime daTermin
        {
            get { return m_daTermin;}
            set { m_daTermin = value; }
        }

        /// <summary>
        /// Sent with a parameter size of 1024, against 255 for sBezeichnung.
        /// </summary>
        public SqlString sBemerkung
        {
            get { return m_sBemerkung;}
            set { m_sBemerkung = value; }
        }

        /// <summary>
        /// Insert and Update send this timestamp just as it is set here; neither method fills it
        /// in.
        /// </summary>
        public SqlDateTime daErstellt_am
        {
            get { return m_daErstellt_am;}
            set { m_daErstellt_am = value; }
        }

        public SqlDateTime daMutiert_am
        {
            get { return m_daMutiert_am;}
            set { m_daMutiert_am = value; }
        }

        public SqlInt32 iMutierer
        {
            get { return m_iMutierer;}
            set { m_iMutierer = value; }
        }

        /// <summary>
        /// SqlBoolean has three states, true, false and Null, and each one is passed as it is to
        /// the Bit parameter.
        /// </summary>
        public SqlBoolean bAktiv
        {
            get { return m_bAktiv;}
            set { m_bAktiv = value; }
        }

        public SqlInt32 iStatus
        {
            get { return m_iStatus;}
            set { m_iStatus = value; }
        }

        public SqlInt32 iDokumenttypnr
        {
            get { return m_iDokumenttypnr;}
            set { m_iDokumenttypnr = value; }
        }

        /// <summary>
        /// This value and the two that follow are plain integers, with no range check here.
        /// </summary>
        public SqlInt32 iWindowwidth
        {
            get { return m_iWindowwidth;}
            set { m_iWindowwidth = value; }
        }

        public SqlInt32 iWindowheight
        {
            get { return m_iWindowheight;}
            set { m_iWindowheight = value; }
        }

        public SqlInt32 iTreewidth
        {
            get { return m_iTreewidth;}
            set { m_iTreewidth = value; }
        }

        /// <summary>
        /// The integer properties from here to the end are written by Insert and Update and read
        /// back only by SelectOne.
        /// </summary>
        public SqlInt32 iFehlerhaft
        {
            get { return m_iFehlerhaft;}
            set { m_iFehlerhaft = value; }
        }

        public SqlInt32 iInBearbeitung
        {
            get { return m_iInBearbeitung;}
            set { m_iInBearbeitung = value; }
        }

        public SqlInt32 iErstellt
        {
            get { return m_iErstellt;}
            set { m_iErstellt = value; }
        }

        public SqlInt32 iGedruckt
        {
            get { return m_iGedruckt;}
            set { m_iGedruckt = value; }
        }

        public SqlInt32 iBestaetigt
        {
            get { return m_iBestaetigt;}
            set { m_iBestaetigt = value; }
        }

        public SqlInt32 iAusgeloest
        {
            get { return m_iAusgeloest;}
            set { m_iAusgeloest = value; }
        }

        /// <summary>
        /// Like every other field except the key, it is loaded only by SelectOne, from the
        /// bldossier column.
        /// </summary>
        public SqlInt32 iBldossier
        {
            get { return m_iBldossier;}
            set { m_iBldossier = value; }
        }
	}
}
