/*
 * Text attribute description that adds a maximum character count to the base description; the
 * count is 10 unless set.
 */
using System;

using CE.PriroTec.Mathematics;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCETextAttributeDesc.
	/// </summary>
	/// 

	[aClass( "CCETextAttributeDesc" )]
	[aAuthor( "Jan Novak" )]
	public class CCETextAttributeDesc : CCEAttributeDesc
	{
		private int m_nMaxChar = 10;

		public CCETextAttributeDesc(){}

		//---------

		public int p_nMaxChar
		{
			get{ return m_nMaxChar; }
			set{ m_nMaxChar = value; }
		}
	}
}
