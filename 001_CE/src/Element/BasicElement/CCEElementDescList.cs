namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEElementDescList.
	/// </summary>
	public class CCEElementDescList : CE.PriroTec.List.CCESortedList
	{
		/// <summary>
		/// Sorted collection of element descriptions; all behaviour comes from CCESortedList.
		/// </summary>
		public CCEElementDescList()
		{
		}
	}
}
