/*
 * Control list over CCEArrayList: the base receives the Control type name, and GetFirst/GetNext
 * cast each stored object back to Control.
 */
using CE.PriroTec.List;
using System.Windows.Forms;

namespace CE.Form.ExtendedControl
{
	public class CBasicControlList : CCEArrayList
	{
		#region public Constructor
		public CBasicControlList() : base("System.Windows.Forms.Control")
		{
		}
		#endregion
		
		#region public Methods
		public bool GetFirst(out Control ctrl)
		{
			object obj = null;
			bool bRun = base.GetFirst(out obj);
			// A null object casts to a null control; the returned flag is the base's.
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
		#endregion
	}
}
