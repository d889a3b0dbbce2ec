using System.Data.SqlClient;
using System.IO;

namespace VBFileManagement
{
	/// <summary>
	/// Writes stored templates and documents from the database to files.
	/// </summary>
	public class VBFileManagement
	{
		/// <summary>
		/// Writes the template file office_vorlage_datei number office_vorlage_dateinr to file;
		/// without overwrite an existing file is not replaced.
		/// </summary>
		public void Get_From_DB(int office_vorlage_dateinr, string file, string connectionstring, bool overwrite)
		{
			Write_To_File("select vorlage from office_vorlage_datei where office_vorlage_dateinr=@nr", office_vorlage_dateinr, file, connectionstring, overwrite ? FileMode.Create : FileMode.CreateNew);
		}

		/// <summary>
		/// Writes the content of document dokumentid from doks to file.
		/// </summary>
		public void Get_Dok_From_DB(string dokumentid, string file, string connectionstring)
		{
			Write_To_File("select dokument from doks where dokumentid=@nr", dokumentid, file, connectionstring, FileMode.Create);
		}

		private void Write_To_File(string sql, object nr, string file, string connectionstring, FileMode mode)
		{
			using (SqlConnection connection = new SqlConnection(connectionstring))
			using (SqlCommand command = new SqlCommand(sql, connection))
			{
				command.Parameters.AddWithValue("@nr", nr);
				connection.Open();
				byte[] content = (byte[])command.ExecuteScalar();
				using (FileStream stream = new FileStream(file, mode))
				{
					stream.Write(content, 0, content.Length);
				}
			}
		}
	}
}
