/*
 * Holds a single-character attribute value, converted from text with Convert.ToChar. A blank
 * stands both for the starting value and for text that cannot be converted, so reading p_sValue
 * never returns an empty string.
 */
using System;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attributtyp Char.
	/// </summary>
	public class CCECharAttribute : CCEAttribute
    {
        #region Class Members

        /// <summary>
        /// A space, not a null character, so a fresh attribute displays as one blank.
        /// </summary>
        private char m_cValue = ' ';

        #endregion

        #region Constructors and Destructors

        public CCECharAttribute(string sName) : base(sName) {}

        public CCECharAttribute(string sName, char cValue) : base(sName)
        {
            p_cValue = cValue;
        }

        public CCECharAttribute(string sName, char cValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_cValue = cValue;
        }
        
        #endregion
        
        #region Control of Properties of Element

        public char p_cValue 
        {
            get{return m_cValue;}
            set{m_cValue = value;}
        }

        public override string p_sValue 
        {
            get{return m_cValue.ToString();}
            set 
            {
                try 
                {
                    // Only a string of exactly one character converts; "ab" or "" raise
                    // FormatException and give a blank.
                    m_cValue = Convert.ToChar(value);
                }
                catch(FormatException)
                {
                    m_cValue = ' ';
                }
            }
        }

        #endregion
        
        public override EAttrDataType DataType() { return EAttrDataType.ADT_CHAR;}

        public override CCEAttribute Copy() 
        { 
            // The copy shares the description list object with this attribute.
            CCECharAttribute copyAttr = new CCECharAttribute(this.p_sName, this.p_cValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }

	}
}
