using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		/// <summary>
		/// The calling program's assembly, for version and copyright.
		/// </summary>
		private Assembly m_assembly = null;
		#endregion

		#region public Constructor
		/// <summary>
		/// NoInlining keeps this constructor as its own stack frame, so GetCallingAssembly reports
		/// the assembly that created the dialog and not an inlined caller's.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CCEFormAbout()
		{
			m_assembly = Assembly.GetCallingAssembly();
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CCEFormAbout(System.Windows.Forms.Form parentForm)
		{
			// Without a parent the logo stays empty and the product name is an empty string, so
			// the title is just "About ".
			m_parentForm = parentForm;
			m_assembly = Assembly.GetCallingAssembly();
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
		/// Order matters: ClientSize is set before the Initialize helpers compute positions from
		/// it, and m_btnOk is created first because InitializeProduct reads its Height.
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

			this.Text = "About " + GetProduct();
		}

		/// <summary>
		/// The parent form's caption names the product.
		/// </summary>
		private string GetProduct()
		{
			return m_parentForm != null ? m_parentForm.Text : "";
		}

		/// <summary>
		/// The parent form's icon, at the top left.
		/// </summary>
		private void InitializeLogo()
		{
			if (m_parentForm != null)
				this.m_picLogo.Image = m_parentForm.Icon.ToBitmap();
			this.m_picLogo.Location = new Point(10, 10);
			this.m_picLogo.Size = new Size(32, 32);
			this.m_picLogo.SizeMode = PictureBoxSizeMode.StretchImage;
		}

		private string GetCopyright()
		{
			string sCopyright = "";
			object[] arrAttr = m_assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
			if (arrAttr.Length > 0)
				sCopyright = ((AssemblyCopyrightAttribute)arrAttr[0]).Copyright;
			return sCopyright;
		}

		/// <summary>
		/// Product, version and copyright, right of the logo and above the button.
		/// </summary>
		private void InitializeProduct()
		{
			this.m_labProduct.Text = GetProduct() + "\r\nVersion " + m_assembly.GetName().Version + "\r\n" + GetCopyright();
			// The x of 52 is the logo's 10 px margin, its 32 px width and a 10 px gap.
			this.m_labProduct.Location = new Point(52, 10);
			// The width minus 62 leaves a 10 px right margin. With the 500x300 client area and a
			// button 23 px high, the label is 438 wide and 300-23-30 = 247 high.
			this.m_labProduct.Size = new Size(this.ClientSize.Width - 62, this.ClientSize.Height - this.m_btnOk.Height - 30);
		}

		private void InitializeButton()
		{
			// Centred on the form's outer Width and placed 10 px above the bottom of the client
			// area.
			this.m_btnOk.Location = new Point((this.Width / 2) - (this.m_btnOk.Width / 2), this.ClientSize.Height - this.m_btnOk.Height - 10);
			this.m_btnOk.Click += new EventHandler(this.OnOK);

		}
		#endregion
		#region public Handlers
		private void OnOK(object sender, EventArgs e)
		{
			// The button also carries DialogResult.OK from its BT_OK type.
			this.Close();
		}
		#endregion
	}
}
