/*
 * Holds the element a menu belongs to, read through p_basicElement, and offers OnMenuItemNew as an
 * empty virtual handler for subclasses to fill.
 */
using System;
using System.Windows.Forms;
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	public class CCEBasicElementMenu
	{
		private CCEBasicElement			m_basicElement = null;

		public CCEBasicElementMenu(CCEBasicElement basicElement)
		{
			m_basicElement = basicElement;
		}

		public CCEBasicElement p_basicElement
		{
			get{return m_basicElement;}
		}

		protected virtual void OnMenuItemNew(object sender, EventArgs evtArg)
		{

		}

	}
}
