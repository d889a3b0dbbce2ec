using System;
using System.Data;
using System.Data.SqlClient;

namespace edoka_dms
{
	/// <summary>
	/// Holds one connection that several table objects share, and the transaction pending on it.
	/// </summary>
	public class clsConnectionProvider
	{
		private SqlConnection m_scoDBConnection;
		private SqlTransaction m_stCurrentTransaction = null;

		public clsConnectionProvider()
		{
			m_scoDBConnection = new SqlConnection();
		}

		/// <summary>
		/// Opens the shared connection unless it is open already.
		/// </summary>
		public void OpenConnection()
		{
			if (m_scoDBConnection.State != ConnectionState.Open)
			{
				m_scoDBConnection.Open();
			}
		}

		/// <summary>
		/// Ends a pending transaction, committing it or rolling it back, and closes the connection.
		/// </summary>
		public void CloseConnection(bool bCommitPendingTransaction)
		{
			if (bIsTransactionPending)
			{
				if (bCommitPendingTransaction)
				{
					m_stCurrentTransaction.Commit();
				}
				else
				{
					m_stCurrentTransaction.Rollback();
				}
				m_stCurrentTransaction = null;
			}
			m_scoDBConnection.Close();
		}

		public string sConnectionString
		{
			set { m_scoDBConnection.ConnectionString = value; }
		}

		public bool bIsTransactionPending
		{
			get { return m_stCurrentTransaction != null; }
		}

		public SqlTransaction stCurrentTransaction
		{
			get { return m_stCurrentTransaction; }
		}

		public SqlConnection scoDBConnection
		{
			get { return m_scoDBConnection; }
		}
	}
}
