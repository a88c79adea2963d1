/*
 * Form that adds nothing to the standard Windows Forms form; the about dialog derives from it.
 */
using System.Windows.Forms;

namespace CE.Form
{
	public class CCEDialogForm : System.Windows.Forms.Form
	{
		#region public Constructors
		public CCEDialogForm()
		{
		}
		#endregion
	}
}
