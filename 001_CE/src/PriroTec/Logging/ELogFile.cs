namespace CE.PriroTec.Logging
{
	/// <summary>
	/// Log ids for the messages written with CCELoggingManager.Write.
	/// </summary>
	public enum ELogFile
	{
		logFileDefault = 0
	}
}
