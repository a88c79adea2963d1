/*
 * Wraps one ADO.NET connection whose concrete classes are chosen by a database-type value; only
 * the SQL Server Compact branch creates a connection or command. The two-argument constructor
 * builds the connection from a connection string but does not open it, so callers call Open before
 * executing statements and Close afterwards. The execute methods each call CreateCommand first,
 * which replaces the single shared command, so p_dbCommand always reflects the most recent
 * statement. SQL Server Compact errors from opening, closing, reading or rolling back are rethrown
 * as CCEDbException.
 */
using System.IO;
using System.Data;
using System.Data.SqlServerCe;

using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Exception;
using CE.PriroTec.Logging;

namespace CE.PriroTec.Database
{
	/// <summary>
	/// Summary description for CMultiDatabase.
	/// </summary>
	[aClass("CMultiDatabase")]
	[aAuthor("Jordan Sample")]
	public class CMultiDatabase
	{
		//--------------------------------------------------------------------------------
		//	CLASS VARIABLES MEMBERS
		//--------------------------------------------------------------------------------
		EDbType				m_dbType = EDbType.DBT_NONE;
		string				m_sDatabaseName = "";
		/// <summary>
		/// Shared by every command built here; it stays null after the one-argument constructor
		/// until a connection is created, and for any type without a branch in CreateConnection.
		/// </summary>
		IDbConnection		m_dbConnection = null;
		/// <summary>
		/// Replaced on each CreateCommand call that builds a command, so a caller holding an
		/// earlier reference can find this property pointing at a newer command.
		/// </summary>
		CCEDbCommand		m_dbCommand = null;

		//--------------------------------------------------------------------------------
		//	CLASS CONSTRUCTORS
		//--------------------------------------------------------------------------------
		public	CMultiDatabase(EDbType dbType)
		{
			m_dbType = dbType;
		}

		public	CMultiDatabase(EDbType dbType, string sConnectionString)
		{
			m_dbType = dbType;
			// The connection is only configured here; it remains closed until Open is called.
			CreateConnection(sConnectionString);
		}
		
		//_______________________________________________
		~CMultiDatabase()
		{
		}

		//--------------------------------------------------------------------------------
		// PROPERTIES
		//--------------------------------------------------------------------------------
		public EDbType p_dbType
		{
			get { return m_dbType; }
		}

		public string p_sDatabaseName
		{
			get { return m_sDatabaseName; }
		}

		public string p_sDatabaseShortName
		{
			get 
			{
				string	sRet = "";

				switch(m_dbType)
				{
					// For OLE DB the name is treated as a file path and reduced to its last
					// component, so "data\app.mdb" yields "app.mdb"; every other type returns the
					// stored name unchanged.
					case EDbType.DBT_OLEDB:				
						FileInfo		fi = new FileInfo(m_sDatabaseName);
						sRet = fi.Name;
						break;

					default:
						sRet = m_sDatabaseName;
						break;
				}

				return sRet;
			}
		}

		public IDbConnection p_dbConnection
		{
			get { return m_dbConnection; }
		}
		
		public CCEDbCommand p_dbCommand
		{
			get { return m_dbCommand; }
		}

		//--------------------------------------------------------------------------------
		// CLASS METHODS
		//--------------------------------------------------------------------------------
		//_______________________________________________
		protected virtual void CreateDatabase(string sConnectionString)
		{
			// The engine creates the database described by the connection string and is disposed
			// right after; a connection for the new database is then built but left closed.
			using (SqlCeEngine	engine = new SqlCeEngine(sConnectionString))
				engine.CreateDatabase();

			CreateConnection(sConnectionString);
		}

		//_______________________________________________
		protected virtual void CreateDatabase()
		{
			// Reuses the current connection's string, so a connection must already exist; an empty
			// string skips creation.
			if(m_dbConnection.ConnectionString.Length > 0)
				CreateDatabase(m_dbConnection.ConnectionString);
		}

		//_______________________________________________
		protected virtual IDbConnection CreateConnection(string sConnectionString)
		{
			// For types without a branch no new connection is created, so any earlier connection
			// is kept and receives the new string below.
			switch(m_dbType)
			{
				case EDbType.DBT_SQL_CE:
					m_dbConnection = new SqlCeConnection();
					break;
			}

			if(m_dbConnection != null)
			{
				m_dbConnection.ConnectionString = sConnectionString;
				switch(m_dbType)
				{
					case EDbType.DBT_SQL_CE:
						break;
				}
			}
		
			return m_dbConnection;
		}

		//_______________________________________________
		protected virtual CCEDbCommand	CreateCommand(string sCmdText)
		{
			IDbCommand		cmd = null;

			switch(m_dbType)
			{
				case EDbType.DBT_SQL_CE:
					cmd = new SqlCeCommand();
					break;
			}

			// When no command class matches the type, m_dbCommand keeps its previous value and
			// that older command is returned.
			if(cmd != null)
			{
				cmd.Connection = m_dbConnection;
				cmd.CommandText = sCmdText;
				m_dbCommand = new CCEDbCommand(m_dbType, cmd);
			}

			return m_dbCommand;
		}

		//_______________________________________________
		public virtual void Open()
		{
			if(m_dbConnection != null)
			{
				try 
				{
					// Opening an already open connection is a no-op, so Open may be called
					// repeatedly.
					if(m_dbConnection.State == ConnectionState.Closed)
						m_dbConnection.Open();
				}
				catch(SqlCeException ex)
				{
					throw new CCEDbException(ex);
				}
			}
		}

		//_______________________________________________
		public virtual void Close()
		{
			if(m_dbConnection != null)
			{
				try 
				{
					// Closing is skipped unless the state is Open, so repeated Close calls are
					// harmless.
					if(m_dbConnection.State == ConnectionState.Open)
						m_dbConnection.Close();
				}
				catch(SqlCeException ex)
				{
					throw new CCEDbException(ex);
				}
			}
		}
		
		//_______________________________________________
		public virtual IDbTransaction BeginTransaction()
		{
			IDbTransaction	il_trans = null;

			// Returns null without a connection; the transaction is not attached to any command
			// here, which ExecuteNonQueryTrans does itself.
			if(m_dbConnection != null)
				il_trans  = m_dbConnection.BeginTransaction();
			
			return il_trans;
		}

		//_______________________________________________
		public virtual IDbTransaction BeginTransaction(IsolationLevel il)
		{
			IDbTransaction	il_trans = null;

			if(m_dbConnection != null)
				il_trans  = m_dbConnection.BeginTransaction(il);
			
			return il_trans;
		}
		
		//_______________________________________________
		protected virtual int ExecuteNonQuery(string sCmdText)
		{
			int			iAffectedRows = 0;

			CreateCommand(sCmdText);
			// Returns 0 when no command could be built for the database type.
			if(m_dbCommand != null)
				iAffectedRows = m_dbCommand.ExecuteNonQuery();

			return iAffectedRows;
		}

		//_______________________________________________
		public virtual int ExecuteNonQueryTrans(string sCmdText, IsolationLevel il)
		{
			int			iAffectedRows = 0;
			CSqlCollection		cmdCollection = new CSqlCollection();

			// A single statement goes through the collection overload so it gets the same commit
			// and rollback handling.
			cmdCollection.Add(sCmdText);

			iAffectedRows = this.ExecuteNonQueryTrans(cmdCollection, il);


			return iAffectedRows;
		}

		//_______________________________________________
		public virtual int ExecuteNonQueryTrans(CSqlCollection cmdCollection, IsolationLevel il)
		{
			// Each statement in the collection runs on one shared command inside one transaction,
			// so they commit together or are rolled back together, and a failure is passed on to
			// the caller after the rollback. The connection must already be
			// open, because a transaction can only begin on an open connection.
			int			iAffectedRows = 0;

			// The command is built with empty text because the loop below sets the text for each
			// statement.
			CreateCommand("");
			if(m_dbCommand != null)
			{
				IDbTransaction il_trans = null;
				try
				{
					il_trans = this.BeginTransaction(il);
					// The transaction must be set on the command before executing, or the
					// statements would not take part in it.
					m_dbCommand.Transaction = il_trans;

					for(int i=0; i<cmdCollection.Count; i++)
					{
						m_dbCommand.CommandText	= (string)cmdCollection[i];
						// Row counts are summed across statements, e.g. two statements affecting 2
						// and 3 rows return 5.
						iAffectedRows += m_dbCommand.ExecuteNonQuery();
					}

					il_trans.Commit();
				}
				catch(CCEDbException)
				{
					try
					{	
						// If the rollback itself fails, that error is thrown as a new
						// CCEDbException in place of the original one.
						il_trans.Rollback();
					}
					catch(SqlCeException ex2)
					{
						throw new CCEDbException(ex2);
					}
					// The original exception is rethrown unchanged after a successful rollback.
					throw;
				}
			}
			return iAffectedRows;
		}
		
		//_______________________________________________
		public virtual IDataReader ExecuteReader(string sSqlSelect)
		{
			IDataReader	idr = null;

			CreateCommand("");
			if(m_dbCommand != null)
			{
				m_dbCommand.CommandText = sSqlSelect;

				try
				{
					// The returned reader stays open on the shared connection; the caller reads
					// and closes it, and only SQL Server Compact errors are wrapped.
					idr = m_dbCommand.ExecuteReader();
				}
				catch(SqlCeException ex)
				{
					throw new CCEDbException(ex);
				}
			}

			return idr;
		}

		//_______________________________________________
		public DataTable GetSchema()
		{
			DataTable		dt = null;

			switch(m_dbType)
			{
				case EDbType.DBT_SQL_CE:
					try
					{
						SqlCeConnection	oeConnection; 
						oeConnection = (SqlCeConnection)p_dbConnection; 
					}
					catch(SqlCeException dbEx)
					{
					    // Handle exception.
						CCEGlobLogging.p_logMan.Write(this, dbEx);
					}
					break;
			}

			return dt;
		}

		//_______________________________________________
		public DataColumnCollection GetTableColumns(string sTableName)
		{
			DataColumnCollection	dtcc = null;

			DataSet		ds =new DataSet();

			return dtcc;
		}

		//_______________________________________________
		public DataTable GetTableColumns2(string sTableName)
		{
			DataTable	dtcc = null;

			return dtcc;

		}

		//_______________________________________________
		public DataTable GetTableColumns3(string sTableName)
		{
			DataTable	dtcc = null;

			return dtcc;
		}
	}
}
