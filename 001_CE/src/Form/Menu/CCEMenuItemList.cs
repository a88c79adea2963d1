/*
 * Menu item list over CCEArrayList: the base receives the MenuItem type name, and GetFirst/GetNext
 * cast each stored object back to MenuItem.
 */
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
		public bool GetFirst(out MenuItem item)
		{
			object obj = null;
			bool bRun = base.GetFirst(out obj);
			// A null object casts to a null item; the returned flag is the base's.
			item = (MenuItem)obj;
			return bRun;
		}
		
		public bool GetNext(out MenuItem item)
		{
			object obj = null;
			bool bRun = base.GetNext(out obj);
			item = (MenuItem)obj;
			return bRun;
		}
	}
}
