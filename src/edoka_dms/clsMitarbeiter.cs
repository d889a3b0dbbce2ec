/*
 * Maps one row of the mitarbeiter table to typed fields and moves it to and from the database
 * through stored procedures. A caller sets the properties, the key at least, then calls Insert,
 * Update or Delete; or it sets only the key and calls SelectOne, which copies the first returned
 * row into the fields. SelectAll returns the full result as a table and leaves the fields alone.
 * Each method builds its own SqlCommand on the connection held by the base class. It opens and
 * closes that connection itself only when the connection was created locally, and otherwise joins
 * a transaction pending on the provider. A non-zero @iErrorCode from a procedure becomes an
 * exception, so every method either returns its result or throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace edoka_dms { 
/// <summary>
/// Provides all database functions for the table "mitarbeiter". 
/// </summary>
/// <remarks>
/// This class is inherited from <see cref="clsDBInteractionBase"/>.<br/>
/// <br/>
/// All Stored Procedures used in public modifying methods will be executed in a <see cref="Transaction"/>, if a transaction is pending and will use local <see cref="Connection"/> otherwise.<br/>
/// <br/>
/// The methods <see cref="Insert"/>, <see cref="Update"/>, <see cref="Delete"/> and <see cref="SelectOne"/> need the value of the Primary Key <see cref="iMitarbeiternr"/> as a filter.<br/>
/// </remarks>
public class clsMitarbeiter:clsDBInteractionBase
   	{

	#region Instance Attributes

	//The instance attributes stores the values of the record represented by the stored procedure .... 
	private SqlBoolean      m_bGebMeldung;
	/// <summary>
	/// Each field holds one column as a SqlTypes value, so a database NULL is kept as that type's
	/// Null rather than a CLR default. SelectOne writes these fields, and Insert and Update send
	/// all of them.
	/// </summary>
	private SqlBoolean      m_bJournalisierung;
	private SqlBoolean      m_bEdoka_mail;
	private SqlBoolean      m_bMailDokumentrueckgang;
	private SqlBoolean      m_bMailDirektVersenden;
	private SqlBoolean      m_bEdokaMesasge;
	private SqlBoolean      m_bMailempfang;
	private SqlBoolean      m_bAktiv;
	private SqlBoolean      m_bShowtip;
	/// <summary>
	/// Sent as a DateTime parameter of size 8 by Insert and Update, and mapped from the validto
	/// column by SelectOne.
	/// </summary>
	private SqlDateTime     m_daValidto;
	private SqlDateTime     m_daMutiert_am;
	private SqlDateTime     m_daErstellt_am;
	private SqlInt32        m_iKlassifizierung;
	private SqlInt32        m_iMutierer;
	private SqlInt32        m_iMandantnr;
	/// <summary>
	/// The only input Delete and SelectOne send besides the error-code output, so this value alone
	/// has to identify the row.
	/// </summary>
	private SqlInt32        m_iMitarbeiternr;
	/// <summary>
	/// The key, this field, m_bShowtip and m_iPartnernr have parameters declared not nullable and
	/// setters that refuse NULL. SelectOne reads these four columns with a direct cast and no
	/// DBNull check.
	/// </summary>
	private SqlInt32        m_iFuermandant;
	private SqlInt32        m_iSprache;
	private SqlInt32        m_iFunktionnr;
	private SqlInt32        m_iPartnernr;
	private SqlString       m_sVorname;
	private SqlString       m_sName;
	/// <summary>
	/// Its parameter is declared VarChar of size 10, narrower than the size 50 used for most other
	/// text fields. The property setter does not check the length.
	/// </summary>
	private SqlString       m_sKurzzeichen;
	private SqlString       m_sAnrede;
	private SqlString       m_sTgnummer;
	private SqlString       m_sEmail;
	/// <summary>
	/// Text parameter of size 255, like m_sRang. It is kept apart from the numeric m_iFunktionnr,
	/// and both are sent.
	/// </summary>
	private SqlString       m_sFunktion;
	private SqlString       m_sFax;
	private SqlString       m_sTelefon;
	private SqlString       m_sUnterschrift_text;
	private SqlString       m_sRang;
	private SqlString       m_sMail_1;
	#endregion

	#region Public Methods

	/// <summary>
	/// Does nothing beyond the base constructor. The fields keep their default values until
	/// properties are set or SelectOne loads a row.
	/// </summary>
	public clsMitarbeiter()
	{}

	/// <summary>
	/// Executes the Stored Procedure [dbo].[pr_mitarbeiter_Insert]
	/// </summary>
	/// <returns>
	/// True if the method was successful.
	/// </returns>
	public override bool Insert()
	{
		// A new command is built on every call and disposed in the finally block, so no parameter
		// state carries over from one call to the next.
		SqlCommand cmd   = new SqlCommand();

		// CommandType.StoredProcedure makes SqlClient call the procedure by name and bind the
		// parameters added below by their names.
		cmd.CommandText = "dbo.[pr_mitarbeiter_Insert]";
		cmd.CommandType = CommandType.StoredProcedure;
		// This is the connection held by the base class. Whether this method opens it depends on
		// m_bMainConnectionIsCreatedLocal further down.
		cmd.Connection = m_scoMainConnection;


		try
		{
			
			// The SqlParameter arguments are name, type, size, direction, nullable flag,
			// precision, scale, source column, row version and value. The source column and row
			// version are used only by data adapters and do nothing in this direct call.
			cmd.Parameters.Add( new
				SqlParameter("@imitarbeiternr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iMitarbeiternr ) );
			// The nullable text fields are passed straight through. A SqlString.Null, such as
			// SelectOne leaves for a DBNull column, is sent to the procedure as NULL.
			cmd.Parameters.Add( new
				SqlParameter("@svorname", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sVorname ) );
			cmd.Parameters.Add( new
				SqlParameter("@sname", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sName ) );
			cmd.Parameters.Add( new
				SqlParameter("@skurzzeichen", SqlDbType.VarChar, 10, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sKurzzeichen ) );
			cmd.Parameters.Add( new
				SqlParameter("@sanrede", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sAnrede ) );
			cmd.Parameters.Add( new
				SqlParameter("@stgnummer", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sTgnummer ) );
			cmd.Parameters.Add( new
				SqlParameter("@semail", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sEmail ) );
			cmd.Parameters.Add( new
				SqlParameter("@sfax", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sFax ) );
			cmd.Parameters.Add( new
				SqlParameter("@stelefon", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sTelefon ) );
			cmd.Parameters.Add( new
				SqlParameter("@sunterschrift_text", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sUnterschrift_text ) );
			cmd.Parameters.Add( new
				SqlParameter("@ifunktionnr", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iFunktionnr ) );
			cmd.Parameters.Add( new
				SqlParameter("@isprache", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iSprache ) );
			// Like the key, @ifuermandant, @bshowtip and @ipartnernr are flagged not nullable.
			// Their property setters refuse NULL to match.
			cmd.Parameters.Add( new
				SqlParameter("@ifuermandant", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iFuermandant ) );
			cmd.Parameters.Add( new
				SqlParameter("@bshowtip", SqlDbType.Bit, 1, ParameterDirection.Input, false , 0, 0, "", DataRowVersion.Proposed, m_bShowtip ) );
			cmd.Parameters.Add( new
				SqlParameter("@ipartnernr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iPartnernr ) );
			cmd.Parameters.Add( new
				SqlParameter("@imandantnr", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iMandantnr ) );
			cmd.Parameters.Add( new
				SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bAktiv ) );
			// The creation date, change date and changer are passed exactly as set. Nothing in
			// this class stamps them, so the caller fills them in before Insert or Update.
			cmd.Parameters.Add( new
				SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am ) );
			cmd.Parameters.Add( new
				SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am ) );
			cmd.Parameters.Add( new
				SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iMutierer ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailempfang", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailempfang ) );
			cmd.Parameters.Add( new
				SqlParameter("@bEdokaMesasge", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bEdokaMesasge ) );
			// The parameters are added in a different order from the fields. This has no effect,
			// because stored procedure parameters are matched by name.
			cmd.Parameters.Add( new
				SqlParameter("@sfunktion", SqlDbType.VarChar, 255, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sFunktion ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailDirektVersenden", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailDirektVersenden ) );
			cmd.Parameters.Add( new
				SqlParameter("@sRang", SqlDbType.VarChar, 255, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sRang ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailDokumentrueckgang", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailDokumentrueckgang ) );
			cmd.Parameters.Add( new
				SqlParameter("@iklassifizierung", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iKlassifizierung ) );
			cmd.Parameters.Add( new
				SqlParameter("@bedoka_mail", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bEdoka_mail ) );
			cmd.Parameters.Add( new
				SqlParameter("@bjournalisierung", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bJournalisierung ) );
			cmd.Parameters.Add( new
				SqlParameter("@bGebMeldung", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bGebMeldung ) );
			cmd.Parameters.Add( new
				SqlParameter("@sMail_1", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sMail_1 ) );
			cmd.Parameters.Add( new
				SqlParameter("@davalidto", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daValidto ) );
			// Output-only parameter through which the procedure reports failure. The value it
			// carries in is not sent, and it is replaced once the command has run.
			cmd.Parameters.Add(new
				SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));

		
			// A locally created connection is opened here and closed in finally. Otherwise the
			// connection belongs to the provider, and a pending transaction must be attached to
			// the command: SqlClient refuses to run a command without it on a connection that has
			// an open local transaction.
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Open();
				// If the connection is provided (e.g. it comes from the clsConnectionProvider)
				// and it has a transaction pending, the command will be executed in the
				// same transaction.
			else if(this.m_cpMainConnectionProvider.bIsTransactionPending == true)
				cmd.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					
			// Stores the row count reported by the server so callers can read it from
			// m_iRowsAffected. The count is -1 when the server reports none.
			m_iRowsAffected		= cmd.ExecuteNonQuery();
			// The output value is only readable after the call has run; it comes back as SqlInt32,
			// the type of the value the parameter was given.
			m_iErrorCode		= (SqlInt32) cmd.Parameters["@iErrorCode"].Value;
      			
			// For example, a procedure that returns @iErrorCode 5 throws here with 'reported the
			// ErrorCode: 5', and the catch below wraps that exception. If the output comes back as
			// SqlInt32.Null, the comparison yields SqlBoolean.Null, which the if treats as false,
			// so no exception is raised.
			if(m_iErrorCode != 0)
				throw new Exception("Stored Procedure 'pr_mitarbeiter_Insert' reported the ErrorCode: " + m_iErrorCode.ToString());
   			
			// Reached only when the error code is zero; every failure leaves by exception, so
			// callers never receive false.
			return true;
		}	
		catch(Exception exc)
		{
			// Every exception is rethrown wrapped with the method name: from SqlClient, from the
			// cast of the output value, or from the error-code check. The original stays available
			// as InnerException.
			throw new Exception("clsMitarbeiter::Insert::Error occured.", exc);
		}
		finally
		{
			// Runs after success and failure alike, so a locally created connection is closed even
			// when the call threw. A provider connection is left as it is for the rest of its
			// transaction.
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Close();		
			// Disposing the command does not dispose the connection it used, which stays with the
			// base class.
			cmd.Dispose();
		}
	}
		



	/// <summary>
	/// Executes the Stored Procedure [dbo].[pr_mitarbeiter_Update]
	/// </summary>
	/// <returns>
	/// True if the method was successful.
	/// </returns>
	public override bool Update()
	{
		// Sends every field, just as Insert does, so the whole row is written from the current
		// field values, NULLs included. To change one column without clearing the others, load the
		// row with SelectOne first, change the property, then call Update.
		SqlCommand cmd   = new SqlCommand();

		cmd.CommandText = "dbo.[pr_mitarbeiter_Update]";
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.Connection = m_scoMainConnection;

       	try
		{
			
			// The key decides which row the procedure changes. Changing iMitarbeiternr between
			// SelectOne and Update therefore targets a different row.
			cmd.Parameters.Add( new
				SqlParameter("@imitarbeiternr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iMitarbeiternr ) );
			cmd.Parameters.Add( new
				SqlParameter("@svorname", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sVorname ) );
			cmd.Parameters.Add( new
				SqlParameter("@sname", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sName ) );
			cmd.Parameters.Add( new
				SqlParameter("@skurzzeichen", SqlDbType.VarChar, 10, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sKurzzeichen ) );
			cmd.Parameters.Add( new
				SqlParameter("@sanrede", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sAnrede ) );
			cmd.Parameters.Add( new
				SqlParameter("@stgnummer", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sTgnummer ) );
			cmd.Parameters.Add( new
				SqlParameter("@semail", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sEmail ) );
			cmd.Parameters.Add( new
				SqlParameter("@sfax", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sFax ) );
			cmd.Parameters.Add( new
				SqlParameter("@stelefon", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sTelefon ) );
			cmd.Parameters.Add( new
				SqlParameter("@sunterschrift_text", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sUnterschrift_text ) );
			cmd.Parameters.Add( new
				SqlParameter("@ifunktionnr", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iFunktionnr ) );
			cmd.Parameters.Add( new
				SqlParameter("@isprache", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iSprache ) );
			cmd.Parameters.Add( new
				SqlParameter("@ifuermandant", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iFuermandant ) );
			cmd.Parameters.Add( new
				SqlParameter("@bshowtip", SqlDbType.Bit, 1, ParameterDirection.Input, false , 0, 0, "", DataRowVersion.Proposed, m_bShowtip ) );
			cmd.Parameters.Add( new
				SqlParameter("@ipartnernr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iPartnernr ) );
			cmd.Parameters.Add( new
				SqlParameter("@imandantnr", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iMandantnr ) );
			cmd.Parameters.Add( new
				SqlParameter("@baktiv", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bAktiv ) );
			cmd.Parameters.Add( new
				SqlParameter("@daerstellt_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daErstellt_am ) );
			cmd.Parameters.Add( new
				SqlParameter("@damutiert_am", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daMutiert_am ) );
			cmd.Parameters.Add( new
				SqlParameter("@imutierer", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iMutierer ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailempfang", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailempfang ) );
			cmd.Parameters.Add( new
				SqlParameter("@bEdokaMesasge", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bEdokaMesasge ) );
			cmd.Parameters.Add( new
				SqlParameter("@sfunktion", SqlDbType.VarChar, 255, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sFunktion ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailDirektVersenden", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailDirektVersenden ) );
			cmd.Parameters.Add( new
				SqlParameter("@sRang", SqlDbType.VarChar, 255, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sRang ) );
			cmd.Parameters.Add( new
				SqlParameter("@bMailDokumentrueckgang", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bMailDokumentrueckgang ) );
			cmd.Parameters.Add( new
				SqlParameter("@iklassifizierung", SqlDbType.Int, 4, ParameterDirection.Input, true , 10, 0, "", DataRowVersion.Proposed, m_iKlassifizierung ) );
			cmd.Parameters.Add( new
				SqlParameter("@bedoka_mail", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bEdoka_mail ) );
			cmd.Parameters.Add( new
				SqlParameter("@bjournalisierung", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bJournalisierung ) );
			cmd.Parameters.Add( new
				SqlParameter("@bGebMeldung", SqlDbType.Bit, 1, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_bGebMeldung ) );
			cmd.Parameters.Add( new
				SqlParameter("@sMail_1", SqlDbType.VarChar, 50, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_sMail_1 ) );
			cmd.Parameters.Add( new
				SqlParameter("@davalidto", SqlDbType.DateTime, 8, ParameterDirection.Input, true , 0, 0, "", DataRowVersion.Proposed, m_daValidto ) );
			cmd.Parameters.Add(new
				SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));

		
			// Same connection rule as in Insert: a locally created connection is opened, otherwise
			// the command joins the provider's pending transaction.
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Open();
				// If the connection is provided (e.g. it comes from the clsConnectionProvider)
				// and it has a transaction pending, the command will be executed in the
				// same transaction.
			else if(this.m_cpMainConnectionProvider.bIsTransactionPending == true)
				cmd.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					
			m_iRowsAffected		= cmd.ExecuteNonQuery();
			// Read only after execution. As in Insert, the check that follows turns any non-zero
			// value into an exception.
			m_iErrorCode		= (SqlInt32) cmd.Parameters["@iErrorCode"].Value;
      			
			if(m_iErrorCode != 0)
				throw new Exception("Stored Procedure 'pr_mitarbeiter_Update' reported the ErrorCode: " + m_iErrorCode.ToString());
   			
			return true;
		}	
		catch(Exception exc)
		{
			// The wrapper names Update, so the message alone tells which operation failed.
			throw new Exception("clsMitarbeiter::Update::Error occured.", exc);
		}
		finally
		{
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Close();		
			cmd.Dispose();
		}
	}
		



	/// <summary>
	/// Executes the Stored Procedure [dbo].[pr_mitarbeiter_Delete]
	/// </summary>
	/// <returns>
	/// True if the method was successful.
	/// </returns>
	public override bool Delete()
	{
		// Sends only the key and the error-code output. The other fields are neither read nor
		// cleared, so the object still holds the deleted row's values afterwards.
		SqlCommand cmd   = new SqlCommand();

		cmd.CommandText = "dbo.[pr_mitarbeiter_Delete]";
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.Connection = m_scoMainConnection;

		
       	try
		{
			
			cmd.Parameters.Add( new
				SqlParameter("@imitarbeiternr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iMitarbeiternr ) );
			cmd.Parameters.Add(new
				SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));

		
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Open();
				// If the connection is provided (e.g. it comes from the clsConnectionProvider)
				// and it has a transaction pending, the command will be executed in the
				// same transaction.
			else if(this.m_cpMainConnectionProvider.bIsTransactionPending == true)
				cmd.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					
			// A call that removes no row, returning zero here with error code zero, is not treated
			// as a failure. Callers that care must check m_iRowsAffected.
			m_iRowsAffected		= cmd.ExecuteNonQuery();
			m_iErrorCode		= (SqlInt32) cmd.Parameters["@iErrorCode"].Value;
      			
			if(m_iErrorCode != 0)
				throw new Exception("Stored Procedure 'pr_mitarbeiter_Delete' reported the ErrorCode: " + m_iErrorCode.ToString());
   			
			return true;
		}	
		catch(Exception exc)
		{
			// Wrapped like the other methods, with the original exception kept as inner exception.
			throw new Exception("clsMitarbeiter::Delete::Error occured.", exc);
		}
		finally
		{
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Close();		
			cmd.Dispose();
		}
	}
		



	/// <summary>
	/// Executes the Stored Procedure [dbo].[pr_mitarbeiter_SelectOne]
	/// </summary>
	/// <returns>
	/// A System.Data.DataTable with exactly 1 row.
	/// </returns>
	public override DataTable SelectOne()
	{
		// Loads one record by key in three steps: the result is filled into a table, the error
		// code is checked, then the first row, if there is one, is copied into the fields.
		SqlCommand      	cmd   = new SqlCommand();

		cmd.CommandText = "dbo.[pr_mitarbeiter_SelectOne]";
		cmd.CommandType = CommandType.StoredProcedure;
		
		// The table is returned to the caller as well, so after the call both the fields and the
		// table reflect the record read.
		DataTable		dtbl1 = new DataTable("mitarbeiter");
		// The adapter uses this same command as its select command, so the parameters added below
		// apply to Fill.
		SqlDataAdapter  sda   = new SqlDataAdapter(cmd);
		cmd.Connection  =  m_scoMainConnection;


		try
		{
			cmd.Parameters.Add( new
				SqlParameter("@imitarbeiternr", SqlDbType.Int, 4, ParameterDirection.Input, false , 10, 0, "", DataRowVersion.Proposed, m_iMitarbeiternr ) );
			cmd.Parameters.Add(new
				SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));

		
			// Fill would open a closed connection itself and close it again. Here the local
			// connection is opened first, so Fill leaves it open and the finally block closes it.
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Open();
			// If the connection is provided (e.g. it comes from the clsConnectionProvider)
			// and it has a transaction pending, the command will be executed in the
			// same transaction.
			else if(this.m_cpMainConnectionProvider.bIsTransactionPending == true)
				cmd.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					
			// Output parameters become readable only once the result reader is closed, which Fill
			// does before returning. That is why the error code is read after this call.
			sda.Fill(dtbl1);
			m_iErrorCode		= (SqlInt32) cmd.Parameters["@iErrorCode"].Value;
			
			if(m_iErrorCode != 0)
				throw new Exception("Stored Procedure 'pr_mitarbeiter_SelectOne' reported the ErrorCode: " + m_iErrorCode.ToString());

			// Fill the instance attributes (if the result is not empty)
			if(dtbl1.Rows.Count > 0)
			{
				// The not-nullable columns are cast directly; the rest map DBNull to the matching
				// SqlTypes Null. For example, a DBNull in vorname gives SqlString.Null, and a
				// mitarbeiternr of 42 becomes SqlInt32 42 through the implicit conversion from
				// Int32. With several rows only the first is copied.
				m_iMitarbeiternr                  = (System.Int32) dtbl1.Rows[0]["mitarbeiternr"];
				m_sVorname                        = dtbl1.Rows[0]["vorname"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["vorname"];
				m_sName                           = dtbl1.Rows[0]["name"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["name"];
				m_sKurzzeichen                    = dtbl1.Rows[0]["kurzzeichen"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["kurzzeichen"];
				m_sAnrede                         = dtbl1.Rows[0]["anrede"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["anrede"];
				m_sTgnummer                       = dtbl1.Rows[0]["tgnummer"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["tgnummer"];
				m_sEmail                          = dtbl1.Rows[0]["email"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["email"];
				m_sFax                            = dtbl1.Rows[0]["fax"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["fax"];
				m_sTelefon                        = dtbl1.Rows[0]["telefon"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["telefon"];
				m_sUnterschrift_text              = dtbl1.Rows[0]["unterschrift_text"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["unterschrift_text"];
				m_iFunktionnr                     = dtbl1.Rows[0]["funktionnr"] == System.DBNull.Value ? SqlInt32.Null : (System.Int32) dtbl1.Rows[0]["funktionnr"];
				m_iSprache                        = dtbl1.Rows[0]["sprache"] == System.DBNull.Value ? SqlInt32.Null : (System.Int32) dtbl1.Rows[0]["sprache"];
				// Read without a DBNull check, in line with the setter of iFuermandant that
				// refuses NULL. The showtip and partnernr columns below follow the same rule.
				m_iFuermandant                    = (System.Int32) dtbl1.Rows[0]["fuermandant"];
				m_bShowtip                        = (System.Boolean) dtbl1.Rows[0]["showtip"];
				m_iPartnernr                      = (System.Int32) dtbl1.Rows[0]["partnernr"];
				m_iMandantnr                      = dtbl1.Rows[0]["mandantnr"] == System.DBNull.Value ? SqlInt32.Null : (System.Int32) dtbl1.Rows[0]["mandantnr"];
				m_bAktiv                          = dtbl1.Rows[0]["aktiv"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["aktiv"];
				m_daErstellt_am                   = dtbl1.Rows[0]["erstellt_am"] == System.DBNull.Value ? SqlDateTime.Null : (System.DateTime) dtbl1.Rows[0]["erstellt_am"];
				m_daMutiert_am                    = dtbl1.Rows[0]["mutiert_am"] == System.DBNull.Value ? SqlDateTime.Null : (System.DateTime) dtbl1.Rows[0]["mutiert_am"];
				m_iMutierer                       = dtbl1.Rows[0]["mutierer"] == System.DBNull.Value ? SqlInt32.Null : (System.Int32) dtbl1.Rows[0]["mutierer"];
				m_bMailempfang                    = dtbl1.Rows[0]["Mailempfang"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["Mailempfang"];
				m_bEdokaMesasge                   = dtbl1.Rows[0]["EdokaMesasge"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["EdokaMesasge"];
				m_sFunktion                       = dtbl1.Rows[0]["funktion"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["funktion"];
				m_bMailDirektVersenden            = dtbl1.Rows[0]["MailDirektVersenden"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["MailDirektVersenden"];
				m_sRang                           = dtbl1.Rows[0]["Rang"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["Rang"];
				m_bMailDokumentrueckgang          = dtbl1.Rows[0]["MailDokumentrueckgang"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["MailDokumentrueckgang"];
				m_iKlassifizierung                = dtbl1.Rows[0]["klassifizierung"] == System.DBNull.Value ? SqlInt32.Null : (System.Int32) dtbl1.Rows[0]["klassifizierung"];
				m_bEdoka_mail                     = dtbl1.Rows[0]["edoka_mail"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["edoka_mail"];
				m_bJournalisierung                = dtbl1.Rows[0]["journalisierung"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["journalisierung"];
				m_bGebMeldung                     = dtbl1.Rows[0]["GebMeldung"] == System.DBNull.Value ? SqlBoolean.Null : (System.Boolean) dtbl1.Rows[0]["GebMeldung"];
				m_sMail_1                         = dtbl1.Rows[0]["Mail_1"] == System.DBNull.Value ? SqlString.Null : (System.String) dtbl1.Rows[0]["Mail_1"];
				m_daValidto                       = dtbl1.Rows[0]["validto"] == System.DBNull.Value ? SqlDateTime.Null : (System.DateTime) dtbl1.Rows[0]["validto"];
				
			}

			// Returned whether or not a row was found. An empty table means no match; in that case
			// the fields were not touched and keep their earlier values.
			return dtbl1;
		}	
		catch(Exception exc)
		{
			// Every failure, including a failed cast of a column value, is wrapped with the
			// SelectOne name.
			throw new Exception("clsMitarbeiter::SelectOne::Error occured.", exc);
		}
		finally
		{
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Close();
			cmd.Dispose();
			// The table stays usable after the adapter is disposed, because it holds its own copy
			// of the rows.
			sda.Dispose();
		}
	}
		



	/// <summary>
	/// Executes the Stored Procedure [dbo].[pr_mitarbeiter_SelectAll]
	/// </summary>
	/// <returns>
	/// A System.Data.DataTable with exactly the selected rows.
	/// </returns>
	public override DataTable SelectAll()
	{
		// Returns every row the procedure yields in a new table and leaves the instance fields
		// unchanged, so no key has to be set beforehand.
		SqlCommand      	cmd   = new SqlCommand();

		cmd.CommandText = "dbo.[pr_mitarbeiter_SelectAll]";
		cmd.CommandType = CommandType.StoredProcedure;
		
		DataTable		dtbl1 = new DataTable("mitarbeiter");
		SqlDataAdapter  sda   = new SqlDataAdapter(cmd);
		cmd.Connection  =  m_scoMainConnection;


		try
		{
			// Only the error-code output is sent; there is no filter parameter.
			cmd.Parameters.Add(new
				SqlParameter("@iErrorCode", SqlDbType.Int, 4, ParameterDirection.Output, true, 10, 0, "", DataRowVersion.Proposed, m_iErrorCode));

		
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Open();
			// If the connection is provided (e.g. it comes from the clsConnectionProvider)
			// and it has a transaction pending, the command will be executed in the
			// same transaction.
			else if(this.m_cpMainConnectionProvider.bIsTransactionPending == true)
				cmd.Transaction = m_cpMainConnectionProvider.stCurrentTransaction;
					
			// As in SelectOne, the output value is readable only after Fill has closed its reader.
			sda.Fill(dtbl1);
			m_iErrorCode		= (SqlInt32) cmd.Parameters["@iErrorCode"].Value;
			
			if(m_iErrorCode != 0)
				throw new Exception("Stored Procedure 'pr_mitarbeiter_SelectAll' reported the ErrorCode: " + m_iErrorCode.ToString());

			// With no rows the table is simply empty; this method never returns null.
			return dtbl1;
		}	
		catch(Exception exc)
		{
			throw new Exception("clsMitarbeiter::SelectAll::Error occured.", exc);
		}
		finally
		{
			if(m_bMainConnectionIsCreatedLocal == true)
				m_scoMainConnection.Close();
			cmd.Dispose();
			sda.Dispose();
		}
	}
		

    #endregion

   #region Public Members

    public SqlInt32 iMitarbeiternr
	{
		set 
		{ 
			//Test if the value is null
			// because iMitarbeiternr is a not nullable database field.
			// Rejecting NULL here keeps a NULL key from ever reaching the procedures; the field is
			// still unset until first assigned or loaded.
			if(value.IsNull) throw new ArgumentOutOfRangeException("iMitarbeiternr", "iMitarbeiternr can't be NULL");

			m_iMitarbeiternr = value;
		}

		get { return m_iMitarbeiternr; }
	}

    /// <summary>
    /// Plain pass-through with no check. SqlString.Null is accepted and sent as NULL by Insert and
    /// Update.
    /// </summary>
    public SqlString sVorname
	{
		set { m_sVorname = value; }

		get { return m_sVorname; }
	}

    public SqlString sName
	{
		set { m_sName = value; }

		get { return m_sName; }
	}

    /// <summary>
    /// The setter accepts any length, while the Insert and Update parameter for this field is
    /// declared with size 10.
    /// </summary>
    public SqlString sKurzzeichen
	{
		set { m_sKurzzeichen = value; }

		get { return m_sKurzzeichen; }
	}

    public SqlString sAnrede
	{
		set { m_sAnrede = value; }

		get { return m_sAnrede; }
	}

    public SqlString sTgnummer
	{
		set { m_sTgnummer = value; }

		get { return m_sTgnummer; }
	}

    public SqlString sEmail
	{
		set { m_sEmail = value; }

		get { return m_sEmail; }
	}

    public SqlString sFax
	{
		set { m_sFax = value; }

		get { return m_sFax; }
	}

    public SqlString sTelefon
	{
		set { m_sTelefon = value; }

		get { return m_sTelefon; }
	}

    public SqlString sUnterschrift_text
	{
		set { m_sUnterschrift_text = value; }

		get { return m_sUnterschrift_text; }
	}

    public SqlInt32 iFunktionnr
	{
		set { m_iFunktionnr = value; }

		get { return m_iFunktionnr; }
	}

    public SqlInt32 iSprache
	{
		set { m_iSprache = value; }

		get { return m_iSprache; }
	}

    public SqlInt32 iFuermandant
	{
		set 
		{ 
			//Test if the value is null
			// because iFuermandant is a not nullable database field.
			// Not nullable in the database, so NULL is rejected before any database call.
			if(value.IsNull) throw new ArgumentOutOfRangeException("iFuermandant", "iFuermandant can't be NULL");

			m_iFuermandant = value;
		}

		get { return m_iFuermandant; }
	}

    public SqlBoolean bShowtip
	{
		set 
		{ 
			//Test if the value is null
			// because bShowtip is a not nullable database field.
			// bShowtip is a not nullable bit; NULL is refused here rather than at the procedure.
			if(value.IsNull) throw new ArgumentOutOfRangeException("bShowtip", "bShowtip can't be NULL");

			m_bShowtip = value;
		}

		get { return m_bShowtip; }
	}

    public SqlInt32 iPartnernr
	{
		set 
		{ 
			//Test if the value is null
			// because iPartnernr is a not nullable database field.
			// Not nullable; the same rule as for iFuermandant applies.
			if(value.IsNull) throw new ArgumentOutOfRangeException("iPartnernr", "iPartnernr can't be NULL");

			m_iPartnernr = value;
		}

		get { return m_iPartnernr; }
	}

    /// <summary>
    /// Nullable, unlike iFuermandant: a Null is accepted here and written as NULL.
    /// </summary>
    public SqlInt32 iMandantnr
	{
		set { m_iMandantnr = value; }

		get { return m_iMandantnr; }
	}

    public SqlBoolean bAktiv
	{
		set { m_bAktiv = value; }

		get { return m_bAktiv; }
	}

    /// <summary>
    /// Assigning a System.DateTime converts it implicitly to SqlDateTime, which throws
    /// SqlTypeException if the date lies outside the SqlDateTime range. The error therefore shows
    /// up at assignment, not at the database call.
    /// </summary>
    public SqlDateTime daErstellt_am
	{
		set { m_daErstellt_am = value; }

		get { return m_daErstellt_am; }
	}

    public SqlDateTime daMutiert_am
	{
		set { m_daMutiert_am = value; }

		get { return m_daMutiert_am; }
	}

    /// <summary>
    /// Neither Insert nor Update sets this itself; the caller supplies it along with the two dates.
    /// </summary>
    public SqlInt32 iMutierer
	{
		set { m_iMutierer = value; }

		get { return m_iMutierer; }
	}

    public SqlBoolean bMailempfang
	{
		set { m_bMailempfang = value; }

		get { return m_bMailempfang; }
	}

    public SqlBoolean bEdokaMesasge
	{
		set { m_bEdokaMesasge = value; }

		get { return m_bEdokaMesasge; }
	}

    public SqlString sFunktion
	{
		set { m_sFunktion = value; }

		get { return m_sFunktion; }
	}

    public SqlBoolean bMailDirektVersenden
	{
		set { m_bMailDirektVersenden = value; }

		get { return m_bMailDirektVersenden; }
	}

    /// <summary>
    /// Sent as VarChar of size 255, like sFunktion, rather than the size 50 used for most other
    /// text properties.
    /// </summary>
    public SqlString sRang
	{
		set { m_sRang = value; }

		get { return m_sRang; }
	}

    public SqlBoolean bMailDokumentrueckgang
	{
		set { m_bMailDokumentrueckgang = value; }

		get { return m_bMailDokumentrueckgang; }
	}

    public SqlInt32 iKlassifizierung
	{
		set { m_iKlassifizierung = value; }

		get { return m_iKlassifizierung; }
	}

    public SqlBoolean bEdoka_mail
	{
		set { m_bEdoka_mail = value; }

		get { return m_bEdoka_mail; }
	}

    public SqlBoolean bJournalisierung
	{
		set { m_bJournalisierung = value; }

		get { return m_bJournalisierung; }
	}

    public SqlBoolean bGebMeldung
	{
		set { m_bGebMeldung = value; }

		get { return m_bGebMeldung; }
	}

    public SqlString sMail_1
	{
		set { m_sMail_1 = value; }

		get { return m_sMail_1; }
	}

    /// <summary>
    /// Nullable. SelectOne maps a DBNull validto to SqlDateTime.Null, which Insert and Update send
    /// back as NULL.
    /// </summary>
    public SqlDateTime daValidto
	{
		set { m_daValidto = value; }

		get { return m_daValidto; }
	}

  #endregion

	}	//End of class 		

} //End of namespace edoka_dms
