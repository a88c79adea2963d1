/*
 * Stores a country as an integer code, with 0 meaning undefined. Setting p_sValue parses a code,
 * but reading it returns the localized name found under a key built from that code, so text read
 * back cannot be set again. ToFormal returns the bare code.
 */
using System;

using CE.PriroTec.Localization;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Enthaelt als Wert einen Laendercode und als Attributwert den Namen in der aktuellen Sprache.
	/// </summary>
	public class CCountryAttribute : CCEAttribute
    {
        #region Class Members

        public static int NaN = 0;
        private int m_nValue = NaN;

        #endregion

        #region Constructors and Destructors

        public CCountryAttribute(string sName) : base(sName) {}

        public CCountryAttribute(string sName, int nValue) : base(sName)
        {
            p_nValue = nValue;
        }

        public CCountryAttribute(string sName, int nValue, CCEAttributeDesc attrDesc)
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
                // Code 7 looks up the key "^ATTR_COUNTRY_7", and the undefined code looks up
                // "^ATTR_COUNTRY_0".
                return CCEGlobMultiLanguage.p_ml.Text(String.Format("^ATTR_COUNTRY_{0}", m_nValue));
            }
            set 
            {
                try 
                {
                    // Unparsable text gives code 0, and a null string also converts to 0, so both
                    // end as undefined.
                    m_nValue = Convert.ToInt32(value);
                }
                catch(FormatException)
                {
                    m_nValue = NaN;
                }
            }
        }

        #endregion
        
        public override EAttrDataType DataType() { return EAttrDataType.ADT_COUNTRY;}

        public override string ToFormal() 
        {
            return m_nValue.ToString();
        }

        public override CCEAttribute Copy() 
        { 
            CCountryAttribute copyAttr = new CCountryAttribute(this.p_sName, this.p_nValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }
	}
}
