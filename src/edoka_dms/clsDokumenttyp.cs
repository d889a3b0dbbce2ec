using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace edoka_dms
{
	/// <summary>
	/// Represents a record of the 'dokumenttyp' table (read only: SelectOne).
	/// </summary>
	public class clsDokumenttyp : clsDBInteractionBase
	{

		#region Attributes (database table's columns)
		private SqlBoolean m_bElDokImport;
		private SqlBoolean m_bNurnative;
		private SqlBoolean m_bZu_retournieren;
		private SqlInt32 m_iAnzahl_tage;
		private SqlInt32 m_iAufbewahrungsfrist_elektronisch;
		private SqlInt32 m_iAufbewahrungsfrist_physisch;
		private SqlInt32 m_iDbearbeitungszeit;
		private SqlInt32 m_iDokumenttypnr;
		private SqlInt32 m_iOffice_vorlagenr;
		private SqlInt32 m_iTage_mutation;
		#endregion


		/// <summary>
		/// The empty constructor. Doesn't assign any particular values to the attributes.
		/// </summary>
		public clsDokumenttyp() : base()
		{
		}

		/// <summary>
		/// Selects a single record from the database using the stored procedure 'pr_dokumenttyp_SelectOne'.
		/// </summary>
		/// <returns>A DataTable containing the populated columns (if a record could be selected) or an empty DataTable (no matching record)</returns>
		public override DataTable SelectOne()
		{
			SqlCommand selectCommand = new SqlCommand();

			selectCommand.CommandText = "dbo.[pr_dokumenttyp_SelectOne]";
			selectCommand.CommandType = CommandType.StoredProcedure;


			DataTable dt = new DataTable("dokumenttyp");

			SqlDataAdapter adap = new SqlDataAdapter(selectCommand);

			selectCommand.Connection = m_scoMainConnection; // <- assign the Connection Object.

			try
			{
				selectCommand.Parameters.Add(new SqlParameter("@idokumenttypnr", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iDokumenttypnr));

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

				// Fill opens and closes the connection itself when it finds it closed, e.g. a
				// provider's connection that has not been opened yet.
				adap.Fill(dt);

				m_iErrorCode = (SqlInt32)selectCommand.Parameters["@iErrorCode"].Value;
				if (m_iErrorCode != 0)
				{
					throw (new Exception("Stored Procedure 'pr_dokumenttyp_SelectOne' reported the ErrorCode: " + m_iErrorCode));
				}

				// With no matching row the fields keep their previous values and the empty table
				// is returned without error.
				if (dt.Rows.Count > 0)
				{
					// The key is cast without a DBNull check; it is never null in the table.
					m_iDokumenttypnr = (int)dt.Rows[0]["dokumenttypnr"];
					m_iOffice_vorlagenr = (dt.Rows[0]["office_vorlagenr"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["office_vorlagenr"];
					m_bZu_retournieren = (dt.Rows[0]["zu_retournieren"] == DBNull.Value) ? SqlBoolean.Null : (bool)dt.Rows[0]["zu_retournieren"];
					m_bElDokImport = (dt.Rows[0]["eldokimport"] == DBNull.Value) ? SqlBoolean.Null : (bool)dt.Rows[0]["eldokimport"];
					m_bNurnative = (dt.Rows[0]["nurnative"] == DBNull.Value) ? SqlBoolean.Null : (bool)dt.Rows[0]["nurnative"];
					m_iAufbewahrungsfrist_elektronisch = (dt.Rows[0]["aufbewahrungsfrist_elektronisch"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["aufbewahrungsfrist_elektronisch"];
					m_iAufbewahrungsfrist_physisch = (dt.Rows[0]["aufbewahrungsfrist_physisch"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["aufbewahrungsfrist_physisch"];
					m_iTage_mutation = (dt.Rows[0]["tage_mutation"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["tage_mutation"];
					m_iDbearbeitungszeit = (dt.Rows[0]["dbearbeitungszeit"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["dbearbeitungszeit"];
					m_iAnzahl_tage = (dt.Rows[0]["anzahl_tage"] == DBNull.Value) ? SqlInt32.Null : (int)dt.Rows[0]["anzahl_tage"];
				}
				return dt;
			}
			catch (Exception ex)
			{
				throw (new Exception("clsDokumenttyp::SelectOne::Error occured.", ex));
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
		public SqlInt32 iDokumenttypnr 
		{
			get { return m_iDokumenttypnr; }
			set 
			{ 
				// Null is rejected because the key is sent as a non-nullable input by every
				// procedure of this class.
				if (value.IsNull) { 
					throw( (new System.ArgumentOutOfRangeException("iDokumenttypnr", "iDokumenttypnr can't be NULL"))); 
				} 
				m_iDokumenttypnr = value; 
			}
		}
		public SqlInt32 iOffice_vorlagenr 
		{
			get { return m_iOffice_vorlagenr; }
			set { m_iOffice_vorlagenr = value; }
		}
		public SqlBoolean bZu_retournieren 
		{
			get { return m_bZu_retournieren; }
			set { m_bZu_retournieren = value; }
		}
		public SqlBoolean bElDokImport 
		{
			get { return m_bElDokImport; }
			set { m_bElDokImport = value; }
		}
		public SqlBoolean bNurnative 
		{
			get { return m_bNurnative; }
			set { m_bNurnative = value; }
		}
		public SqlInt32 iAufbewahrungsfrist_elektronisch 
		{
			get { return m_iAufbewahrungsfrist_elektronisch; }
			set { m_iAufbewahrungsfrist_elektronisch = value; }
		}
		public SqlInt32 iAufbewahrungsfrist_physisch 
		{
			get { return m_iAufbewahrungsfrist_physisch; }
			set { m_iAufbewahrungsfrist_physisch = value; }
		}
		public SqlInt32 iTage_mutation 
		{
			get { return m_iTage_mutation; }
			set { m_iTage_mutation = value; }
		}
		public SqlInt32 iDbearbeitungszeit 
		{
			get { return m_iDbearbeitungszeit; }
			set { m_iDbearbeitungszeit = value; }
		}
		public SqlInt32 iAnzahl_tage 
		{
			get { return m_iAnzahl_tage; }
			set { m_iAnzahl_tage = value; }
		}
		#endregion

	}
}
