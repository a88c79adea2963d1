/*
 * Wraps an IDbCommand and forwards each IDbCommand member to it. Only ExecuteNonQuery adds
 * behaviour, converting SqlCeException into CCEDbException. The other execute methods let provider
 * exceptions pass through. Disposing the wrapper disposes the wrapped command.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using CE.PriroTec.Exception;

namespace CE.PriroTec.Database
{
	/// <summary>
	/// Summary description for CCEDbCommand.
	/// </summary>
	public class CCEDbCommand : IDbCommand
	{
		EDbType m_dbType				= EDbType.DBT_NONE;
		/// <summary>
		/// Must be non-null, because every member dereferences it.
		/// </summary>
		IDbCommand	m_dbCommand			= null;

		public CCEDbCommand(EDbType dbType, IDbCommand dbCommand)
		{
			m_dbType	= dbType;
			m_dbCommand	= dbCommand;
		}

		/// <summary>
		/// Gives access to the wrapped command for provider-specific use.
		/// </summary>
		public IDbCommand p_dbCommand
		{
			get	{return m_dbCommand;}
		}

		#region IDbCommand Members

		public string CommandText
		{
			get{return m_dbCommand.CommandText;}
			set{m_dbCommand.CommandText = value;}
		}

		public int CommandTimeout
		{
			get{return m_dbCommand.CommandTimeout;}
			set{m_dbCommand.CommandTimeout = value;}
		}

		public CommandType CommandType
		{
			get
			{
				return m_dbCommand.CommandType;
			}
			set
			{
				m_dbCommand.CommandType = value;
			}
		}

		public IDbConnection Connection
		{
			get
			{
				return m_dbCommand.Connection;
			}
			set
			{
				m_dbCommand.Connection = value;
			}
		}

		public IDataParameterCollection Parameters
		{
			get
			{
				return m_dbCommand.Parameters;
			}
		}

		public IDbTransaction Transaction
		{
			get
			{
				return m_dbCommand.Transaction;
			}
			set
			{
				m_dbCommand.Transaction = value;
			}
		}

		public UpdateRowSource UpdatedRowSource
		{
			get
			{
				return m_dbCommand.UpdatedRowSource;
			}
			set
			{
				m_dbCommand.UpdatedRowSource = value;
			}
		}

		public void Cancel()
		{
			m_dbCommand.Cancel();
		}

		public IDbDataParameter CreateParameter()
		{
			return m_dbCommand.CreateParameter();
		}

		/// <summary>
		/// Only SqlCeException is translated. Any other exception propagates unchanged.
		/// </summary>
		public int ExecuteNonQuery()
		{
			int nResults = 0;
			try
			{
				nResults = m_dbCommand.ExecuteNonQuery();
			}
			catch (SqlCeException se)
			{
				// The new exception takes its details from the first entry of the provider's error
				// collection.
				throw new CCEDbException(se);
			}

			return nResults;
		}

		public IDataReader ExecuteReader()
		{
			// Errors here are not translated, so callers see the provider's exceptions.
			return m_dbCommand.ExecuteReader();
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			return m_dbCommand.ExecuteReader(behavior);
		}

		public object ExecuteScalar()
		{
			return m_dbCommand.ExecuteScalar();
		}

		public void Prepare()
		{
			m_dbCommand.Prepare();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// After this call the object returned by p_dbCommand is disposed as well.
		/// </summary>
		public void Dispose()
		{
			m_dbCommand.Dispose();
		}

		#endregion
	}
}
