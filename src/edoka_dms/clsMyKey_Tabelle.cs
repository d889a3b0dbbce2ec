using System;
using System.Data.SqlClient;

namespace edoka_dms
{
    public class clsMyKey_Tabelle : clsKey_tabelle
    {
        /// <summary>
        /// Returns the next key for Tablename as text.
        /// </summary>
        public string get_dbkey(string Tablename)
        {
            string dbkey = "";
            SqlCommand cmdCommand = new SqlCommand();

            cmdCommand.CommandText = "dbo.[sp_get_dbkey]";
            cmdCommand.CommandType = System.Data.CommandType.StoredProcedure;

            cmdCommand.Connection = this.m_scoMainConnection;
            // Only the locally created connection takes the connection string; a provider's
            // connection keeps its own.
            if (m_bMainConnectionIsCreatedLocal)
            {
                cmdCommand.Connection.ConnectionString = connectionstring;
            }

            try
            {
                cmdCommand.Parameters.Add(new SqlParameter("@Tablename",
                    System.Data.SqlDbType.VarChar, 255, System.Data.ParameterDirection.Input, true,
                    0, 0, "", System.Data.DataRowVersion.Proposed,
                    Tablename));

                cmdCommand.Parameters.Add(new SqlParameter("@dbkey",
                    System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true,
                    10, 0, "",
                    System.Data.DataRowVersion.Proposed, dbkey));

                cmdCommand.Parameters.Add(new SqlParameter("@iErrorCode",
                    System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Output, true,
                    10, 0, "", System.Data.DataRowVersion.Proposed,
                    this.m_iErrorCode));

                // A locally created connection never takes the provider's pending transaction, so
                // the key is read outside it.
                if (m_bMainConnectionIsCreatedLocal)
                {
                    //	The connection has to be opened.
                    this.m_scoMainConnection.Open();
                }
                else if (this.m_cpMainConnectionProvider.bIsTransactionPending)
                {
                    //	If there is a transaction pending attach the current transaction to
                    //	the command.
                    cmdCommand.Transaction = this.m_cpMainConnectionProvider.stCurrentTransaction;
                }

                // The locally opened connection, or one the provider already holds open, stays as
                // it is; a failing open surfaces as the wrapped exception.
                if (cmdCommand.Connection.State != System.Data.ConnectionState.Open)
                {
                    cmdCommand.Connection.Open();
                }

                cmdCommand.ExecuteNonQuery();
                // Parameters[1] is @dbkey by position, so the order of the Add calls must not
                // change; a null output value here throws and is rewrapped below.
                dbkey = cmdCommand.Parameters[1].Value.ToString();  
                // Only the locally created connection is closed; the provider's shared connection
                // and its pending transaction stay open.
                if (m_bMainConnectionIsCreatedLocal)
                {
                    cmdCommand.Connection.Close();
                }

                return dbkey;
            }
            catch (Exception clsException)
            {
                throw new Exception("clsKey_tabelle::get_dbkey::Error occured." +
                    clsException.Message, clsException);
            }
            finally
            {
                if (m_bMainConnectionIsCreatedLocal)
                {
                    //	The connection has to be closed.
                    this.m_scoMainConnection.Close();
                }

                //	Required for clean up connection.
                cmdCommand.Dispose();
            }
        }

        public string connectionstring = "";

        public clsMyKey_Tabelle()
        {
        }
    }
}
