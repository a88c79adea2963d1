using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeDescSortedList.
	/// </summary>
	/// 
	public class CCEAttributeDescSortedList : CCESortedList
	{
		/// <summary>
		/// Adds no members. It gives descriptions their own keyed collection type.
		/// </summary>
		public CCEAttributeDescSortedList() : base()
		{
		}
	}
}
