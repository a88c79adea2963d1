namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CMideVioSortedList.
	/// </summary>
	public class CMideVioSortedList : CE.PriroTec.List.CCESortedList
	{
		/// <summary>
		/// Sorted list for basic elements; all behaviour comes from CCESortedList.
		/// </summary>
		public CMideVioSortedList()
		{
		}
	}
}
