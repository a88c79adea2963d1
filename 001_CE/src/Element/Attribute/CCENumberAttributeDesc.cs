/*
 * Numeric attribute description that adds inclusive and exclusive bounds and a fraction-digit
 * count. It extends the text description, so numeric descriptions also carry p_nMaxChar.
 */
using System;

using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCENumberAttributeDesc.
	/// </summary>
	/// 

	[aClass( "CCENumberAttributeDesc" )]
	[aAuthor( "Jan Novak" )]
	public class CCENumberAttributeDesc : CCETextAttributeDesc
	{
		/// <summary>
		/// All four bounds start at double.MinValue. This class stores them and enforces no
		/// relation between them.
		/// </summary>
		private double              m_dMinInclusive = double.MinValue;
		private double              m_dMaxInclusive = double.MinValue;
		private double              m_dMinExclusive = double.MinValue;
		private double              m_dMaxExclusive = double.MinValue;
		/// <summary>
		/// Two fraction digits unless set otherwise.
		/// </summary>
		private int                 m_nFractionDigits   = 2;

		public CCENumberAttributeDesc(){}

		//---------

		public double p_dMinInclusive
		{
			get{ return m_dMinInclusive; }
			set{ m_dMinInclusive = value; }
		}

		public double p_dMaxInclusive
		{
			get{ return m_dMaxInclusive; }
			set{ m_dMaxInclusive = value; }
		}

		public double p_dMinExclusive
		{
			get{ return m_dMinExclusive; }
			set{ m_dMinExclusive = value; }
		}

		public double p_dMaxExclusive
		{
			get{ return m_dMaxExclusive; }
			set{ m_dMaxExclusive = value; }
		}

		public int p_nFractionDigits
		{
			get{ return m_nFractionDigits; }
			set{ m_nFractionDigits = value; }
		}
	}
}
