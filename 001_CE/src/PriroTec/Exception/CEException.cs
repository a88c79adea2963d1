/*
 * Exception types for the database layer, with CEException as the common base. CCEDbException
 * carries a CCEDbError, a read-only record filled only through its constructor. The SqlCeException
 * constructor copies the message, native error and source of the first provider error, leaving
 * SQLState empty. With an empty error collection, or with the parameterless constructor, DbError
 * stays null.
 */
using System;
using System.Data.SqlServerCe;

namespace CE.PriroTec.Exception
{
	public class CCEDbError
	{
		string m_sMessage	= "";
		int m_nNativeError	= 0;
		string m_sSource	= "";
		string m_sSQLState	= "";
		public CCEDbError()
		{
		}

		public CCEDbError(string sMessage, int nNativeError, string sSource, string sSQLState)
		{
			m_sMessage		= sMessage;
			m_nNativeError	= nNativeError;
			m_sSource		= sSource;
			m_sSQLState		= sSQLState;
		}

		public string	Message		{	get { return m_sMessage;}		}
		public int		NativeError	{	get { return m_nNativeError;}	}
		public string	Source		{	get { return m_sSource;}		}
		public string	SQLState	{	get { return m_sSQLState;}		}
	}

	public class CEException : System.Exception
	{
		public CEException()
		{
		}

		public CEException(string sMessage)
			: base(sMessage)
		{
		}
	}

	public class CCEDbException : CEException
	{
		CCEDbError m_dbError = null;

		public CCEDbException()
		{
		}

		public CCEDbException(string sMessage) : base(sMessage)
		{
			this.m_dbError = new CCEDbError(sMessage, 0, "", "");
		}

		/// <summary>
		/// dbError must be non-null, because its Message is read before the body runs.
		/// </summary>
		public CCEDbException(CCEDbError dbError) : base(dbError.Message)
		{
			this.m_dbError = dbError;
		}

		public CCEDbException(SqlCeException e)
		{
			if (e.Errors.Count > 0)
				this.m_dbError = new CCEDbError(e.Errors[0].Message, e.Errors[0].NativeError, e.Errors[0].Source, "");
		}

		public CCEDbError DbError {get { return this.m_dbError;}}
	}

}
