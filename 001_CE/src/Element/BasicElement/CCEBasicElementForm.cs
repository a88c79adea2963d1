/*
 * Shows one element through a CCEBasicElementControl, with OK and Cancel buttons below it, in a
 * fixed-size dialog. Initialize runs three steps in order, and each step grows the running width
 * and height: the element control first, then the buttons under it, then the client size with the
 * frame margin added on every side. Clicking OK saves the element control's data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.Form.FormHelper;
using CE.Form.ExtendedControl;
using CE.Form.ControlHelper;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementForm.
	/// </summary>
	/// 

	public class CCEBasicElementForm : System.Windows.Forms.Form, ICEFormEvent
	{
		private CCEBasicElementControl m_elemCtrl = null;

		public CCEBasicElementForm( CCEBasicElement basicElement )
		{
			Initialize( basicElement );
		}
		private void Initialize( CCEBasicElement basicElement )
		{
			int nWidth = 0;
			int nHeight = 0;

			InitializeElementControl( basicElement, ref nWidth, ref nHeight );
			InitializeButtons( ref nWidth, ref nHeight );
			InitializeForm( ref nWidth, ref nHeight );
		}
		/// <summary>
		/// The element's control sits 7 pixels in from the edges, the margin InitializeForm adds.
		/// </summary>
		private void InitializeElementControl( CCEBasicElement basicElement, ref int nWidth, ref int nHeight )
		{
			m_elemCtrl = new CCEBasicElementControl( basicElement );
			m_elemCtrl.Location = new Point( CCEControlHelper.FORM_FRAME_HORZ, CCEControlHelper.FORM_FRAME_VERT );
			Controls.Add( m_elemCtrl );
			nWidth = Math.Max( nWidth, m_elemCtrl.Width );
			nHeight += m_elemCtrl.Height;
		}

		/// <summary>
		/// OK and Cancel side by side, 7 pixels under the element control.
		/// </summary>
		private void InitializeButtons( ref int nWidth, ref int nHeight )
		{
			int nX = 7, nBtnHeight = 0;
			foreach( CCEButton btn in new CCEButton[] { new CCEButton( EButtonType.BT_OK ), new CCEButton( EButtonType.BT_CANCEL ) } )
			{
				// The buttons start 14 pixels below the running height, which at this point is the
				// element control's height. With a control 100 pixels high and buttons 23 pixels
				// high, the buttons sit at Y 114 and the height becomes 130.
				btn.Location = new Point( nX, nHeight + 14 );
				btn.Click += delegate( object sender, EventArgs e ) { OnClickButton( (CCEButton)sender, e ); };
				Controls.Add( btn );
				nX += btn.Width + 7;
				nBtnHeight = btn.Height;
			}
			// nX ends one gap past the last button. Two buttons 75 pixels wide give nX 171 and a
			// width of 157, which covers both buttons and the gap between them.
			nWidth = Math.Max( nWidth, nX - 14 );
			nHeight += 7 + nBtnHeight;
		}
		private void InitializeForm( ref int nWidth, ref int nHeight )
		{
			MinimizeBox = false;
			MaximizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;

			ClientSize = new Size( nWidth + 2 * CCEControlHelper.FORM_FRAME_HORZ, nHeight + 2 * CCEControlHelper.FORM_FRAME_VERT );
		}

		public void OnClickButton( CCEButton btn, EventArgs e )
		{
			EButtonType bt = btn.p_btnType;
			switch( bt )
			{
				// Only OK is handled; Cancel does nothing in this handler.
				case EButtonType.BT_OK:
					// The button itself closes the dialog with DialogResult.OK.
					m_elemCtrl.SaveData();
					break;
			}
		}
	}
}
