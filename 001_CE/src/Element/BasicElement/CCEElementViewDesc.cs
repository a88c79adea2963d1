/*
 * Holds how an element is shown: a name, a long name, an owner-draw flag that makes
 * CCEBasicElementPanel build a COwnerDrawElementControl, and lists of attribute descriptions and
 * child names. The lists are created with the object and have no setters, so callers fill them in
 * place.
 */
using CE.Element.Attribute;
using CE.PriroTec;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEElementViewDesc.
	/// </summary>
	[aClass("CCEElementViewDesc")]
	[aAuthor("Jan Sample")]
	public class CCEElementViewDesc
	{
		private string						m_sName = null;
		private string						m_sLongname = null;
		private bool						m_bOwnerDraw = false;

		private CCEAttributeDescList		m_attrDescList = new CCEAttributeDescList();
		private CCEElementNameList			m_elemChildNameList = new CCEElementNameList();

		public CCEElementViewDesc()
		{
		}

		public string p_sName
		{
			get{return m_sName;}
			set{m_sName = value;}
		}

		public string p_sLongname
		{
			get{return m_sLongname;}
			set{m_sLongname = value;}
		}

		public bool p_bOwnerDraw
		{
			get{return m_bOwnerDraw;}
			set{m_bOwnerDraw = value;}
		}

		public CCEAttributeDescList p_attrDescList
		{
			get{return m_attrDescList;}
		}

		public CCEElementNameList p_elemChildNameList
		{
			get{return m_elemChildNameList;}
		}
	}
}
