/*
 * Appends log items to a text file, one line per item, with seven fields joined by p_sDelimiter:
 * timestamp, application, module, class, method, id and text. Set the file name and call Open
 * before Write. Open, Write and Close each catch every exception, so with an unopened writer,
 * logging does nothing.
 */
using System;
using System.IO;

namespace CE.PriroTec.Logging
{
	public class CCEFileLogging : CCEBaseLogging
	{
		const int WIDTH_TIMESTAMP	= 20;
		const int WIDTH_APPL		= 20;
		const int WIDTH_MODULE		= 30;
		const int WIDTH_CLASS		= 30;
		const int WIDTH_METHODE		= 30;
		const int WIDTH_ID			= 6;
		const int WIDTH_TEXT		= 80;

		private string			m_sFilename		= null;
		private StreamWriter	m_streamWriter	= null;
		private string			m_sDelimiter	= "|";

		public CCEFileLogging()
		{
		}

		public CCEFileLogging(string sFilename)
		{
			m_sFilename = sFilename;
		}

		public string p_sFilename 
		{
			get
			{
				return this.m_sFilename;
			}
			set
			{
				this.m_sFilename = value;
			}
		}

		public override void Open()
		{
			try
			{
				// AppendText creates the file if it is missing and otherwise appends to its end.
				m_streamWriter = File.AppendText(this.p_sFilename);
			}
			catch
			{
			}
		}

		public string p_sDelimiter 
		{
			get
			{
				return this.m_sDelimiter;
			}
			set
			{
				this.m_sDelimiter = value;
			}
		}

		public override void Close()
		{
			try
			{
				m_streamWriter.Close();
			}
			catch
			{
			}
		}

		public override void Write(CCELoggingItem logItem)
		{
			try
			{
				// For example, with the default delimiter a line looks like
				// "ts|App|Mod|Cls|Meth|42|text".
				string sFormat = "{0}" + 
					p_sDelimiter + 
					"{1}" + 
					p_sDelimiter + 
					"{2}" + 
					p_sDelimiter + 
					"{3}" + 
					p_sDelimiter + 
					"{4}" + 
					p_sDelimiter + 
					"{5}" + 
					p_sDelimiter + 
					"{6}";

				string sLine = String.Format(sFormat, 
					logItem.p_timeStamp.ToString(),
					logItem.p_sAppl,
					logItem.p_sModule,
					logItem.p_sClass,
					logItem.p_sMethode,
					logItem.p_nId,
					logItem.p_sText);

				m_streamWriter.WriteLine(sLine);
			}
			catch (System.Exception)
			{
			}
		}
	}
}
