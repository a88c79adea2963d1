/*
 * MainMenu subclass that adds nothing to the standard Windows Forms menu.
 */
using System.Windows.Forms;

namespace CE.Form.Menu
{
	public class CCEMainMenu : MainMenu
	{
		public CCEMainMenu()
		{
		}
	}
}
