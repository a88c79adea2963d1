/*
 * Button list over CCEArrayList: the base receives the CCEButton type name, and GetFirst/GetNext
 * cast each stored object back to CCEButton.
 */
using CE.PriroTec.List;
using CE.Form.ExtendedControl;
using System.Windows.Forms;

namespace CE.Form.ExtendedControl
{
	public class CCEButtonList : CCEArrayList
	{
		#region public Constructor
		public CCEButtonList() : base("CE.Form.ExtendedControl.CCEButton")
		{
		}
		#endregion
		
		#region public Methods
		public bool GetFirst(out CCEButton ctrl)
		{
			object obj = null;
			bool bRun = base.GetFirst(out obj);
			// A null object casts to a null button; the returned flag is the base's.
			ctrl = (CCEButton)obj;
			return bRun;
		}
		
		public bool GetNext(out CCEButton ctrl)
		{
			object obj = null;
			bool bRun = base.GetNext(out obj);
			ctrl = (CCEButton)obj;
			return bRun;
		}
		#endregion
	}
}
