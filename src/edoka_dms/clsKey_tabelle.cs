/*
 * Maps one row of key_tabelle to typed SqlTypes fields and moves it to and from SQL Server through
 * five stored procedures: insert, update, delete, select one by key number, and select all.
 * Callers set fields through the properties and then call a method. Each method builds a fresh
 * SqlCommand on the inherited main connection. It opens and closes that connection itself only
 * when the connection was created locally; otherwise it enlists the command in the provider's
 * pending transaction, if there is one. Insert writes the generated key back into the key number
 * field, and SelectOne fills all eight fields from the first returned row. Every method reads an
 * error code output parameter and turns a non-zero value, or any other failure, into a wrapped
 * exception, so a returned true only ever signals success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.SqlTypes;

namespace edoka_dms
{
	/// <summary>
	/// Represents a record of the 'key_tabelle' (view: vKey_tabelle).
	/// </summary>
	public class clsKey_tabelle : clsDBInteractionBase
	{

		#region Attributes (database table's columns)
		/// <summary>
		/// The nullable columns (aktiv, mandantnr, the two dates, mutierer) are held as SqlTypes so
		/// a database NULL survives a round trip; SelectOne maps DBNull to their Null values, and
		/// Insert and Update send them back as NULL.
		/// </summary>
		private SqlBoolean m_bAktiv;
		private SqlDateTime m_daErstellt_am;
		private SqlDateTime m_daMutiert_am;
		/// <summary>
		/// Identifies the row. Insert fills it from the procedure's output, while Update, Delete
		/// and SelectOne send it as the lookup key, so it must be set before those three are
		/// called.
		/// </summary>
		private SqlInt32 m_iKeynr;
		private SqlInt32 m_iKey_wert;
		private SqlInt32 m_iMandantnr;
		private SqlInt32 m_iMutierer;
		private SqlString m_sBeschreibung;
		#endregion




		/// <summary>
		/// The empty constructor. Doesn't assign any particular values to the attributes.
		/// </summary>
		public clsKey_tabelle() : base()
		{
		}

		/// <summary>
		/// Inserts a new record into the database using the stored procedure 'pr_key_tabelle_Insert'.
		/// </summary>
		/// <returns>A boolean value indicating whether the Insert has succeeded (true) or not (false).</returns>
		public override bool Insert()
		{
			// Insert sends every field except the key number as input and receives the new key
			// number through an output parameter.
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "dbo.[pr_key_tabelle_Insert]";
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				// Parameter names must match the procedure's signature. Beschreibung and key_wert
				// are declared non-nullable here, matching the property setters that reject Null.
				myCommand.Parameters.Add(new SqlParameter("@sbeschreibung", SqlDbType.VarChar, 255, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sBeschreibung));
				myCommand.Parameters.Add(new SqlParameter("@ikey_wert", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iKey_wert));
				myCommand.Parameters.Add(new SqlParameter("@imandantnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMandantnr));
				myCommand.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
				myCommand.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
				myCommand.Parameters.Add(new SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am));
				myCommand.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));

				// Return value(s):			
				myCommand.Parameters.Add(new SqlParameter("@ikeynr", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iKeynr));

				// The procedure reports failure through this output rather than by raising an
				// error; it is read back after execution.
				myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));


				// A locally owned connection is opened here and closed in finally. A provider's
				// connection is not opened here, and the command must join the provider's current
				// transaction, because SqlClient refuses to run a command without it on a
				// connection that has an active transaction.
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Open();
				}
				else
				{
					if (m_cpMainConnectionProvider.bIsTransactionPending)
					{
						myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					}
				}

				// Output parameters are only populated once this call has finished, so the key
				// number and error code are read after it. Rows affected is kept for callers.
				m_iRowsAffected = myCommand.ExecuteNonQuery();

				// Après ExecuteNonQuery pour récupérer le primary key
				// crée par la SP
				m_iKeynr = (SqlInt32)myCommand.Parameters["@ikeynr"].Value;
				m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
				// A non-zero code becomes an exception that the catch below wraps again. For
				// example, code 5 yields an outer message naming Insert, with an inner message
				// ending in "reported the ErrorCode: 5".
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_key_tabelle_Insert' reported the ErrorCode: " + m_iErrorCode));
				}

				// Reached only on success; a failure never returns false but throws.
				return true;
			}
			catch (Exception ex)
			{
				// Every failure, including the error-code exception above, is rewrapped with the
				// class and method name, and the original is kept as InnerException.
				throw (new Exception("clsKey_tabelle::Insert::Error occured.", ex));
			}
			finally
			{
				// Runs on success and failure alike, so a locally owned connection is closed on
				// both paths. A provider's connection is left as it is.
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Close();
				}
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Updates a record in the database using the stored procedure 'pr_key_tabelle_Update'.
		/// </summary>
		/// <returns>A boolean value indicating whether the Update has succeeded (true) or not (false).</returns>
		public override bool Update()
		{
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "dbo.[pr_key_tabelle_Update]";
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				// Update sends the key number plus all seven other fields as inputs; only the
				// error code comes back.
				myCommand.Parameters.Add(new SqlParameter("@ikeynr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iKeynr));
				myCommand.Parameters.Add(new SqlParameter("@sbeschreibung", SqlDbType.VarChar, 255, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sBeschreibung));
				myCommand.Parameters.Add(new SqlParameter("@ikey_wert", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iKey_wert));
				myCommand.Parameters.Add(new SqlParameter("@imandantnr", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMandantnr));
				myCommand.Parameters.Add(new SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_bAktiv));
				myCommand.Parameters.Add(new SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am));
				myCommand.Parameters.Add(new SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am));
				myCommand.Parameters.Add(new SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true, 10, 0, "", DataRowVersion.Proposed, m_iMutierer));

				// Return value(s):
				myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));


				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Open();
				}
				else
				{
					if (m_cpMainConnectionProvider.bIsTransactionPending)
					{
						myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					}
				}

				// Rows affected is recorded but not checked here. An update whose key number
				// matches nothing still returns true unless the procedure sets an error code.
				m_iRowsAffected = myCommand.ExecuteNonQuery();

				m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_key_tabelle_Update' reported the ErrorCode: " + m_iErrorCode));
				}

				return true;
			}
			catch (Exception ex)
			{
				throw (new Exception("clsKey_tabelle::Update::Error occured.", ex));
			}
			finally
			{
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Close();
				}
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Deletes a record from the database using the stored procedure 'pr_key_tabelle_Delete'.
		/// </summary>
		/// <returns>A boolean value indicating whether the Delete has succeeded (true) or not (false).</returns>
		public override bool Delete()
		{
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "dbo.[pr_key_tabelle_Delete]";
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				// Only the key number is sent. The other fields on this object keep their values
				// after the delete.
				myCommand.Parameters.Add(new SqlParameter("@ikeynr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iKeynr));

				// Return value(s):
				myCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));


				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Open();
				}
				else
				{
					if (m_cpMainConnectionProvider.bIsTransactionPending)
					{
						myCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					}
				}

				m_iRowsAffected = myCommand.ExecuteNonQuery();

				m_iErrorCode = (SqlInt32)myCommand.Parameters["@iErrorCode"].Value;
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_key_tabelle_Delete' reported the ErrorCode: " + m_iErrorCode));
				}

				return true;
			}
			catch (Exception ex)
			{
				throw (new Exception("clsKey_tabelle::Delete::Error occured.", ex));
			}
			finally
			{
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Close();
				}
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Selects a single record from the database using the stored procedure 'pr_key_tabelle_SelectOne'.
		/// </summary>
		/// <returns>A DataTable containing the populated columns (if a record could be selected) or an empty DataTable (no matching record)</returns>
		public override DataTable SelectOne()
		{
			SqlCommand selectCommand = new SqlCommand();

			selectCommand.CommandText = "dbo.[pr_key_tabelle_SelectOne]";
			selectCommand.CommandType = CommandType.StoredProcedure;


			// The returned table is named key_tabelle; its columns are whatever the procedure's
			// result set contains.
			DataTable dt = new DataTable("key_tabelle");

			SqlDataAdapter adap = new SqlDataAdapter(selectCommand);

			// The adapter holds a reference to this command, so assigning the connection after
			// creating the adapter still takes effect.
			selectCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				selectCommand.Parameters.Add(new SqlParameter("@ikeynr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iKeynr));

				// Return value(s):
				selectCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));


				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Open();
				}
				else
				{
					if (m_cpMainConnectionProvider.bIsTransactionPending)
					{
						selectCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					}
				}

				// Fill runs the procedure and loads its result rows. The error code output is read
				// only after Fill has finished.
				adap.Fill(dt);

				m_iErrorCode = (SqlInt32)selectCommand.Parameters["@iErrorCode"].Value;
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_key_tabelle_SelectOne' reported the ErrorCode: " + m_iErrorCode));
				}

				// With no matching row, an empty table is returned and every field keeps its
				// previous value.
				if (dt.Rows.Count > 0)
				{
					// The keynr, beschreibung and key_wert columns are cast directly, unlike the
					// five nullable ones below, matching the properties that reject Null.
					m_iKeynr = (int)dt.Rows[0]["keynr"];
					m_sBeschreibung = (string)dt.Rows[0]["beschreibung"];
					m_iKey_wert = (int)dt.Rows[0]["key_wert"];
					// Each nullable column maps DBNull.Value to the matching SqlTypes Null, so the
					// getters can report IsNull. For example, a NULL mandantnr leaves
					// iMandantnr.IsNull true.
					m_iMandantnr = (dt.Rows[0]["mandantnr"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["mandantnr"];
					m_bAktiv = (dt.Rows[0]["aktiv"] == DBNull.Value) ? SqlBoolean.Null : (bool)dt.Rows[0]["aktiv"];
					m_daErstellt_am = (dt.Rows[0]["erstellt_am"] == DBNull.Value) ? SqlDateTime.Null : (DateTime)dt.Rows[0]["erstellt_am"];
					m_daMutiert_am = (dt.Rows[0]["mutiert_am"] == DBNull.Value) ? SqlDateTime.Null : (DateTime)dt.Rows[0]["mutiert_am"];
					m_iMutierer = (dt.Rows[0]["mutierer"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["mutierer"];
				}
				return dt;
			}
			catch (Exception ex)
			{
				throw (new Exception("clsKey_tabelle::SelectOne::Error occured.", ex));
			}
			finally
			{
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Close();
				}
				selectCommand.Dispose();
				// The adapter is disposed here as well as the command, since SelectOne creates
				// both.
				adap.Dispose();
			}
		}

		/// <summary>
		/// Selects ALL records from the associated database table using the stored procedure 'pr_key_tabelle_SelectAll'.
		/// </summary>
		/// <returns>A DataTable containing the populated columns (if a record could be selected) or an empty DataTable (no matching record)</returns>
		public override DataTable SelectAll()
		{
			// Follows the same pattern as SelectOne but has no input parameter. The rows are
			// returned as a table, and no field of this object is changed.
			SqlCommand selectCommand = new SqlCommand();

			selectCommand.CommandText = "dbo.[pr_key_tabelle_SelectAll]";
			selectCommand.CommandType = CommandType.StoredProcedure;


			DataTable dt = new DataTable("key_tabelle");

			SqlDataAdapter adap = new SqlDataAdapter(selectCommand);

			selectCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				// Return value(s):
				selectCommand.Parameters.Add(new SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));


				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Open();
				}
				else
				{
					if (m_cpMainConnectionProvider.bIsTransactionPending)
					{
						selectCommand.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					}
				}

				adap.Fill(dt);

				m_iErrorCode = (SqlInt32)selectCommand.Parameters["@iErrorCode"].Value;
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_key_tabelle_SelectAll' reported the ErrorCode: " + m_iErrorCode));
				}

				// An empty result is returned as an empty table rather than treated as an error.
				return dt;
			}
			catch (Exception ex)
			{
				throw (new Exception("clsKey_tabelle::SelectAll::Error occured.", ex));
			}
			finally
			{
				if (m_bMainConnectionIsCreatedLocal)
				{
					m_scoMainConnection.Close();
				}
				selectCommand.Dispose();
				adap.Dispose();
			}
		}

		#region Properties
		/// <summary>
		/// The setter rejects SqlInt32.Null with ArgumentOutOfRangeException. The same guard sits
		/// on sBeschreibung and iKey_wert, which Insert and Update send as non-nullable parameters.
		/// The guard applies only to the setters; SelectOne assigns the fields directly.
		/// </summary>
		public SqlInt32 iKeynr 
		{
			get { return m_iKeynr; }
			set 
			{ 
				if (value.IsNull) { 
					throw( (new System.ArgumentOutOfRangeException("iKeynr", "iKeynr can't be NULL"))); 
				} 
				m_iKeynr = value; 
			}
		}
		public SqlString sBeschreibung 
		{
			get { return m_sBeschreibung; }
			set 
			{ 
				if (value.IsNull) { 
					throw( (new System.ArgumentOutOfRangeException("sBeschreibung", "sBeschreibung can't be NULL"))); 
				} 
				m_sBeschreibung = value; 
			}
		}
		public SqlInt32 iKey_wert 
		{
			get { return m_iKey_wert; }
			set 
			{ 
				if (value.IsNull) { 
					throw( (new System.ArgumentOutOfRangeException("iKey_wert", "iKey_wert can't be NULL"))); 
				} 
				m_iKey_wert = value; 
			}
		}
		/// <summary>
		/// This and the remaining properties accept Null freely, and Insert and Update pass it on
		/// as database NULL.
		/// </summary>
		public SqlInt32 iMandantnr 
		{
			get { return m_iMandantnr; }
			set { m_iMandantnr = value; }
		}
		public SqlBoolean bAktiv 
		{
			get { return m_bAktiv; }
			set { m_bAktiv = value; }
		}
		public SqlDateTime daErstellt_am 
		{
			get { return m_daErstellt_am; }
			set { m_daErstellt_am = value; }
		}
		public SqlDateTime daMutiert_am 
		{
			get { return m_daMutiert_am; }
			set { m_daMutiert_am = value; }
		}
		public SqlInt32 iMutierer 
		{
			get { return m_iMutierer; }
			set { m_iMutierer = value; }
		}
		#endregion

	}
}
