/*
 * Static helper that tells whether an SQL string is a SELECT. The private constructor prevents
 * instances.
 */
using System;


namespace CE.PriroTec.Database
{
	/// <summary>
	/// Summary description for CDbSqlHelper.
	/// </summary>
	public sealed class CDbSqlHelper
	{
		private CDbSqlHelper()
		{
		}

		public static bool IsSqlQuery(string sSqlCommand)
		{
			// Leading whitespace is trimmed and the comparison ignores case. For example, "
			// SELECT * FROM t" gives true, and any text starting with "select" does too.
			string sTemp = sSqlCommand.TrimStart(new Char[0]).ToLower();
			bool isSelect = sTemp.StartsWith("select");
			return isSelect;
		}
	}
}
