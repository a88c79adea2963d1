using System;
using System.Drawing;
using System.Windows.Forms;

using CE.Form.FormHelper;
using CE.Form.ExtendedControl;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CMideVioForm.
	/// </summary>
	/// 

	public class CMideVioForm : System.Windows.Forms.Form, ICEFormEvent
	{
		public CMideVioForm( CMideVio basicElement )
		{
			Initialize( basicElement );
		}
		/// <summary>
		/// The steps run in this order so that each one can grow the width and height passed to the
		/// next. The form size is set last.
		/// </summary>
		private void Initialize( CMideVio basicElement )
		{
			int nWidth = 0;
			int nHeight = 0;

			InitializeElementControl( basicElement, ref nWidth, ref nHeight );
			InitializeButtons( ref nWidth, ref nHeight );
			InitializeForm( ref nWidth, ref nHeight );
		}
		private void InitializeElementControl( CMideVio basicElement, ref int nWidth, ref int nHeight )
		{
		}

		private void InitializeButtons( ref int nWidth, ref int nHeight )
		{
		}
		private void InitializeForm( ref int nWidth, ref int nHeight )
		{
			MinimizeBox = false;
			MaximizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;

			// Adds 14 pixels to each dimension, so content of 200x100 gives a 214x114 client area.
			ClientSize = new Size( nWidth + 14, nHeight + 14 );
		}

		public void OnClickButton( CCEButton btn, EventArgs e )
		{
			EButtonType bt = btn.p_btnType;
			switch( bt )
			{
				case EButtonType.BT_OK:
					break;
			}
		}
	}
}
