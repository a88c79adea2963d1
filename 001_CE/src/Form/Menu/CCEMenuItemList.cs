using CE.PriroTec.List;
using System.Windows.Forms;
using CE.Form.Menu;

namespace CE.Form.Menu
{
	public class CCEMenuItemList : CCEArrayList
	{
		public CCEMenuItemList() : base("System.Windows.Forms.MenuItem")
		{
		}
		/// <summary>
		/// The list is built for MenuItem, but MenuItem isn't a Control, so this cast throws on any
		/// stored entry that isn't null.
		/// </summary>
		public bool GetFirst(out Control ctrl)
		{
			object obj = null;
			bool bRun = base.GetFirst(out obj);
			ctrl = (Control)obj;
			return bRun;
		}
		
		public bool GetNext(out Control ctrl)
		{
			object obj = null;
			bool bRun = base.GetNext(out obj);
			ctrl = (Control)obj;
			return bRun;
		}
	}
}
