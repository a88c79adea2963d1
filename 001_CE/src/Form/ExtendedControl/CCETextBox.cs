/*
 * Text box that shows the soft input panel on focus and hides it on leaving focus, through the
 * nearest CCEMainForm among its ancestors. On focus it selects all text when nothing is selected.
 * With no such ancestor, the panel calls fail and the exceptions are swallowed.
 */
using System;
using CE.Form;
using System.Windows.Forms;

namespace CE.Form.ExtendedControl
{
	public class CCETextBox : TextBox
	{
		#region private Variables
		private CCEMainForm  m_parentForm = null;
		#endregion

		#region public Constructor
		public CCETextBox() : base()
		{
		}
		#endregion

		#region protected Properties
		protected CCEMainForm p_parentForm
		{
			get
			{
				// The ancestor is searched until found and then cached; while none is found, each
				// read searches again.
				if (m_parentForm == null)
				{
					Control ctrl = this.Parent;
					bool bLoop = false;
					while (ctrl != null && !bLoop)
					{
						try
						{
							// A failed cast throws and is caught, so the walk moves on to the next
							// parent; success ends the loop.
							m_parentForm = (CCEMainForm)ctrl;
							bLoop = true;
						} catch (Exception)
						{
						}
						ctrl = ctrl.Parent;
					}
				}
				return m_parentForm;
			}
		}
		#endregion

		/// <summary>
		/// The device ignored the alpha of a colour; the desktop rejects or fades it, so it is dropped.
		/// </summary>
		public override System.Drawing.Color BackColor { get { return base.BackColor; } set { base.BackColor = System.Drawing.Color.FromArgb(255, value); } }
		public override System.Drawing.Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = System.Drawing.Color.FromArgb(255, value); } }

		#region protected Methods
		protected override void OnGotFocus(EventArgs e)
		{
			try
			{
				// Null when no CCEMainForm ancestor exists; the resulting exception is swallowed
				// and focus handling goes on.
				this.p_parentForm.ShowInputPanel();
			} catch (Exception)
			{
			}
			
			// mark all text, at once the focus is got
			if (SelectionLength == 0)
			{
				// Only when nothing is selected, so a selection made before focus is kept.
				SelectAll();
			}
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			try
			{
				this.p_parentForm.HideInputPanel();
			} catch (Exception)
			{
			}
			base.OnLostFocus(e);
		}
		#endregion
		
		#region public Methods
		public void ShowInputPanel()
		{
			try
			{
				this.p_parentForm.ShowInputPanel();
			} catch (Exception)
			{
			}
		}
		
		public void HideInputPanel()
		{
			try
			{
				this.p_parentForm.HideInputPanel();
			} catch (Exception)
			{
			}
		}
		#endregion
	   
	}
}
