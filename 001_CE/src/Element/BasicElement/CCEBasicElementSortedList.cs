namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementSortedList.
	/// </summary>
	public class CCEBasicElementSortedList : CE.PriroTec.List.CCESortedList
	{
		/// <summary>
		/// Sorted list for basic elements; all behaviour comes from CCESortedList.
		/// </summary>
		public CCEBasicElementSortedList()
		{
		}
	}
}
