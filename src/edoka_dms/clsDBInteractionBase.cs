using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace edoka_dms
{
	/// <summary>
	/// Base of the generated table classes. A class works on its own connection, which it opens
	/// and closes per call, until a connection provider is set; from then on it uses the
	/// provider's shared connection and joins the provider's pending transaction.
	/// </summary>
	public abstract class clsDBInteractionBase
	{
		protected SqlConnection m_scoMainConnection;
		protected bool m_bMainConnectionIsCreatedLocal;
		protected clsConnectionProvider m_cpMainConnectionProvider;
		protected SqlInt32 m_iErrorCode;
		protected SqlInt32 m_iRowsAffected;

		/// <summary>
		/// Creates the local connection without a connection string; the caller or a provider
		/// supplies it.
		/// </summary>
		public clsDBInteractionBase()
		{
			m_scoMainConnection = new SqlConnection();
			m_bMainConnectionIsCreatedLocal = true;
		}

		public virtual bool Insert()
		{
			throw new NotSupportedException(GetType().Name + " has no Insert.");
		}

		public virtual bool Update()
		{
			throw new NotSupportedException(GetType().Name + " has no Update.");
		}

		public virtual bool Delete()
		{
			throw new NotSupportedException(GetType().Name + " has no Delete.");
		}

		public virtual DataTable SelectOne()
		{
			throw new NotSupportedException(GetType().Name + " has no SelectOne.");
		}

		public virtual DataTable SelectAll()
		{
			throw new NotSupportedException(GetType().Name + " has no SelectAll.");
		}

		/// <summary>
		/// Hands the object the provider's connection; the object then no longer opens or closes
		/// a connection itself.
		/// </summary>
		public clsConnectionProvider cpMainConnectionProvider
		{
			set
			{
				m_cpMainConnectionProvider = value;
				m_scoMainConnection = value.scoDBConnection;
				m_bMainConnectionIsCreatedLocal = false;
			}
		}
	}
}
