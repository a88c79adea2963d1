using System;

using CE.PriroTec.ConvertHelper;
using CE.PriroTec.Format;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Attribute type Float.
	/// </summary>
	public class CCEFloatAttribute : CCEAttribute
    {
        #region Class Members

        /// <summary>
        /// float.MinValue is the undefined marker, so IsValid is false only for that value.
        /// </summary>
        private float m_fValue = NaN;
        public static float NaN = float.MinValue;
        
        #endregion

        #region Constructors and Destructors

        public CCEFloatAttribute(string sName) : base(sName) {}

        public CCEFloatAttribute(string sName, float fValue) : base(sName)
        {
            p_fValue = fValue;
        }

        public CCEFloatAttribute(string sName, float fValue, CCEAttributeDesc attrDesc)
            : base(sName, attrDesc)
        {
            p_fValue = fValue;
        }
        
        #endregion

        #region Control of Properties of Element

        public float p_fValue 
        {
            get{return m_fValue;}
            set{m_fValue = value;}
        }

        public bool IsValid 
        {
            get{return ((m_fValue != NaN)?true:false);}
        }

        /// <summary>
        /// When getting the value, the attribute automaticallly localize the
        /// formated double value according the current culture info in the user interface.
        /// When setting the attribute value, the localized double value must aready 
        /// formated according the UI culture info.
        /// </summary>
        public override string p_sValue 
        {
            get 
            {
                if(m_fValue == NaN) return "";
                return m_fValue.ToString(CCEGlobFormat.format.p_numberFormatUI);
            }
            set 
            {
                try 
                {
                    // Clean possible wrong double-items:
                    string sApplicableValue = value.Replace(',', '.');
                    m_fValue = Convert.ToSingle(sApplicableValue, CCEGlobFormat.format.p_numberFormatUI);
                }
                catch(FormatException)
                {
                    // This is the same value as NaN, so a parse failure reads back as an empty
                    // string.
                    m_fValue = float.MinValue;
                }
            }
        }

        #endregion
        
        public override EAttrDataType DataType() { return EAttrDataType.ADT_FLOAT;}

        /// <summary>
        /// When the value is converting to string, the attribute should have a formal way and 
        /// localize NO float values. So it can be writes the value in the database 
        /// whithout problems.
        /// </summary>
        public override string ToFormal() 
        {
            // An undefined value is not caught here, so float.MinValue is written out as a number,
            // not as an empty string; "R" writes it so that it reads back as the undefined value.
            return m_fValue.ToString("R", CCEGlobFormat.format.p_numberFormatFormal);
        }

        public override CCEAttribute Copy() 
        {
            CCEFloatAttribute copyAttr = new CCEFloatAttribute(this.p_sName, this.p_fValue);
            if(copyAttr != null) 
                copyAttr.p_descList = this.p_descList;
            return copyAttr;
        }
    }
}
