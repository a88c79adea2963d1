using System;

using CE.PriroTec.List;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CBasicAttrControlList.
	/// </summary>
	[aAuthor("John Doe")]
	[aClass("CBasicAttrControlList")]
	public class CBasicAttrControlList : CCEArrayList
	{
        /// <summary>
        /// The type name must include the namespace for Type.GetType to resolve it. If it does not
        /// resolve, the list accepts any object.
        /// </summary>
        public CBasicAttrControlList() : base("CE.Attribute.CBasicAttrControl") {}
        /// <summary>
        /// Getting the first attribute control in the list. Returns null if no attr ctrl exists.
        /// </summary>
        public bool GetFirst(out CBasicAttrControl attrCtrl)
        {
            Object obj = null;
            bool bRet = base.GetFirst(out obj);
            // The cast accepts null. A non-null entry that is not a CBasicAttrControl throws
            // InvalidCastException.
            attrCtrl = (CBasicAttrControl)obj;
            return bRet;
        }

        /// <summary>
        /// Getting the next attribute control in the list. Returns null if no attr ctrl exists.
        /// </summary>
        public bool GetNext(out CBasicAttrControl attrCtrl)
        {
            Object obj = null;
            bool bRet = base.GetNext(out obj);
            attrCtrl = (CBasicAttrControl)obj;
            return bRet;
        }

	}
}
