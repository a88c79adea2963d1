/*
 * Menu item carrying an arbitrary tag object. When set, the tag's text is appended to the item's
 * ToString after "; "; when null, ToString is the base text.
 */
using System.Windows.Forms;

namespace CE.Form.Menu
{
	public class CCEMenuItem : MenuItem
	{
		private object	m_tag			= null;		
		
		public CCEMenuItem()
		{
		}

		public object p_tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value;
			}
		}
		
		public override string ToString()
		{
			if (m_tag != null)
			{
				return base.ToString() + "; " + m_tag.ToString();
			} else
			{
				return base.ToString();
			}
		}
	}
}
