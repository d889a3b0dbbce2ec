/*
 * Wraps one row of a "dokument_status" database table in an object, moving its columns between
 * private SqlTypes fields and five stored procedures (insert, update, delete, select one, select
 * all). Callers set the fields through the properties and then call Insert, Update or Delete,
 * which send them as parameters; SelectOne reads the row matching iDokument_statusnr back into the
 * same fields, and SelectAll only returns a table. Each method uses the connection, provider, row
 * count and error code members of clsDBInteractionBase. It opens and closes the connection itself
 * only when the base class marks it as locally created; otherwise it joins the provider's pending
 * transaction, if any.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace edoka_dms
{
    /// <summary>
    /// The connection, connection provider, rows-affected and error-code members used below come
    /// from clsDBInteractionBase; this class adds only the row's columns and the procedure calls.
    /// </summary>
    public class clsDokument_status : clsDBInteractionBase
    {
        /// <summary>
        /// Sends every field to pr_dokument_status_Insert and stores the generated key in
        /// m_iDokument_statusnr. It returns true on success and otherwise throws, so it never
        /// returns false.
        /// </summary>
        public override bool Insert()
        {
            SqlCommand myCommand = new SqlCommand();

            myCommand.CommandText = "dbo.[pr_dokument_status_Insert]";
            myCommand.CommandType = CommandType.StoredProcedure;
            // When the connection is not created locally, none of these methods opens it, so the
            // provider must have opened it before any call.
            myCommand.Connection = m_scoMainConnection;

            try
            {
                // The arguments are name, type, size, direction, nullable flag, precision, scale,
                // source column, row version and value. For VarChar the size caps what is sent, so
                // a longer m_sDokumenitid is cut to 22 characters. A field holding SqlString.Null
                // goes to the procedure as NULL.
                myCommand.Parameters.Add(new SqlParameter("@sdokumenitid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sDokumenitid));
                myCommand.Parameters.Add(new SqlParameter("@istatus_bezeichnungnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iStatus_bezeichnungnr));
                myCommand.Parameters.Add(new SqlParameter("@sbezeichnung", SqlDbType.VarChar, 50, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBezeichnung));
                myCommand.Parameters.Add(new SqlParameter("@sreihenfolge", SqlDbType.VarChar, 50, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sReihenfolge));
                myCommand.Parameters.Add(new SqlParameter("@bfolgestatus_durch_anderen_verantwortlichen", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bFolgestatus_durch_anderen_verantwortlichen));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_moeglich", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_bearbeitung_moeglich));
                myCommand.Parameters.Add(new SqlParameter("@ierledigung_ab", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iErledigung_ab));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_ausgangsarchivierung", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_ausgangsarchivierung));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_abgeschlossen", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_bearbeitung_abgeschlossen));
                myCommand.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
                myCommand.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
                myCommand.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));
                // The key is an output parameter here; the current field value is passed but only
                // the value the procedure returns is used.
                myCommand.Parameters.Add(new SqlParameter("@idokument_statusnr", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iDokument_statusnr));
                myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));



                // For a local connection there can be no outside transaction, so only the
                // shared-connection branch checks the provider. Without attaching
                // stCurrentTransaction, SqlClient rejects a command on a connection that has a
                // pending transaction.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else
                    if (m_cpMainConnectionProvider.bIsTransactionPending == true) myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;

                // m_iRowsAffected is stored but not checked, so an insert that touches no row
                // still succeeds unless the error code says otherwise.
                m_iRowsAffected = myCommand.ExecuteNonQuery();

                // Output parameters can be read only after ExecuteNonQuery has returned. They come
                // back as SqlInt32, the type of the values the parameters were given.
                m_iDokument_statusnr = (SqlInt32)myCommand.Parameters["@idokument_statusnr"].Value;
                // Comparing a SqlInt32 yields a SqlBoolean; if the procedure leaves @iErrorCode
                // NULL, the comparison is Null, the if is skipped, and the call counts as a
                // success.
                m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
                // The exception thrown here is caught by the catch below and wrapped, so callers
                // find this message, with the code such as 5 appended as text, in InnerException.
                if (m_iErrorCode != 0) throw new Exception("Stored Procedure 'pr_dokument_status_Insert' reported the ErrorCode: " + m_iErrorCode);
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including SQL errors and a nonzero procedure code, reaches the
                // caller as this wrapper with the original as InnerException.
                throw new Exception("clsDokument_status::Insert::Error occured.", ex);
            }
            finally
            {
                // A local connection is closed whether the call succeeded or threw; a provider's
                // connection stays open for its later commands and transaction.
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Writes every field back to the row whose key is m_iDokument_statusnr, using the same
        /// connection and error handling as Insert.
        /// </summary>
        public override bool Update()
        {
            SqlCommand myCommand = new SqlCommand();

            myCommand.CommandText = "dbo.[pr_dokument_status_Update]";
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Connection = m_scoMainConnection;

            try
            {
                // The key is input only here and marked not nullable; the property setter already
                // refuses a Null key, but a fresh object's key is still Null until set or loaded.
                myCommand.Parameters.Add(new SqlParameter("@idokument_statusnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iDokument_statusnr));
                myCommand.Parameters.Add(new SqlParameter("@sdokumenitid", SqlDbType.VarChar, 22, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sDokumenitid));
                myCommand.Parameters.Add(new SqlParameter("@istatus_bezeichnungnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iStatus_bezeichnungnr));
                myCommand.Parameters.Add(new SqlParameter("@sbezeichnung", SqlDbType.VarChar, 50, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sBezeichnung));
                myCommand.Parameters.Add(new SqlParameter("@sreihenfolge", SqlDbType.VarChar, 50, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_sReihenfolge));
                myCommand.Parameters.Add(new SqlParameter("@bfolgestatus_durch_anderen_verantwortlichen", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bFolgestatus_durch_anderen_verantwortlichen));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_moeglich", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_bearbeitung_moeglich));
                myCommand.Parameters.Add(new SqlParameter("@ierledigung_ab", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iErledigung_ab));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_ausgangsarchivierung", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_ausgangsarchivierung));
                myCommand.Parameters.Add(new SqlParameter("@bdokument_bearbeitung_abgeschlossen", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bDokument_bearbeitung_abgeschlossen));
                myCommand.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
                myCommand.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
                myCommand.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));
                // The error code is the only output; Update changes no field of this object except
                // m_iErrorCode and m_iRowsAffected.
                myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));



                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else
                    if (m_cpMainConnectionProvider.bIsTransactionPending == true) myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;

                // A key that matches no row leaves m_iRowsAffected at 0 but is not treated as an
                // error here.
                m_iRowsAffected = myCommand.ExecuteNonQuery();

                m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
                if (m_iErrorCode != 0) throw new Exception("Stored Procedure 'pr_dokument_status_Update' reported the ErrorCode: " + m_iErrorCode);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("clsDokument_status::Update::Error occured.", ex);
            }
            finally
            {
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Deletes the row with key m_iDokument_statusnr; the other fields are neither sent nor
        /// cleared, so the object still holds the deleted row's values afterward.
        /// </summary>
        public override bool Delete()
        {
            SqlCommand myCommand = new SqlCommand();

            myCommand.CommandText = "dbo.[pr_dokument_status_Delete]";
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Connection = m_scoMainConnection;

            try
            {
                // Only the key and the error code are passed, so the procedure selects the row by
                // key alone.
                myCommand.Parameters.Add(new SqlParameter("@idokument_statusnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iDokument_statusnr));
                myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));



                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else
                    if (m_cpMainConnectionProvider.bIsTransactionPending == true) myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;

                // As in Update, zero affected rows is only reported through m_iRowsAffected, not
                // as a failure.
                m_iRowsAffected = myCommand.ExecuteNonQuery();

                m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
                if (m_iErrorCode != 0) throw new Exception("Stored Procedure 'pr_dokument_status_Delete' reported the ErrorCode: " + m_iErrorCode);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("clsDokument_status::Delete::Error occured.", ex);
            }
            finally
            {
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                myCommand.Dispose();
            }
        }

        /// <summary>
        /// Loads the row with key m_iDokument_statusnr into this object's fields and also returns
        /// it as a DataTable.
        /// </summary>
        public override DataTable SelectOne()
        {
            SqlCommand myCommand = new SqlCommand();

            myCommand.CommandText = "dbo.[pr_dokument_status_SelectOne]";
            myCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt_RetVal = new DataTable("dokument_status");
            // The adapter keeps a reference to myCommand, so setting the connection on the command
            // after this still applies to the adapter's fill.
            SqlDataAdapter da = new SqlDataAdapter(myCommand);

            myCommand.Connection = m_scoMainConnection;

            try
            {
                myCommand.Parameters.Add(new SqlParameter("@idokument_statusnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iDokument_statusnr));
                myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));



                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else
                    if (m_cpMainConnectionProvider.bIsTransactionPending == true) myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;

                // Fill runs the procedure and reads the whole result set; the output parameter is
                // filled only once that reader is closed, which is why it is read after this line.
                da.Fill(dt_RetVal);

                m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
                if (m_iErrorCode != 0) throw new Exception("Stored Procedure 'pr_dokument_status_SelectOne' reported the ErrorCode: " + m_iErrorCode);
                // With no matching row the table is empty, no field changes, and the empty table
                // is still returned without an error.
                if (dt_RetVal.Rows.Count > 0)
                {
                    // The key column is cast without a DBNull check, so a NULL key in the result
                    // would throw an InvalidCastException that ends up wrapped by the catch.
                    m_iDokument_statusnr = (int)dt_RetVal.Rows[0]["dokument_statusnr"];
                    // Each nullable column maps DBNull to the SqlTypes Null value and otherwise
                    // casts to the CLR type, which converts implicitly to the field's type; a NULL
                    // dokumenitid becomes SqlString.Null, while "A1" becomes a SqlString with that
                    // value.
                    m_sDokumenitid = dt_RetVal.Rows[0]["dokumenitid"] != System.DBNull.Value ? (string)dt_RetVal.Rows[0]["dokumenitid"] : SqlString.Null;
                    m_iStatus_bezeichnungnr = dt_RetVal.Rows[0]["status_bezeichnungnr"] != System.DBNull.Value ? (int)dt_RetVal.Rows[0]["status_bezeichnungnr"] : SqlInt32.Null;
                    m_sBezeichnung = dt_RetVal.Rows[0]["bezeichnung"] != System.DBNull.Value ? (string)dt_RetVal.Rows[0]["bezeichnung"] : SqlString.Null;
                    m_sReihenfolge = dt_RetVal.Rows[0]["reihenfolge"] != System.DBNull.Value ? (string)dt_RetVal.Rows[0]["reihenfolge"] : SqlString.Null;
                    m_bFolgestatus_durch_anderen_verantwortlichen = dt_RetVal.Rows[0]["folgestatus_durch_anderen_verantwortlichen"] != System.DBNull.Value ? (bool)dt_RetVal.Rows[0]["folgestatus_durch_anderen_verantwortlichen"] : SqlBoolean.Null;
                    m_bDokument_bearbeitung_moeglich = dt_RetVal.Rows[0]["dokument_bearbeitung_moeglich"] != System.DBNull.Value ? (bool)dt_RetVal.Rows[0]["dokument_bearbeitung_moeglich"] : SqlBoolean.Null;
                    m_iErledigung_ab = dt_RetVal.Rows[0]["erledigung_ab"] != System.DBNull.Value ? (int)dt_RetVal.Rows[0]["erledigung_ab"] : SqlInt32.Null;
                    m_bDokument_ausgangsarchivierung = dt_RetVal.Rows[0]["dokument_ausgangsarchivierung"] != System.DBNull.Value ? (bool)dt_RetVal.Rows[0]["dokument_ausgangsarchivierung"] : SqlBoolean.Null;
                    m_bDokument_bearbeitung_abgeschlossen = dt_RetVal.Rows[0]["dokument_bearbeitung_abgeschlossen"] != System.DBNull.Value ? (bool)dt_RetVal.Rows[0]["dokument_bearbeitung_abgeschlossen"] : SqlBoolean.Null;
                    m_bAktiv = dt_RetVal.Rows[0]["aktiv"] != System.DBNull.Value ? (bool)dt_RetVal.Rows[0]["aktiv"] : SqlBoolean.Null;
                    // erstellt_am must come back as a DateTime column; SqlDateTime covers a
                    // narrower date range than DateTime, so a value outside it would throw on
                    // conversion.
                    m_daErstellt_am = dt_RetVal.Rows[0]["erstellt_am"] != System.DBNull.Value ? (DateTime)dt_RetVal.Rows[0]["erstellt_am"] : SqlDateTime.Null;
                    m_iMutierer = dt_RetVal.Rows[0]["mutierer"] != System.DBNull.Value ? (int)dt_RetVal.Rows[0]["mutierer"] : SqlInt32.Null;
                }
                // The returned table has all columns of the result set, including any not copied
                // into fields.
                return dt_RetVal;
            }
            catch (Exception ex)
            {
                throw new Exception("clsDokument_status::SelectOne::Error occured.", ex);
            }
            finally
            {
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                myCommand.Dispose();
                // The adapter is disposed as well, since it was created per call around the
                // command.
                da.Dispose();
            }
        }

        /// <summary>
        /// Returns every row that pr_dokument_status_SelectAll yields, in the order it gives them;
        /// unlike SelectOne it leaves the object's column fields unchanged.
        /// </summary>
        public override DataTable SelectAll()
        {
            SqlCommand myCommand = new SqlCommand();

            myCommand.CommandText = "dbo.[pr_dokument_status_SelectAll]";
            myCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt_RetVal = new DataTable("dokument_status");
            SqlDataAdapter da = new SqlDataAdapter(myCommand);

            myCommand.Connection = m_scoMainConnection;

            try
            {
                // No input parameters are sent, so the result does not depend on the current field
                // values.
                myCommand.Parameters.Add(new SqlParameter("@iErrorCode",                SqlDbType.Int,      4,  ParameterDirection.Output,  true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));



                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Open();
                else
                    if (m_cpMainConnectionProvider.bIsTransactionPending == true) myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;

                da.Fill(dt_RetVal);

                m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
                // A nonzero code throws after the table was already filled, so the caller gets no
                // rows, only the wrapped exception.
                if (m_iErrorCode != 0) throw new Exception("Stored Procedure 'pr_dokument_status_SelectAll' reported the ErrorCode: " + m_iErrorCode);
                return dt_RetVal;
            }
            catch (Exception ex)
            {
                throw new Exception("clsDokument_status::SelectAll::Error occured.", ex);
            }
            finally
            {
                if (m_bMainConnectionIsCreatedLocal) m_scoMainConnection.Close();
                myCommand.Dispose();
                da.Dispose();
            }
        }

        /// <summary>
        /// Only the key rejects SqlInt32.Null, since Update, Delete and SelectOne send it as a
        /// parameter marked not nullable; any non-null value, including 0 or negatives, is
        /// accepted.
        /// </summary>
        public SqlInt32 iDokument_statusnr { get { return m_iDokument_statusnr; } set { if (value.IsNull) throw new ArgumentOutOfRangeException("iDokument_statusnr", "iDokument_statusnr can't be NULL"); m_iDokument_statusnr = value; } }
        /// <summary>
        /// These setters accept Null, which the write methods send to the procedures as a database
        /// NULL.
        /// </summary>
        public SqlString sDokumenitid { get { return m_sDokumenitid; } set { m_sDokumenitid = value; } }
        public SqlInt32 iStatus_bezeichnungnr { get { return m_iStatus_bezeichnungnr; } set { m_iStatus_bezeichnungnr = value; } }
        public SqlString sBezeichnung { get { return m_sBezeichnung; } set { m_sBezeichnung = value; } }
        public SqlString sReihenfolge { get { return m_sReihenfolge; } set { m_sReihenfolge = value; } }
        public SqlBoolean bFolgestatus_durch_anderen_verantwortlichen { get { return m_bFolgestatus_durch_anderen_verantwortlichen; } set { m_bFolgestatus_durch_anderen_verantwortlichen = value; } }
        public SqlBoolean bDokument_bearbeitung_moeglich { get { return m_bDokument_bearbeitung_moeglich; } set { m_bDokument_bearbeitung_moeglich = value; } }
        public SqlInt32 iErledigung_ab { get { return m_iErledigung_ab; } set { m_iErledigung_ab = value; } }
        public SqlBoolean bDokument_ausgangsarchivierung { get { return m_bDokument_ausgangsarchivierung; } set { m_bDokument_ausgangsarchivierung = value; } }
        public SqlBoolean bDokument_bearbeitung_abgeschlossen { get { return m_bDokument_bearbeitung_abgeschlossen; } set { m_bDokument_bearbeitung_abgeschlossen = value; } }
        public SqlBoolean bAktiv { get { return m_bAktiv; } set { m_bAktiv = value; } }
        public SqlDateTime daErstellt_am { get { return m_daErstellt_am; } set { m_daErstellt_am = value; } }
        public SqlInt32 iMutierer { get { return m_iMutierer; } set { m_iMutierer = value; } }

        /// <summary>
        /// SqlTypes structs default to their Null value, so on a new object every field is Null
        /// until set or loaded by SelectOne.
        /// </summary>
        private SqlBoolean m_bFolgestatus_durch_anderen_verantwortlichen;
        private SqlBoolean m_bDokument_bearbeitung_moeglich;
        private SqlBoolean m_bDokument_ausgangsarchivierung;
        private SqlBoolean m_bDokument_bearbeitung_abgeschlossen;
        private SqlBoolean m_bAktiv;
        private SqlDateTime m_daErstellt_am;
        private SqlInt32 m_iDokument_statusnr;
        private SqlInt32 m_iStatus_bezeichnungnr;
        private SqlInt32 m_iErledigung_ab;
        private SqlInt32 m_iMutierer;
        private SqlString m_sDokumenitid;
        private SqlString m_sBezeichnung;
        private SqlString m_sReihenfolge;
    } // Ende der Klasse clsDokument_status
} // Ende des Namensraums edoka_dms
