using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
	/// <summary>
	/// defines the author tag
	/// </summary>
	[aAuthor("Alex Norden")]
	[aClass("CBasicControl")]
	/// <summary>
	/// Summary description for CBasicControl.
	/// </summary>
	public partial class CBasicControl : System.Windows.Forms.Control
	{
		#region static
		/// <summary>
		/// stretched background image taken from the view form
		/// </summary>
		public static Bitmap m_bgImage_S = null;
		#endregion

		#region p_Variables
		/// <summary>
		/// The device ignored the alpha of a colour; the desktop rejects or fades it, so it is dropped.
		/// </summary>
		public override Color BackColor { get { return base.BackColor; } set { base.BackColor = Color.FromArgb(255, value); } }
		public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = Color.FromArgb(255, value); } }

		public virtual bool p_bTransparent
		{
			get{return m_bTransparent;}
			set{m_bTransparent = value;}
		}

		public System.Drawing.Point p_locToMainForm
		{
			get
			{
				// The location is recomputed on each read, so it follows moves of the control or
				// its parents.
				SetLocToMainForm();
				return m_locToMainForm;
			}
		}
		#endregion

		/// <summary>
		/// defines to use a drawn picture has control
		/// </summary>
		private bool m_bTransparent = true;

		/// <summary>
		/// has the location to the main form
		/// </summary>
		protected System.Drawing.Point m_locToMainForm = System.Drawing.Point.Empty;

		#region Constructor
		public CBasicControl()
		{
		}
		#endregion

		/// <summary>
		/// offset of this control inside the client area of its top-level form
		/// </summary>
		protected void SetLocToMainForm()
		{
			System.Drawing.Point loc = System.Drawing.Point.Empty;
			for(Control ctrl = this; ctrl != null && !(ctrl is System.Windows.Forms.Form); ctrl = ctrl.Parent)
				loc.Offset(ctrl.Location);
			m_locToMainForm = loc;
		}

		#region Controlfunctions
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// draw bg image at stretches mode
			m_bgImage_S = CBasicViewForm.m_bgImageStretched_S;

			if( p_bTransparent )
				DrawBgImage(e.Graphics);

			base.OnPaint (e);
		}

		/// <summary>
		/// skips the background painting in transparent mode
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			// In transparent mode the background is skipped because OnPaint covers the whole area
			// with the form image.
			if( p_bTransparent )
				return;

			base.OnPaintBackground (e);
		}
		#endregion
		

		#region DrawBgImage
		/// <summary>
		/// Draws the bg image for this control
		/// </summary>
		/// <param name="g"></param>
		protected virtual void DrawBgImage(Graphics g)
		{
			// create tmp bitmap
			Bitmap bmpMain = null;
			Graphics gMain = null;

			// Painting into an off-screen bitmap first puts the whole background on screen in one
			// draw.
			bmpMain = new Bitmap(ClientSize.Width, ClientSize.Height);
			gMain = Graphics.FromImage(bmpMain);
			// The back color shows where the form image does not reach or is missing.
			gMain.Clear(BackColor);

			try
			{
				// draw image from main form
				if( m_bgImage_S != null )
				{
					ImageAttributes imageAttr = new ImageAttributes();
					// The part of the form image under this control is copied 1:1, so the control
					// looks see-through over the form.
					gMain.DrawImage(m_bgImage_S, 
									new Rectangle(0,0,ClientSize.Width, ClientSize.Height), 
									p_locToMainForm.X,p_locToMainForm.Y,
									ClientSize.Width, ClientSize.Height,
									GraphicsUnit.Pixel,
									imageAttr);
					imageAttr.Dispose();
				}
			}
			catch(Exception )
			{
			}

			// copy it to this control
			g.DrawImage(bmpMain, 0, 0);
			gMain.Dispose();
			bmpMain.Dispose();
		}
		#endregion
	}
}
