/*
 * Maps one row of the dokumentstatus table onto typed fields and moves it to and from the database
 * through stored procedures. Insert and Update send every field as a parameter. Delete and
 * SelectOne send only the status number key. SelectOne copies the first returned row back into the
 * fields, so a caller sets the key, calls SelectOne, changes properties and then calls Update.
 * Every call shares the same connection handling: it opens and closes a locally created connection
 * itself, or joins the provider's pending transaction. Each call also checks the procedure's
 * @iErrorCode output and turns any nonzero value into an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace edoka_dms
{
	/// <summary>
	/// Data access class for the table dokumentstatus
	/// </summary>
    public class clsDokumentstatus : clsDBInteractionBase
    {
        #region Private member variables

        /// <summary>
        /// Each field holds one column of the current row as a SqlTypes value. A field that has
        /// never been set or loaded is SQL NULL and is sent to the procedures as NULL.
        /// </summary>
        private System.Data.SqlTypes.SqlBoolean m_bFolgestatus_durch_anderen_verantwortlichen;
        /// <summary>
        /// This flag is non-nullable in the parameters below and is cast directly in SelectOne, so
        /// it must be set before Insert or Update.
        /// </summary>
        private System.Data.SqlTypes.SqlBoolean m_bDokumentbearbeitung_moeglich;
        private System.Data.SqlTypes.SqlBoolean m_bDokument_ausgangsarchivieren;
        private System.Data.SqlTypes.SqlBoolean m_bDokument_bearbeitung_abgeschlossen;
        private System.Data.SqlTypes.SqlBoolean m_bAktiv;
        /// <summary>
        /// These are SqlDateTime rather than DateTime, so that a missing value from the database
        /// can be kept as Null instead of being forced to a date.
        /// </summary>
        private System.Data.SqlTypes.SqlDateTime m_daErstellt_am;
        private System.Data.SqlTypes.SqlDateTime m_daMutiert_am;
        /// <summary>
        /// This key is the only input that Delete and SelectOne send; Update and Delete act on the
        /// row it identifies.
        /// </summary>
        private System.Data.SqlTypes.SqlInt32 m_iDokumentstatusnr;
        private System.Data.SqlTypes.SqlInt32 m_iDokumenttypnr;
        private System.Data.SqlTypes.SqlInt32 m_iStatustypnr;
        private System.Data.SqlTypes.SqlInt32 m_iStatus_bezeichnungnr;
        /// <summary>
        /// This is one of the five columns whose setter rejects Null and whose parameter is marked
        /// non-nullable; the others are the status number, the two required flags and
        /// erledigung_ab.
        /// </summary>
        private System.Data.SqlTypes.SqlInt32 m_iReihenfolge;
        private System.Data.SqlTypes.SqlInt32 m_iErledigung_ab;
        private System.Data.SqlTypes.SqlInt32 m_iMandantnr;
        private System.Data.SqlTypes.SqlInt32 m_iMutierer;
        private System.Data.SqlTypes.SqlInt32 m_iStatustyp;

        #endregion

        #region Constructors

        /// <summary>
        /// Every field keeps its default SqlTypes Null until a property is set or SelectOne loads a
        /// row.
        /// </summary>
        public clsDokumentstatus() : base()
        {
        }

        #endregion

        #region Insert, Update and Delete

        /// <summary>
        /// Insert a new record
        /// </summary>
        /// <returns>flag, true if the record could be written to the database</returns>        
        public override bool Insert()
        {
            // A new command is built for each call and disposed in finally, so no command state
            // carries over between calls.
            SqlCommand cmmCommand = new SqlCommand();
            cmmCommand.CommandText = "dbo.[pr_dokumentstatus_Insert]";
            cmmCommand.CommandType = System.Data.CommandType.StoredProcedure;
            cmmCommand.Connection = m_scoMainConnection;

            // The command is built before the try, so the finally block can always dispose it,
            // even when adding a parameter or opening the connection throws.
            try
            {
                // The arguments are the type, size, direction and nullable flag, then precision 10
                // and scale 0, no source column, the Proposed row version, and the field value. A
                // field holding Null is sent as database NULL.
                cmmCommand.Parameters.Add(new SqlParameter("@idokumentstatusnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumentstatusnr));
                // Nullable flags here are true or false in the same pattern as the property
                // setters: a column whose setter rejects Null is passed with false.
                cmmCommand.Parameters.Add(new SqlParameter("@idokumenttypnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumenttypnr));
                cmmCommand.Parameters.Add(new SqlParameter("@istatustypnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatustypnr));
                cmmCommand.Parameters.Add(new SqlParameter("@istatus_bezeichnungnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatus_bezeichnungnr));
                cmmCommand.Parameters.Add(new SqlParameter("@ireihenfolge", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iReihenfolge));
                cmmCommand.Parameters.Add(new SqlParameter("@bfolgestatus_durch_anderen_verantwortlichen", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bFolgestatus_durch_anderen_verantwortlichen));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokumentbearbeitung_moeglich", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokumentbearbeitung_moeglich));
                cmmCommand.Parameters.Add(new SqlParameter("@ierledigung_ab", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErledigung_ab));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokument_ausgangsarchivieren", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokument_ausgangsarchivieren));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_abgeschlossen", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokument_bearbeitung_abgeschlossen));
                cmmCommand.Parameters.Add(new SqlParameter("@imandantnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iMandantnr));
                cmmCommand.Parameters.Add(new SqlParameter("@baktiv", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bAktiv));
                cmmCommand.Parameters.Add(new SqlParameter("@daerstellt_am", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_daErstellt_am));
                cmmCommand.Parameters.Add(new SqlParameter("@damutiert_am", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_daMutiert_am));
                cmmCommand.Parameters.Add(new SqlParameter("@imutierer", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iMutierer));
                cmmCommand.Parameters.Add(new SqlParameter("@istatustyp", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatustyp));
                // The initial value of this output parameter is ignored by the server; it only
                // fixes the parameter's type so the cast after execution yields SqlInt32.
                cmmCommand.Parameters.Add(new SqlParameter("@iErrorCode", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErrorCode));

                // A locally owned connection is opened here and closed in finally. A shared
                // connection is assumed to be open already, and the command is enlisted only when
                // the provider reports a pending transaction, since a command on a connection with
                // an open transaction must carry that transaction.
                if(m_bMainConnectionIsCreatedLocal == true) 
                    m_scoMainConnection.Open();
                else if(m_cpMainConnectionProvider.bIsTransactionPending == true)
                    cmmCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;


                // The affected row count is stored for the caller; the method's result does not
                // depend on it.
                m_iRowsAffected = cmmCommand.ExecuteNonQuery();

                // The output value is only available after execution. It comes back as SqlInt32,
                // the type of the value the parameter was given.
                m_iErrorCode = (System.Data.SqlTypes.SqlInt32)cmmCommand.Parameters["@iErrorCode"].Value;

                // A procedure can fail without raising a SQL error, so its reported code is the
                // success test. For example, a code of 1 leads to an exception ending "reported
                // the ErrorCode: 1".
                if( m_iErrorCode != 0)
                    throw (new System.Exception("Stored Procedure 'pr_dokumentstatus_Insert' reported the ErrorCode: " + m_iErrorCode.ToString()));

                // Success is reported only as true; every failure leaves the method as an
                // exception, never as false.
                return true;
            }

            catch (System.Exception ex)
            {
                // This also catches the error-code exception above. With a code of 1 the caller
                // sees "clsDokumentstatus::Insert::Error occured." with the procedure message as
                // its InnerException.
                throw (new System.Exception("clsDokumentstatus::Insert::Error occured.", ex));
            }

            finally
            {
                // Only a connection this object opened is closed here; a shared connection stays
                // open for the next call or transaction step.
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Close();

                cmmCommand.Dispose();
            }
        }

        /// <summary>
        /// Update a record in the database
        /// </summary>
        /// <returns>flag, true if the record could be updated</returns>        
        public override bool Update()
        {
            // Update sends the same full parameter list as Insert. Every field, including ones
            // never loaded, overwrites its column, so calling SelectOne first keeps unchanged
            // columns intact.
            SqlCommand cmmCommand = new SqlCommand();
            cmmCommand.CommandText = "dbo.[pr_dokumentstatus_Update]";
            cmmCommand.CommandType = System.Data.CommandType.StoredProcedure;
            cmmCommand.Connection = m_scoMainConnection;

            try
            {
                // The key selects the row to change and must not be Null; the remaining parameters
                // carry the new column values.
                cmmCommand.Parameters.Add(new SqlParameter("@idokumentstatusnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumentstatusnr));
                cmmCommand.Parameters.Add(new SqlParameter("@idokumenttypnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumenttypnr));
                cmmCommand.Parameters.Add(new SqlParameter("@istatustypnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatustypnr));
                cmmCommand.Parameters.Add(new SqlParameter("@istatus_bezeichnungnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatus_bezeichnungnr));
                cmmCommand.Parameters.Add(new SqlParameter("@ireihenfolge", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iReihenfolge));
                cmmCommand.Parameters.Add(new SqlParameter("@bfolgestatus_durch_anderen_verantwortlichen", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bFolgestatus_durch_anderen_verantwortlichen));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokumentbearbeitung_moeglich", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokumentbearbeitung_moeglich));
                cmmCommand.Parameters.Add(new SqlParameter("@ierledigung_ab", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErledigung_ab));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokument_ausgangsarchivieren", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokument_ausgangsarchivieren));
                cmmCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_abgeschlossen", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bDokument_bearbeitung_abgeschlossen));
                cmmCommand.Parameters.Add(new SqlParameter("@imandantnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iMandantnr));
                cmmCommand.Parameters.Add(new SqlParameter("@baktiv", System.Data.SqlDbType.Bit, 1, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_bAktiv));
                cmmCommand.Parameters.Add(new SqlParameter("@daerstellt_am", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_daErstellt_am));
                cmmCommand.Parameters.Add(new SqlParameter("@damutiert_am", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, true, 0, 0, "", System.Data.DataRowVersion.Proposed, m_daMutiert_am));
                cmmCommand.Parameters.Add(new SqlParameter("@imutierer", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iMutierer));
                cmmCommand.Parameters.Add(new SqlParameter("@istatustyp", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iStatustyp));
                cmmCommand.Parameters.Add(new SqlParameter("@iErrorCode", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErrorCode));

                // Connection handling matches Insert: open locally owned connections, otherwise
                // enlist in the provider's pending transaction.
                if(m_bMainConnectionIsCreatedLocal == true) 
                    m_scoMainConnection.Open();
                else if(m_cpMainConnectionProvider.bIsTransactionPending == true)
                    cmmCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;


                // Whether the key matched a row is visible only in the row count stored here; the
                // return value is still true when the error code is 0.
                m_iRowsAffected = cmmCommand.ExecuteNonQuery();

                m_iErrorCode = (System.Data.SqlTypes.SqlInt32)cmmCommand.Parameters["@iErrorCode"].Value;

                // A nonzero code from the Update procedure is raised here and wrapped again by the
                // catch below.
                if( m_iErrorCode != 0)
                    throw (new System.Exception("Stored Procedure 'pr_dokumentstatus_Update' reported the ErrorCode: " + m_iErrorCode.ToString()));

                // Returning true means only that no exception occurred and the procedure's error
                // code was 0.
                return true;
            }

            catch (System.Exception ex)
            {
                // Callers must inspect the InnerException to tell a reported procedure code from a
                // connection or SQL failure.
                throw (new System.Exception("clsDokumentstatus::Update::Error occured.", ex));
            }

            finally
            {
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Close();

                cmmCommand.Dispose();
            }
        }

        /// <summary>
        /// Delete a record in the database
        /// </summary>
        /// <returns>flag, true if the record could be deleted</returns>        
        public override bool Delete()
        {
            // Delete depends only on the key field; the other fields keep their values after the
            // row is removed.
            SqlCommand cmmCommand = new SqlCommand();
            cmmCommand.CommandText = "dbo.[pr_dokumentstatus_Delete]";
            cmmCommand.CommandType = System.Data.CommandType.StoredProcedure;
            cmmCommand.Connection = m_scoMainConnection;

            try
            {
                // Only the key and the error code are passed to the Delete procedure.
                cmmCommand.Parameters.Add(new SqlParameter("@idokumentstatusnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumentstatusnr));
                cmmCommand.Parameters.Add(new SqlParameter("@iErrorCode", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErrorCode));

                if(m_bMainConnectionIsCreatedLocal == true) 
                    m_scoMainConnection.Open();
                else if(m_cpMainConnectionProvider.bIsTransactionPending == true)
                    cmmCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;


                // The stored row count tells the caller whether a row with this key actually
                // existed.
                m_iRowsAffected = cmmCommand.ExecuteNonQuery();

                m_iErrorCode = (System.Data.SqlTypes.SqlInt32)cmmCommand.Parameters["@iErrorCode"].Value;

                if( m_iErrorCode != 0)
                    throw (new System.Exception("Stored Procedure 'pr_dokumentstatus_Delete' reported the ErrorCode: " + m_iErrorCode.ToString()));

                // As in Insert and Update, true is the only value returned.
                return true;
            }

            catch (System.Exception ex)
            {
                // Every failure, including a nonzero error code, reaches the caller as this
                // wrapper with the original exception inside.
                throw (new System.Exception("clsDokumentstatus::Delete::Error occured.", ex));
            }

            finally
            {
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Close();

                cmmCommand.Dispose();
            }
        }

        #endregion

        #region Select

        /// <summary>
        /// Reads a records from the database
        /// </summary>        
        /// <returns>Datatable with values read from database</returns>
        public override DataTable SelectOne()
        {
            // SelectOne both returns the result table and, when it has rows, loads the first row
            // into the fields, replacing what the properties held.
            SqlCommand cmmCommand = new SqlCommand();
            cmmCommand.CommandText = "dbo.[pr_dokumentstatus_SelectOne]";
            cmmCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // Create the Datatable and an SqlDataAdapter for filling the datatable
            DataTable dtbData = new DataTable("dokumentstatus");
            // The adapter is bound to the command before the connection is assigned; that order
            // works because the connection is only used when Fill runs.
            SqlDataAdapter sdaAdapter = new SqlDataAdapter(cmmCommand);
            cmmCommand.Connection = m_scoMainConnection;
    
            try
            {
                // The key field must hold the wanted status number before the call.
                cmmCommand.Parameters.Add(new SqlParameter("@idokumentstatusnr", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iDokumentstatusnr));
                cmmCommand.Parameters.Add(new SqlParameter("@iErrorCode", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErrorCode));

                // Fill would open and close a closed connection by itself; opening it here keeps
                // the same behaviour for every method and allows the finally block to close it.
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Open();
                else if(m_cpMainConnectionProvider.bIsTransactionPending == true)
                    cmmCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;


                // Fill runs the procedure and reads all of its rows; the output parameter is read
                // after it returns.
                sdaAdapter.Fill(dtbData);

                // On an empty result the procedure still sets the error code.
                m_iErrorCode = (System.Data.SqlTypes.SqlInt32)cmmCommand.Parameters["@iErrorCode"].Value;

                if( m_iErrorCode != 0)
                    throw (new System.Exception("Stored Procedure 'pr_dokumentstatus_SelectOne' reported the ErrorCode: " + m_iErrorCode.ToString()));

                // With no rows the fields stay unchanged and an empty table is returned, so
                // callers must check the row count to know whether the key was found.
                if (dtbData.Rows.Count > 0)
                {
                    // Non-nullable columns are cast directly. A DBNull in one of them would raise
                    // an InvalidCastException, which the catch wraps as a SelectOne error.
                    m_iDokumentstatusnr = (Int32)dtbData.Rows[0]["dokumentstatusnr"];
                    // Nullable columns become SqlInt32.Null on DBNull. Otherwise the Int32
                    // converts implicitly to SqlInt32, which gives both branches of the
                    // conditional one type.
                    m_iDokumenttypnr = (dtbData.Rows[0]["dokumenttypnr"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["dokumenttypnr"] : System.Data.SqlTypes.SqlInt32.Null;
                    m_iStatustypnr = (dtbData.Rows[0]["statustypnr"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["statustypnr"] : System.Data.SqlTypes.SqlInt32.Null;
                    m_iStatus_bezeichnungnr = (dtbData.Rows[0]["status_bezeichnungnr"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["status_bezeichnungnr"] : System.Data.SqlTypes.SqlInt32.Null;
                    // Reihenfolge, erledigung_ab and the two required flags follow the key in
                    // being read without a DBNull check.
                    m_iReihenfolge = (Int32)dtbData.Rows[0]["reihenfolge"];
                    m_bFolgestatus_durch_anderen_verantwortlichen = (bool)dtbData.Rows[0]["folgestatus_durch_anderen_verantwortlichen"];
                    m_bDokumentbearbeitung_moeglich = (bool)dtbData.Rows[0]["dokumentbearbeitung_moeglich"];
                    m_iErledigung_ab = (Int32)dtbData.Rows[0]["erledigung_ab"];
                    // Nullable bit columns map DBNull to SqlBoolean.Null, so a missing value is
                    // kept as the third state and not read as false.
                    m_bDokument_ausgangsarchivieren = (dtbData.Rows[0]["dokument_ausgangsarchivieren"] != DBNull.Value) ? (bool)dtbData.Rows[0]["dokument_ausgangsarchivieren"] : System.Data.SqlTypes.SqlBoolean.Null;
                    m_bDokument_bearbeitung_abgeschlossen = (dtbData.Rows[0]["dokument_bearbeitung_abgeschlossen"] != DBNull.Value) ? (bool)dtbData.Rows[0]["dokument_bearbeitung_abgeschlossen"] : System.Data.SqlTypes.SqlBoolean.Null;
                    m_iMandantnr = (dtbData.Rows[0]["mandantnr"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["mandantnr"] : System.Data.SqlTypes.SqlInt32.Null;
                    m_bAktiv = (dtbData.Rows[0]["aktiv"] != DBNull.Value) ? (bool)dtbData.Rows[0]["aktiv"] : System.Data.SqlTypes.SqlBoolean.Null;
                    // DateTime values convert implicitly to SqlDateTime; DBNull becomes
                    // SqlDateTime.Null.
                    m_daErstellt_am = (dtbData.Rows[0]["erstellt_am"] != DBNull.Value) ? (DateTime)dtbData.Rows[0]["erstellt_am"] : System.Data.SqlTypes.SqlDateTime.Null;
                    m_daMutiert_am = (dtbData.Rows[0]["mutiert_am"] != DBNull.Value) ? (DateTime)dtbData.Rows[0]["mutiert_am"] : System.Data.SqlTypes.SqlDateTime.Null;
                    m_iMutierer = (dtbData.Rows[0]["mutierer"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["mutierer"] : System.Data.SqlTypes.SqlInt32.Null;
                    m_iStatustyp = (dtbData.Rows[0]["statustyp"] != DBNull.Value) ? (Int32)dtbData.Rows[0]["statustyp"] : System.Data.SqlTypes.SqlInt32.Null;
                }

                // The same table that filled the fields is returned, so callers can also read
                // columns the procedure returns beyond those mapped here.
                return dtbData;
            }

            catch (System.Exception ex)
            {
                // Cast failures in the row mapping and reported error codes both arrive wrapped
                // under this message.
                throw (new System.Exception("clsDokumentstatus::SelectOne::Error occured.", ex));
            }

            finally
            {
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Close();

                cmmCommand.Dispose();
                // The adapter is disposed together with the command, because both were created for
                // this call only.
                sdaAdapter.Dispose();
            }
        }

        /// <summary>
        /// Reads a records from the database
        /// </summary>        
        /// <returns>Datatable with values read from database</returns>
        public override System.Data.DataTable SelectAll()
        {
            // SelectAll returns every row the procedure yields and leaves all fields of this
            // object untouched.
            SqlCommand cmmCommand = new SqlCommand();
            cmmCommand.CommandText = "dbo.[pr_dokumentstatus_SelectAll]";
            cmmCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // Create the Datatable and an SqlDataAdapter for filling the datatable
            DataTable dtbData = new DataTable("dokumentstatus");
            SqlDataAdapter sdaAdapter = new SqlDataAdapter(cmmCommand);
            cmmCommand.Connection = m_scoMainConnection;

            try
            {
                // The only parameter is the error-code output; the procedure takes no filter from
                // this object.
                cmmCommand.Parameters.Add(new SqlParameter("@iErrorCode", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true, 10, 0, "", System.Data.DataRowVersion.Proposed, m_iErrorCode));

                // The connection is opened locally or enlisted in the provider's pending
                // transaction, as in the other methods.
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Open();
                else if(m_cpMainConnectionProvider.bIsTransactionPending == true)
                    cmmCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;


                // All rows are read into the table; an empty table with error code 0 is a normal
                // result.
                sdaAdapter.Fill(dtbData);

                m_iErrorCode = (System.Data.SqlTypes.SqlInt32)cmmCommand.Parameters["@iErrorCode"].Value;

                if( m_iErrorCode != 0)
                    throw (new System.Exception("Stored Procedure 'pr_dokumentstatus_SelectAll' reported the ErrorCode: " + m_iErrorCode.ToString()));

                // The table is returned unchanged; unlike SelectOne, no row is copied into the
                // fields.
                return dtbData;
            }

            catch (System.Exception ex)
            {
                throw (new System.Exception("clsDokumentstatus::SelectAll::Error occured.", ex));
            }

            finally
            {
                if (m_bMainConnectionIsCreatedLocal == true)
                    m_scoMainConnection.Close();

                cmmCommand.Dispose();
                sdaAdapter.Dispose();
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// public member of dokumentstatusnr
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iDokumentstatusnr
        {
            get
            {
                return m_iDokumentstatusnr;
            }
            // The key must never be Null, because the Update, Delete and SelectOne procedures
            // identify the row by it.
            set 
            {
                // A Null value is rejected before assignment, so the field keeps its previous
                // value when this throws.
                if (value.IsNull == true)
                    throw new ArgumentOutOfRangeException("iDokumentstatusnr", "iDokumentstatusnr can't be NULL");
                m_iDokumentstatusnr = value; 
            }
        }

        /// <summary>
        /// public member of dokumenttypnr
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iDokumenttypnr
        {
            get
            {
                return m_iDokumenttypnr;
            }
            // Nullable columns accept Null without a check; Null is sent to the procedures as
            // database NULL.
            set { m_iDokumenttypnr = value; }
        }

        /// <summary>
        /// public member of statustypnr
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iStatustypnr
        {
            get
            {
                return m_iStatustypnr;
            }
            set { m_iStatustypnr = value; }
        }

        /// <summary>
        /// public member of status_bezeichnungnr
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iStatus_bezeichnungnr
        {
            get
            {
                return m_iStatus_bezeichnungnr;
            }
            set { m_iStatus_bezeichnungnr = value; }
        }

        /// <summary>
        /// public member of reihenfolge
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iReihenfolge
        {
            get
            {
                return m_iReihenfolge;
            }
            // Its setter rejects Null, matching the non-nullable parameter and the unchecked cast
            // in SelectOne.
            set 
            {
                if (value.IsNull == true)
                    throw new ArgumentOutOfRangeException("iReihenfolge", "iReihenfolge can't be NULL");
                m_iReihenfolge = value; 
            }
        }

        /// <summary>
        /// public member of folgestatus_durch_anderen_verantwortlichen
        /// </summary>
        public System.Data.SqlTypes.SqlBoolean bFolgestatus_durch_anderen_verantwortlichen
        {
            get
            {
                return m_bFolgestatus_durch_anderen_verantwortlichen;
            }
            // A Null flag is rejected, so once set this property stays either true or false.
            set 
            {
                if (value.IsNull == true)
                    throw new ArgumentOutOfRangeException("bFolgestatus_durch_anderen_verantwortlichen", "bFolgestatus_durch_anderen_verantwortlichen can't be NULL");
                m_bFolgestatus_durch_anderen_verantwortlichen = value; 
            }
        }

        /// <summary>
        /// public member of dokumentbearbeitung_moeglich
        /// </summary>
        public System.Data.SqlTypes.SqlBoolean bDokumentbearbeitung_moeglich
        {
            get
            {
                return m_bDokumentbearbeitung_moeglich;
            }
            set 
            {
                if (value.IsNull == true)
                    throw new ArgumentOutOfRangeException("bDokumentbearbeitung_moeglich", "bDokumentbearbeitung_moeglich can't be NULL");
                m_bDokumentbearbeitung_moeglich = value; 
            }
        }

        /// <summary>
        /// public member of erledigung_ab
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iErledigung_ab
        {
            get
            {
                return m_iErledigung_ab;
            }
            // Like the key, this column may not be Null; its setter throws
            // ArgumentOutOfRangeException with the property name.
            set 
            {
                if (value.IsNull == true)
                    throw new ArgumentOutOfRangeException("iErledigung_ab", "iErledigung_ab can't be NULL");
                m_iErledigung_ab = value; 
            }
        }

        /// <summary>
        /// public member of dokument_ausgangsarchivieren
        /// </summary>
        public System.Data.SqlTypes.SqlBoolean bDokument_ausgangsarchivieren
        {
            get
            {
                return m_bDokument_ausgangsarchivieren;
            }
            // This flag accepts Null, so its value can be true, false or unknown.
            set { m_bDokument_ausgangsarchivieren = value; }
        }

        /// <summary>
        /// public member of dokument_bearbeitung_abgeschlossen
        /// </summary>
        public System.Data.SqlTypes.SqlBoolean bDokument_bearbeitung_abgeschlossen
        {
            get
            {
                return m_bDokument_bearbeitung_abgeschlossen;
            }
            set { m_bDokument_bearbeitung_abgeschlossen = value; }
        }

        /// <summary>
        /// public member of mandantnr
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iMandantnr
        {
            get
            {
                return m_iMandantnr;
            }
            set { m_iMandantnr = value; }
        }

        /// <summary>
        /// public member of aktiv
        /// </summary>
        public System.Data.SqlTypes.SqlBoolean bAktiv
        {
            get
            {
                return m_bAktiv;
            }
            // Null is accepted here and stays distinct from false when the row is sent back by
            // Insert or Update.
            set { m_bAktiv = value; }
        }

        /// <summary>
        /// public member of erstellt_am
        /// </summary>
        public System.Data.SqlTypes.SqlDateTime daErstellt_am
        {
            get
            {
                return m_daErstellt_am;
            }
            // No value is filled in here; Insert and Update send whatever this property holds,
            // Null included.
            set { m_daErstellt_am = value; }
        }

        /// <summary>
        /// public member of mutiert_am
        /// </summary>
        public System.Data.SqlTypes.SqlDateTime daMutiert_am
        {
            get
            {
                return m_daMutiert_am;
            }
            set { m_daMutiert_am = value; }
        }

        /// <summary>
        /// public member of mutierer
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iMutierer
        {
            get
            {
                return m_iMutierer;
            }
            // Stored as given and passed unchanged to Insert and Update.
            set { m_iMutierer = value; }
        }

        /// <summary>
        /// public member of statustyp
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 iStatustyp
        {
            get
            {
                return m_iStatustyp;
            }
            // Like the other nullable properties, this setter does no checking and takes Null as
            // well.
            set { m_iStatustyp = value; }
        }

        #endregion
    }
}
