/*
 * Holds the root of an element tree together with the description manager used to create elements.
 * Both properties only store and return their values, and subclasses such as the XML tree fill the
 * root using the manager.
 */
using CE.Element.Attribute;
using CE.PriroTec.StringHelper;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementTree.
	/// </summary>
	public class CCEBasicElementTree
	{
		private CCEBasicElement						m_rootElement = null;
		private CCEElementDescManager				m_elemDescManager = null;

		public CCEBasicElementTree()
		{
		}

		public CCEBasicElementTree(CCEBasicElement rootElement)
		{
			this.p_rootElement = rootElement;
		}

		public CCEBasicElement p_rootElement
		{
			get
			{
				return m_rootElement;
			}
			set
			{
				m_rootElement = value;
			}
		}

		public CCEElementDescManager p_elemDescManager
		{
			get
			{
				return m_elemDescManager;
			}
			set
			{
				m_elemDescManager = value;
			}
		}
	}
}
