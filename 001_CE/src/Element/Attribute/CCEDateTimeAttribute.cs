/*
 * Holds a date and time attribute value, with DateTime.MinValue as the undefined marker. p_sValue
 * shows an undefined value as an empty string and otherwise uses the current culture's default
 * format. Setting it parses with the current culture and falls back to the marker. ToFormal
 * instead writes a fixed pattern that does not depend on culture.
 */
using System;
using System.Globalization;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attribute type DateTime.
    /// DateTime.MinValue marks an undefined value.
    /// </summary>
    public class CCEDateTimeAttribute : CCEAttribute
	{
        #region Class Members

        private DateTime m_dtValue = DateTime.MinValue;

        #endregion

        #region Constructors and Destructors

        public CCEDateTimeAttribute(string sName) : base(sName) {}

        public CCEDateTimeAttribute(string sName, DateTime dtValue) : base(sName)
        {
            p_dtValue = dtValue;
        }

        public CCEDateTimeAttribute(string sName, DateTime dtValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_dtValue = dtValue;
        }
        
        #endregion

        #region Control of Properties of Element

        public DateTime p_dtValue 
        {
            get{return m_dtValue;}
            set{m_dtValue = value;}
        }

        public override string p_sValue 
        {
            get 
            {
                if(m_dtValue == DateTime.MinValue) 
                    return "";
                return m_dtValue.ToString();
            }
            set 
            {
                try 
                {
                    // Empty text raises FormatException and gives the undefined marker; a null
                    // string also converts to DateTime.MinValue.
                    m_dtValue = Convert.ToDateTime(value);
                }
                catch(FormatException)
                {
                    m_dtValue = DateTime.MinValue;
                }
            }
        }

        #endregion

        public override EAttrDataType DataType() { return EAttrDataType.ADT_DATETIME;}

        public override string ToFormal()
        {
            // The en-US UniversalSortableDateTimePattern writes year-month-day and
            // hours-minutes-seconds followed by Z, the same in every UI language. The value itself
            // is not converted to universal time.
            DateTimeFormatInfo dtLocalTime = new CultureInfo("en-US", false).DateTimeFormat;
            return m_dtValue.ToString(dtLocalTime.UniversalSortableDateTimePattern); 
        }

        public override CCEAttribute Copy() 
        { 
            CCEDateTimeAttribute copyAttr = new CCEDateTimeAttribute(this.p_sName, this.p_dtValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }
	}
}
