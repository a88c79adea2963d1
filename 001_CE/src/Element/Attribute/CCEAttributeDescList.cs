using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeDescList.
	/// </summary>
	/// 
	public class CCEAttributeDescList : CCEArrayList
	{
		/// <summary>
		/// Passes the element type name to the base list as a string.
		/// </summary>
		public CCEAttributeDescList() : base( "CE.Attribute.CCEAttributeDesc" )
		{
		}
	}
}
