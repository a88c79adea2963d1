/*
 * Fills a list box with the names of an element and all its descendants, one line each in
 * depth-first order. Each line is prefixed by the string CCEStringHelper.Fill builds from '-' and
 * the element's depth.
 */
using System.Windows.Forms;
using CE.Element.Attribute;
using CE.PriroTec.XMLHelper;
using CE.PriroTec.StringHelper;
using CE.PriroTec.List;


namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEElementListBox.
	/// </summary>
	public class CCEElementListBox: System.Windows.Forms.ListBox
	{
		private CCEBasicElement						m_rootElement = null;

		public CCEElementListBox()
		{
		}

		public CCEElementListBox(CCEBasicElement rootElement)
		{
			m_rootElement = rootElement;

			int							nLevel = 0;

			Initialize(m_rootElement, ref nLevel);
		}

		/// <summary>
		/// Appends to Items without clearing them, so a second call adds a second copy. rnLevel is
		/// raised before each child and lowered after it, so it holds the caller's value again on
		/// return.
		/// </summary>
		public void Initialize(CCEBasicElement rootElement, ref int rnLevel)
		{
			if (rootElement != null)
			{
				string						sSpace = "";
				CCEBasicElement				childElement = null;

				CCEStringHelper.Fill(out sSpace, '-', rnLevel);
				this.Items.Add(sSpace + " " + rootElement.p_sName);

				rootElement.p_childElementList.GetFirst(out childElement);
				while (childElement != null)
				{
					rnLevel++;
					Initialize(childElement, ref rnLevel);
					rootElement.p_childElementList.GetNext(out childElement);
					rnLevel--;
				}
			}
		}
	}
}
