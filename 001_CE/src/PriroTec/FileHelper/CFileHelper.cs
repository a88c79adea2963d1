/*
 * Static helper that joins a folder and a file name with a backslash unless the folder already
 * ends in a slash or backslash.
 */
using System;
using System.Text;


namespace CE.PriroTec.FileHelper
{
	/// <summary>
	/// Summary description for CFileHelper.
	/// </summary>
	public sealed class CFileHelper
	{
		private CFileHelper()
		{
		}

		public static string MakePath(string sFoldername, string sFilename)
		{
			StringBuilder sb = new StringBuilder();
			// An empty folder returns the file name unchanged. For example, ("data", "a.txt")
			// gives "data\a.txt" and ("data/", "a.txt") gives "data/a.txt". The folder must be
			// non-null.
			if (sFoldername.Length > 0)
			{
				sb.Append(sFoldername);
				if (!sFoldername.EndsWith("\\") && !sFoldername.EndsWith("/"))
					sb.Append("\\");
			}
			sb.Append(sFilename);
			return sb.ToString();
		}
	}
}
