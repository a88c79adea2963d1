/*
 * Converts between control-type keywords such as "TEXTBOX" or "MLLABEL" and EAttributeControlType
 * values, in both directions. The string constructor parses a keyword, ToString writes the keyword
 * back, and p_acType reads or replaces the value directly.
 */
using System;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttributeControlType.
	/// </summary>
	public class CAttributeControlType
	{
        public EAttributeControlType p_acType
        {
            get { return m_acType; }
            set { m_acType = value; }
        }
		
		/// <summary>
		/// Starts at ACT_DEFAULT, which is also the result of parsing any unknown keyword.
		/// </summary>
		private EAttributeControlType m_acType = EAttributeControlType.ACT_DEFAULT;
		private const string ACTN_TEXTBOX      = "TEXTBOX";
		private const string ACTN_CHECKBOX     = "CHECKBOX";
		private const string ACTN_BUTTON       = "BUTTON";
		private const string ACTN_LABEL        = "LABEL";
		private const string ACTN_MLLABEL      = "MLLABEL";
		private const string ACTN_HLINE        = "HLINE";

		public CAttributeControlType() {}
        public CAttributeControlType( EAttributeControlType acType )
		{
			m_acType = acType;
		}
		public CAttributeControlType( string sAcType )
		{
			ToAttributeControlType( sAcType );
		}

		private void ToAttributeControlType( string sAcType )
		{
			// The text is trimmed and upper-cased first, so " mllabel " matches "MLLABEL" and
			// becomes ACT_MULTILINELABEL. A null string throws here.
			string strUpper = sAcType.Trim().ToUpper();
			if ( strUpper == ACTN_TEXTBOX ) m_acType = EAttributeControlType.ACT_TEXTBOX;
			else if ( strUpper == ACTN_CHECKBOX ) m_acType = EAttributeControlType.ACT_CHECKBOX;
			else if ( strUpper == ACTN_BUTTON ) m_acType = EAttributeControlType.ACT_BUTTON;
			else if ( strUpper == ACTN_LABEL ) m_acType = EAttributeControlType.ACT_LABEL;
			else if ( strUpper == ACTN_MLLABEL ) m_acType = EAttributeControlType.ACT_MULTILINELABEL;
			else if ( strUpper == ACTN_HLINE ) m_acType = EAttributeControlType.ACT_HLINE;
            else m_acType = EAttributeControlType.ACT_DEFAULT;
		}
		public override string ToString()
		{
			switch( m_acType )
			{
				case EAttributeControlType.ACT_TEXTBOX: return ACTN_TEXTBOX;
				case EAttributeControlType.ACT_CHECKBOX: return ACTN_CHECKBOX;
				case EAttributeControlType.ACT_BUTTON: return ACTN_BUTTON;
			    case EAttributeControlType.ACT_LABEL: return ACTN_LABEL;
				case EAttributeControlType.ACT_MULTILINELABEL: return ACTN_MLLABEL;
				case EAttributeControlType.ACT_HLINE: return ACTN_HLINE;
				// ACT_DEFAULT, and any value not named above, gives an empty string, so an unknown
				// keyword that was parsed in does not survive a round trip.
				default: return "";
			}
		}
	}
}
