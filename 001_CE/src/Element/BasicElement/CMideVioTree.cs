using CE.Element.Attribute;
using CE.PriroTec.StringHelper;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CMideVioTree.
	/// </summary>
	public class CMideVioTree
	{
		/// <summary>
		/// Root of the element tree; null means an empty tree.
		/// </summary>
		private CMideVio						m_rootElement = null;
		/// <summary>
		/// Looks up element descriptions when a tree is loaded; CMideVioXmlTree needs it to
		/// create elements.
		/// </summary>
		private CCEElementDescManager				m_elemDescManager = null;

		public CMideVioTree()
		{
		}

		public CMideVioTree(CMideVio rootElement)
		{
			this.p_rootElement = rootElement;
		}

		public CMideVio p_rootElement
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
