namespace CE.Element.BasicElement
{
	/// <summary>
	/// Beschreibung für CCEElementNameList.
	/// </summary>
	public class CCEElementNameList : CE.PriroTec.List.CCESortedList
	{
		/// <summary>
		/// Sorted list of child element names; callers read its Keys.
		/// </summary>
		public CCEElementNameList()
		{
		}
	}
}
