/*
 * Defines the common base of typed attributes: each has a name, a value readable and writable as
 * text through p_sValue, a data type tag and an optional list of descriptions. Subclasses store
 * the real typed value and convert it to and from text. ToDisplay and ToFormal fall back to that
 * same text unless a subclass overrides them. SetDefaultValue reads the default text from the
 * description at the default-value index and passes it through p_sValue, so parsing follows each
 * subclass's rules.
 */
using System;

using CE.PriroTec.Format;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Localization;
using CE.PriroTec.ConvertHelper;

namespace CE.Element.Attribute
{
    public abstract class CCEAttribute
    {
        #region Class Members

        private string m_sName = "";
        // m_descList: enthaelt alle wichtigen Beschreibungen des Attributes:
        protected CCEAttributeDescList m_descList = null;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Default constructor. 
        /// </summary>
        public CCEAttribute()
        {
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CCEAttribute(string sName) 
        {
            p_sName = sName;
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CCEAttribute(string sName, CCEAttributeDesc attrDesc) 
        {
            p_sName = sName;
            AddAttributeDesc(ref attrDesc);
        }

        #endregion

        #region Properties values

        public string p_sName 
        {
            get{return m_sName;} 
            set{m_sName = value;}
        }
		/// <summary>
		/// Text form of the value; each subclass decides how text is parsed and which text stands
		/// for an undefined value.
		/// </summary>
		public abstract string p_sValue {get;set;} 
        
        #endregion

        #region Determine attribute datatype and setting defaults

        public enum EAttrDataType : int
        {
            ADT_NONE = 0,
            ADT_INT = 1,
            ADT_FLOAT = 2,
            ADT_DOUBLE = 3,
            ADT_DECIMAL = 4,
            ADT_DECIMAL_UNIT = 5,
            ADT_BOOL = 6,
            ADT_CHAR = 7,
            ADT_STRING = 8,
            ADT_DATETIME = 9,
            ADT_COUNTRY = 10
        }

        /// <summary>
        /// Each subclass returns its own fixed member of EAttrDataType.
        /// </summary>
        public abstract EAttrDataType DataType() ;

        public abstract CCEAttribute Copy();

        public virtual void SetDefaultValue() 
        {
            try 
            {
                CCEAttributeDesc attrDesc = null;
                GetAttributeDesc((int)CCEAttributeDesc.EATTR_DESC_INDEX.DI_DEFAULT_VALUE,
                                  out attrDesc);
                // If no description exists at that index, attrDesc is null and the resulting
                // exception is swallowed, leaving the current value unchanged.
                p_sValue = attrDesc.p_sDefault;
            }
            catch{}
        }

        #endregion
        
        #region Determine attribute description

        public CCEAttributeDescList p_descList 
        {
            get{return m_descList;} 
            set{m_descList = value;}
        }

        public int AddAttributeDesc(ref CCEAttributeDesc attrDesc)
        {
            int index = -1;
            
            // A null description is not stored and gives -1; otherwise the list's Add result is
            // returned.
            if(attrDesc == null)
                return index;

            if(m_descList == null) 
                m_descList = new CCEAttributeDescList();

            if(m_descList != null) 
                index = m_descList.Add(attrDesc);
            
            return index;
        }
        
        public bool GetAttributeDesc(int nIndex, out CCEAttributeDesc attrDesc)
        {
            attrDesc = null;
            if(m_descList != null) 
                attrDesc = (CCEAttributeDesc)m_descList.GetAt(nIndex);
            return (attrDesc != null);
        }

        #endregion

        #region Return value as a string in different format!

        /// <summary>
        /// Returns the value as a string formated for display in user interface (CE language format).
        /// </summary>
        public virtual string ToDisplay() 
        {
            return p_sValue;
        }

        /// <summary>
        /// Returns the value as a string formated in a formal way (standard culture info settings).
        /// </summary>
        public virtual string ToFormal() 
        {
            return p_sValue;
        }

        #endregion
    }
}
