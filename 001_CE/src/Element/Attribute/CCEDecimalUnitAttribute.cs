/*
 * Adds a unit type to a decimal attribute. Text conversion, the undefined marker and ToFormal all
 * come from the decimal base, so the unit never appears in the text. The unit starts as
 * UNIT_UNDEF_FIRST unless a constructor sets it.
 */
using System;

using CE.PriroTec.Format;
using CE.PriroTec.Mathematics;
using CE.Element.Attribute;

namespace CE.Element.Attribute
{
    /// <summary>
    /// Attribute type DecimalUnit.
    /// </summary>
    public class CCEDecimalUnitAttribute : CCEDecimalAttribute, ICEAttrUnit
    {
        #region Class Members

        private ECEUnitType m_unitType = ECEUnitType.UNIT_UNDEF_FIRST;

        #endregion

        #region Constructors and Destructors
        
        public CCEDecimalUnitAttribute(string sName) : base(sName) { }

        public CCEDecimalUnitAttribute(string sName, decimal dValue) : base(sName)
        {
            p_dValue = dValue;
        }

        public CCEDecimalUnitAttribute(string sName, decimal dValue, CCEAttributeDesc attrDesc)
            : base(sName, dValue, attrDesc)
        {
            p_dValue = dValue;
        }

        public CCEDecimalUnitAttribute(string sName, decimal dValue, ECEUnitType unitType)
            : base(sName, dValue)
        {
            p_dValue = dValue;
            p_unitType = unitType;
        }

        public CCEDecimalUnitAttribute(string sName, decimal dValue, ECEUnitType unitType, 
                                 CCEAttributeDesc attrDesc)
            : base(sName, dValue, attrDesc)
        {
            p_dValue = dValue;
            p_unitType = unitType;
        }
        #endregion

        #region Control of Properties of Element

        public ECEUnitType p_unitType
        {
            get { return m_unitType; }
            set { m_unitType = value; }
        }
        #endregion
        /// <summary>
        /// Overrides the decimal tag, so callers can tell the unit variant apart from a plain
        /// decimal.
        /// </summary>
        public override EAttrDataType DataType() { return EAttrDataType.ADT_DECIMAL_UNIT; }

        public override CCEAttribute Copy()
        {
            // Passes the unit through the constructor so the copy keeps it. That constructor adds
            // no description; the description list object is then shared with this attribute.
            CCEDecimalUnitAttribute copyAttr = new CCEDecimalUnitAttribute(this.p_sName, this.p_dValue, this.p_unitType);
            if (copyAttr != null)
                copyAttr.p_descList = this.p_descList;

            return copyAttr;
        }
    }
}
