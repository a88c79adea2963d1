/*
 * Holds an integer attribute value, with int.MinValue as the undefined marker NaN. p_sValue shows
 * the marker as an empty string. Set text is parsed with the current culture, and unparsable or
 * out-of-range text becomes the marker. There is no ToFormal override, so formal text equals
 * p_sValue.
 */
using System;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attribute type Integer.
	/// </summary>
	public class CCEIntAttribute : CCEAttribute
    {
        #region Class Members

        private int m_nValue = NaN;
        /// <summary>
        /// Because the marker is a real int, setting "-2147483648" stores int.MinValue and reads
        /// back as an empty string.
        /// </summary>
        public static int NaN = int.MinValue;
        
        #endregion

        #region Constructors and Destructors

        public CCEIntAttribute(string sName) : base(sName) {}

        public CCEIntAttribute(string sName, int nValue) : base(sName)
        {
            p_nValue = nValue;
        }

        public CCEIntAttribute(string sName, int nValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_nValue = nValue;
        }
        
        #endregion

        #region Control of Properties of Element

        public int p_nValue 
        {
            get{return m_nValue;}
            set{m_nValue = value;}
        }

        public override string p_sValue 
        {
            get 
            {
                if(m_nValue == NaN) 
                    return "";
                return m_nValue.ToString();
            }
            set 
            {
                // A null string reaches neither catch: Convert.ToInt32 returns 0 for it, not NaN.
                try 
                {
                    // An empty string is a FormatException and gives NaN, as does text out of the
                    // int range.
                    m_nValue = Convert.ToInt32(value);
                }
                catch(FormatException)
                {
                    m_nValue = NaN;
                }
                catch(OverflowException)
                {
                    m_nValue = NaN;
                }
            }
        }

        #endregion

        public override EAttrDataType DataType() { return EAttrDataType.ADT_INT;}

        public override CCEAttribute Copy() 
        { 
            // The copy shares this attribute's description list object.
            CCEIntAttribute copyAttr = new CCEIntAttribute(this.p_sName, this.p_nValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }
    }
}
