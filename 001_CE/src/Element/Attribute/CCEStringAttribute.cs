/*
 * Holds a free-text attribute value stored unchanged, with no parsing and no undefined marker.
 */
using CE.PriroTec.Localization;
using System;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attribute type String.
	/// </summary>
	public class CCEStringAttribute : CCEAttribute
    {
        #region Class Members

        /// <summary>
        /// Null when built with only a name, so p_sValue, ToDisplay and ToFormal all return null
        /// until a value is set.
        /// </summary>
        protected string m_sValue;

        #endregion

        #region Constructors and Destructors

        public CCEStringAttribute(string sName) : base(sName) {}

        public CCEStringAttribute(string sName, string sValue) : base(sName)
        {
            p_sValue = sValue;
        }

        public CCEStringAttribute(string sName, string sValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_sValue = sValue;
        }
        
        #endregion
        
        #region Control of Properties of Element

        public override string p_sValue 
        {
            get{return m_sValue;}
            set{m_sValue = value;}
        }

        #endregion
        
        public override EAttrDataType DataType() { return EAttrDataType.ADT_STRING;}

        public override CCEAttribute Copy() 
        { 
            // Strings are immutable, so sharing the value is enough; the description list object
            // is shared as well.
            CCEStringAttribute copyAttr = new CCEStringAttribute(this.p_sName, this.p_sValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }
    }
}
