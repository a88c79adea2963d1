/*
 * Abstract log sink with open, close and write operations for logging items.
 */
namespace CE.PriroTec.Logging
{
	public abstract class CCEBaseLogging
	{
		public abstract void Open();

		public abstract void Close();

		public abstract void Write(CCELoggingItem logItem);
	}
}
