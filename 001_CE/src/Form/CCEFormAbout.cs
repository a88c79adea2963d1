using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CE.PriroTec.Localization;
using CE.Form.ExtendedControl;
using CE.PriroTec.InfoAttribute;

namespace CE.Form
{
	#region public Delegates
	#endregion

	[aClass("FormAbout")]
	[aAuthor("Jon Sample")]
	public class CCEFormAbout : CCEDialogForm
	{
		#region private Variables
		private System.ComponentModel.Container m_components = null;
		private System.Windows.Forms.Form m_parentForm = null;
		private System.Windows.Forms.Label m_labProduct = null;

		private System.Windows.Forms.Button m_btnOk = null;
		private System.Windows.Forms.PictureBox m_picLogo = null;
		#endregion

		#region public Constructor
		public CCEFormAbout()
		{
			InitializeComponent();
		}

		public CCEFormAbout(System.Windows.Forms.Form parentForm)
		{
			m_parentForm = parentForm;
			InitializeComponent();
		}
		#endregion

		#region public Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(m_components != null)
				{
					m_components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region private Methods
		/// <summary>
		/// Children are created before the Initialize helpers run, which need m_btnOk already in
		/// place.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_labProduct	= new System.Windows.Forms.Label();
			this.m_btnOk		= new CCEButton(EButtonType.BT_OK);
			this.m_picLogo		= new System.Windows.Forms.PictureBox();

			this.ClientSize	= new System.Drawing.Size(500, 300);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			InitializeLogo();
			InitializeProduct();
			InitializeButton();

			this.Controls.Add(m_picLogo);
			this.Controls.Add(m_btnOk);
			this.Controls.Add(m_labProduct);

			this.Text = "About " ;
		}

		private void InitializeLogo()
		{
		}

		private string GetCopyright()
		{
			string sCopyright = "";

			return sCopyright;
		}

		private void InitializeProduct()
		{
		}

		private void InitializeButton()
		{
			// Uses the outer Width, not ClientSize, to centre, so the border shifts it slightly;
			// 10 pixels up from the bottom.
			this.m_btnOk.Location = new Point((this.Width / 2) - (this.m_btnOk.Width / 2), this.ClientSize.Height - this.m_btnOk.Height - 10);
			this.m_btnOk.Click += new EventHandler(this.OnOK);

		}
		#endregion
		#region public Handlers
		private void OnOK(object sender, EventArgs e)
		{
			// Closes the dialog from the OK button.
			this.Close();
		}
		#endregion
	}
}
