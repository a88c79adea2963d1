/*
 * Holds a true/false attribute value. Text set through p_sValue is parsed by the convert helper,
 * and a format error gives false. Reading p_sValue and ToFormal both give "True" or "False", while
 * ToDisplay returns localized text looked up by a key for each state.
 */
using CE.PriroTec.ConvertHelper;
using CE.PriroTec.Localization;
using System;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attributtyp Bool.
	/// </summary>
	public class CCEBoolAttribute : CCEAttribute
    {
        #region Class Members

        /// <summary>
        /// False is both the starting value and the fallback for unparsable text, so there is no
        /// separate undefined state.
        /// </summary>
        private bool m_bValue = false;

        #endregion

        #region Constructors and Destructors

        public CCEBoolAttribute(string sName) : base(sName) {}

        public CCEBoolAttribute(string sName, bool bValue) : base(sName)
        {
            p_bValue = bValue;
        }

        public CCEBoolAttribute(string sName, bool bValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_bValue = bValue;
        }
        
        #endregion
        
        #region Control of Properties of Element

        public bool p_bValue 
        {
            get{return m_bValue;}
            set{m_bValue = value;}
        }

        public override string p_sValue 
        {
            get{return m_bValue.ToString();}
            set 
            {
                try 
                {
                    m_bValue = CConvertHelper.ToBoolean(value);
                }
                catch(FormatException)
                {
                    m_bValue = false;
                }
            }
        }

        #endregion
        
        public override EAttrDataType DataType() { return EAttrDataType.ADT_BOOL;}

        public override string ToDisplay()
        {
            if(p_bValue) 
                return CCEGlobMultiLanguage.p_ml.Text("^ATTR_True");
            return CCEGlobMultiLanguage.p_ml.Text("^ATTR_False");
        }

        /// <summary>
        /// Boolean.TrueString and FalseString are the fixed strings "True" and "False", the same
        /// whatever the UI language.
        /// </summary>
        public override string ToFormal()
        {
            if(m_bValue) 
                return Boolean.TrueString;
            return Boolean.FalseString;
        }

        public override CCEAttribute Copy() 
        { 
            // The copy shares this attribute's description list object rather than a duplicate.
            CCEBoolAttribute copyAttr = new CCEBoolAttribute(this.p_sName, this.p_bValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }

	}
}
