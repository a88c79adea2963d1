/*
 * Holds a decimal attribute value, with Decimal.MinValue as the undefined marker NaN. p_sValue
 * reads and writes text in the UI number format and maps the marker to an empty string. ToFormal
 * writes the value with the formal number format instead.
 */
using System;

using CE.PriroTec.Format;

namespace CE.Element.Attribute
{
    /// <summary>
	/// Attribute type Decimal.
    /// </summary>
    public class CCEDecimalAttribute : CCEAttribute
    {
        #region Class Members

        private decimal m_dValue = NaN;
        /// <summary>
        /// Callers and subclasses compare against this field to test for an undefined value.
        /// Storing Decimal.MinValue itself reads back as undefined.
        /// </summary>
        public static decimal NaN = Decimal.MinValue;

        #endregion

        #region Constructors and Destructors

        public CCEDecimalAttribute(string sName) : base(sName) { }

        public CCEDecimalAttribute(string sName, decimal dValue) : base(sName)
        {
            p_dValue = dValue;
        }

        public CCEDecimalAttribute(string sName, decimal dValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_dValue = dValue;
        }

        #endregion

        #region Control of Properties of Element

        public decimal p_dValue
        {
            get { return m_dValue; }
            set { m_dValue = value; }
        }

        public override string p_sValue
        {
            get
            {
                if (m_dValue == NaN) return "";
                return m_dValue.ToString(CCEGlobFormat.format.p_numberFormatUI);
            }
            set
            {
                try
                {
                    // Text that does not parse in the UI format raises FormatException and leaves
                    // the value undefined; a null string converts to 0.
                    m_dValue = Convert.ToDecimal(value, CCEGlobFormat.format.p_numberFormatUI);
                }
                catch (FormatException)
                {
                    m_dValue = NaN;
                }
            }
        }

        #endregion

        public override EAttrDataType DataType() { return EAttrDataType.ADT_DECIMAL; }

        public override string ToFormal()
        {
            // The marker is not mapped to empty here, so an undefined value is written as the
            // number Decimal.MinValue.
            return m_dValue.ToString(CCEGlobFormat.format.p_numberFormatFormal);
        }

        public override CCEAttribute Copy()
        {
            CCEDecimalAttribute copyAttr = new CCEDecimalAttribute(this.p_sName, this.p_dValue);
            if (copyAttr != null)
                copyAttr.p_descList = this.p_descList;

            return copyAttr;
        }
    }
}
