using System;

using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttrNameList.
	/// </summary>
	/// 
	public class CAttrNameList : CCEArrayList
	{
		/// <summary>
		/// Holds attribute names. The base list receives "System.String" as the element type.
		/// </summary>
		public CAttrNameList() : base( "System.String" )
		{
		}
	}
}
