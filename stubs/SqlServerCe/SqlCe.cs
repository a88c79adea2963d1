// Stand-in for System.Data.SqlServerCe, the database engine of the Windows CE device (SQL Server CE).
// Only the members that the program calls. The work is handed on to SQLite through Mono.Data.Sqlite,
// so a ".sdf" file made here is an SQLite file. Device paths with '\' are mapped to this machine's separator.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeError
	{
		readonly string m_sMessage;
		readonly int m_nNativeError;
		readonly string m_sSource;

		public SqlCeError(string sMessage, int nNativeError, string sSource)
		{
			m_sMessage = sMessage;
			m_nNativeError = nNativeError;
			m_sSource = sSource;
		}

		public string Message { get { return m_sMessage; } }
		public int NativeError { get { return m_nNativeError; } }
		public string Source { get { return m_sSource; } }
	}

	public class SqlCeErrorCollection
	{
		readonly SqlCeError[] m_errors;

		public SqlCeErrorCollection(params SqlCeError[] errors) { m_errors = errors; }

		public int Count { get { return m_errors.Length; } }
		public SqlCeError this[int i] { get { return m_errors[i]; } }
	}

	public class SqlCeException : Exception
	{
		readonly SqlCeErrorCollection m_errors;

		public SqlCeException(string sMessage, int nNativeError, Exception inner)
			: base(sMessage, inner)
		{
			m_errors = new SqlCeErrorCollection(new SqlCeError(sMessage, nNativeError, "SQL Server CE stand-in"));
		}

		public SqlCeErrorCollection Errors { get { return m_errors; } }

		internal static SqlCeException From(SqliteException e)
		{
			return new SqlCeException(e.Message, (int)e.ErrorCode, e);
		}
	}

	public class SqlCeEngine : IDisposable
	{
		readonly string m_sConnectionString;

		public SqlCeEngine(string sConnectionString) { m_sConnectionString = sConnectionString; }

		/// <summary>Creates the database file; fails when it exists, as the device's engine does.</summary>
		public void CreateDatabase()
		{
			string sFile = SqlCeConnection.DataSource(m_sConnectionString);
			if (File.Exists(sFile))
				throw new SqlCeException("The database file already exists: " + sFile, 25114, null);
			SqliteConnection.CreateFile(sFile);
		}

		/// <summary>
		/// Dispose does nothing in this stub, while the real SqlCeEngine frees its engine
		/// resources.
		/// </summary>
		public void Dispose() { }
	}

	public class SqlCeConnection : IDbConnection
	{
		readonly SqliteConnection m_conn = new SqliteConnection();
		string m_sConnectionString = "";

		/// <summary>The file named by "Data Source = ..." with this machine's separator.</summary>
		internal static string DataSource(string sConnectionString)
		{
			foreach (string sPart in sConnectionString.Split(';'))
			{
				string[] kv = sPart.Split(new char[] { '=' }, 2);
				if (kv.Length == 2 && kv[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					return kv[1].Trim().Replace('\\', Path.DirectorySeparatorChar);
			}
			return "";
		}

		internal SqliteConnection Inner { get { return m_conn; } }

		public string ConnectionString
		{
			get { return m_sConnectionString; }
			set
			{
				m_sConnectionString = value;
				m_conn.ConnectionString = "Data Source=" + DataSource(value) + ";FailIfMissing=True";
			}
		}

		public int ConnectionTimeout { get { return m_conn.ConnectionTimeout; } }
		public string Database { get { return m_conn.Database; } }
		public ConnectionState State { get { return m_conn.State; } }

		public void Open()
		{
			try { m_conn.Open(); }
			catch (SqliteException e) { throw SqlCeException.From(e); }
		}

		public void Close() { m_conn.Close(); }
		/// <summary>
		/// Hands back SQLite's transaction object, whereas the real SqlCeConnection returns a
		/// SqlCeTransaction, so a cast to that type fails here.
		/// </summary>
		public IDbTransaction BeginTransaction() { return m_conn.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { return m_conn.BeginTransaction(il); }
		public void ChangeDatabase(string sDatabaseName) { m_conn.ChangeDatabase(sDatabaseName); }
		public IDbCommand CreateCommand() { SqlCeCommand cmd = new SqlCeCommand(); cmd.Connection = this; return cmd; }
		public void Dispose() { m_conn.Dispose(); }
	}

	public class SqlCeCommand : IDbCommand
	{
		readonly SqliteCommand m_cmd = new SqliteCommand();
		SqlCeConnection m_conn = null;

		public string CommandText { get { return m_cmd.CommandText; } set { m_cmd.CommandText = value; } }
		public int CommandTimeout { get { return m_cmd.CommandTimeout; } set { m_cmd.CommandTimeout = value; } }
		public CommandType CommandType { get { return m_cmd.CommandType; } set { m_cmd.CommandType = value; } }

		public IDbConnection Connection
		{
			get { return m_conn; }
			set
			{
				m_conn = (SqlCeConnection)value;
				m_cmd.Connection = m_conn == null ? null : m_conn.Inner;
			}
		}

		/// <summary>
		/// Parameters and CreateParameter give SQLite's collection and SqliteParameter objects,
		/// where the real SqlCeCommand uses SqlCeParameterCollection and SqlCeParameter.
		/// </summary>
		public IDataParameterCollection Parameters { get { return m_cmd.Parameters; } }
		public IDbTransaction Transaction { get { return m_cmd.Transaction; } set { m_cmd.Transaction = (SqliteTransaction)value; } }
		public UpdateRowSource UpdatedRowSource { get { return m_cmd.UpdatedRowSource; } set { m_cmd.UpdatedRowSource = value; } }

		public void Cancel() { m_cmd.Cancel(); }
		public IDbDataParameter CreateParameter() { return m_cmd.CreateParameter(); }
		public void Prepare() { m_cmd.Prepare(); }

		public int ExecuteNonQuery()
		{
			try { return m_cmd.ExecuteNonQuery(); }
			catch (SqliteException e) { throw SqlCeException.From(e); }
		}

		public IDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			try { return m_cmd.ExecuteReader(behavior); }
			catch (SqliteException e) { throw SqlCeException.From(e); }
		}

		public object ExecuteScalar()
		{
			try { return m_cmd.ExecuteScalar(); }
			catch (SqliteException e) { throw SqlCeException.From(e); }
		}

		public void Dispose() { m_cmd.Dispose(); }
	}
}
