/*
 * String-typed view over CCEArrayList. The base is built with the type name System.String, and
 * GetFirst and GetNext cast the base iterator's object to string.
 */
using System;
using CE.PriroTec.Exception;
using CE.PriroTec.List;

namespace CE.PriroTec.Database
{
	/// <summary>
	/// Summary description for SqlCollection.
	/// </summary>
	public class CSqlCollection : CCEArrayList
	{
		public CSqlCollection()
			: base("System.String")
		{
		}

		public bool GetFirst(out string sSqlStmt)
		{
			object obj = null;
			bool bRetValue = base.GetFirst(out obj);
			// A non-string element makes this cast throw.
			sSqlStmt = (string)obj;
			return bRetValue;
		}
		
		public bool GetNext(out string sSqlStmt)
		{
			object obj = null;
			bool bRetValue = base.GetNext(out obj);
			sSqlStmt = (string)obj;
			return bRetValue;
		}

	}
}
