/*
 * Holds a double attribute value, with Double.MinValue as the undefined marker. p_sValue converts
 * to and from text in the UI number format and shows the marker as an empty string. ToFormal
 * writes the number in the formal format.
 */
using System;

using CE.PriroTec.Format;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attribute type DOUBLE.
    /// </summary>
    public class CCEDoubleAttribute : CCEAttribute
    {
        #region Constants

        /// <summary>
        /// DBL_MINIMUM, DBL_UNDEF and NaN all hold Double.MinValue, so the smallest double cannot
        /// be kept as a real value.
        /// </summary>
        public const double DBL_MINIMUM = Double.MinValue;
        public const double DBL_MAXIMUM = Double.MaxValue;
        public const double DBL_UNDEF = Double.MinValue;
        /// <summary>
        /// A finite marker, unlike double.NaN, so the == test in p_sValue matches it. A true
        /// double.NaN never compares equal and would be formatted instead of shown as empty.
        /// </summary>
        public static double NaN  = Double.MinValue;
        #endregion

        #region Class members

        private double m_dValue = NaN;

        #endregion

        #region Constructors and Destructors

        public CCEDoubleAttribute(string sName) : base(sName) { }

        public CCEDoubleAttribute(string sName, double dValue) : base(sName)
        {
            p_dValue = dValue;
        }

        public CCEDoubleAttribute(string sName, double dValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_dValue = dValue;
        }

        #endregion

        #region Control of Properties of Element

        public double p_dValue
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
                    // Text that fails to parse in the UI format gives the undefined marker; a null
                    // string converts to 0.
                    m_dValue = Convert.ToDouble(value, CCEGlobFormat.format.p_numberFormatUI);
                }
                catch (FormatException)
                {
                    m_dValue = NaN;
                }
            }
        }
        #endregion

        #region Overidden methods: ToFormal, DataType, Copy
        public override EAttrDataType DataType() { return EAttrDataType.ADT_DOUBLE; }

        public override string ToFormal()
        {
            // An undefined value is not mapped to empty here and is written as the number
            // Double.MinValue.
            return m_dValue.ToString(CCEGlobFormat.format.p_numberFormatFormal);
        }

        public override CCEAttribute Copy()
        {
            CCEDoubleAttribute copyAttr = new CCEDoubleAttribute(this.p_sName, this.p_dValue);
            if (copyAttr != null)
                copyAttr.p_descList = this.p_descList;

            return copyAttr;
        }
        #endregion
    }
}
