/*
 * Owner-drawn button that paints into an offscreen bitmap and copies it to the screen in one step.
 * Each paint clears to the back colour, or light grey while pushed. It then draws the image
 * centred with its top-left pixel colour keyed out, the caption centred on top, and a black frame
 * when pushed. When the static p_fTransKoeff is above zero, the image is first blended by
 * CImageHelper with m_bgImage_S at p_locToMainForm. The static colour and coefficient are shared
 * by every button. Mouse down and up toggle the pushed state and repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.ImageHelper;
using CE.PriroTec.Localization;

namespace CE.Form.ExtendedControl
{
	#region public Delegates
	#endregion

	[aAuthor("Jon Sample")]
	[aClass("CImageButton")]
	public class CImageButton : CBasicControl
	{
		#region public Global Variables
		/// <summary>
		/// Shared default back colour, read in Initialize, so changing it affects only buttons
		/// created afterwards.
		/// </summary>
		private static Color m_bgColor_S = System.Drawing.Color.White;
		#endregion
		
		#region private Variables
		private bool m_bPushed;
		private Bitmap m_bmpOffscreen;
		private Bitmap m_image;
		private Bitmap m_imageDisabled;
		/// <summary>
		/// Shared by every button; 0 turns blending off.
		/// </summary>
		private static float m_fTransKoeff = 0.0f;
        /// <summary>
        /// Image chosen or made by the last paint.
        /// </summary>
        private System.Drawing.Bitmap m_imgButton = null;
		#endregion
		#region protected Variables
		/// <summary>
		/// Default type with no caption.
		/// </summary>
		protected EButtonType m_btnType = EButtonType.BT_USERDEFINED;
		#endregion
		#region public Properties
		public static Color p_bgColor_S
		{
			get
			{
				return m_bgColor_S;
			}
			set
			{
				m_bgColor_S = value;
			}
		}
		
		public Bitmap p_image
		{
			get
			{
				return m_image;
			}
			set
			{
				m_image = value;
			}
		}

		public Bitmap p_imageDisabled
		{
			get
			{
				return m_imageDisabled;
			}
			set
			{
				m_imageDisabled = value;
			}
		}

		public static float p_fTransKoeff
		{
			get
			{
				return m_fTransKoeff;
			}
			set
			{
				m_fTransKoeff = value;
			}
		}
		#endregion

		#region public Constructors
		public CImageButton()
		{
			this.p_bTransparent	= false;
			Initialize();
		}
		
		public CImageButton(EButtonType btnType)
		{
			this.p_bTransparent		= false;
			m_btnType				= btnType;
			Initialize();
		}
		#endregion
		#region protected Methods
		protected void Initialize()
		{
			m_bPushed					= false;
			// 21x21 until resized.
			base.Size					= new Size(21, 21);
			BackColor					= m_bgColor_S;
			// Bold form of the current font and size.
			Font						= new Font(Font.Name, Font.Size, FontStyle.Bold);
			
			
			// BT_USERDEFINED and any type without a case keep an empty caption.
			switch(m_btnType)
			{
				case EButtonType.BT_OK:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Ok");
					break;
				}
				case EButtonType.BT_CANCEL:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Cancel");
					break;
				}
				case EButtonType.BT_HELP:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Help");
					break;
				}
				case EButtonType.BT_CLOSE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Close");
					break;
				}
				case EButtonType.BT_CONTINUE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Continue");
					break;
				}
				case EButtonType.BT_BACK:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Back");
					break;
				}
				case EButtonType.BT_DETAIL:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Detail");
					break;
				}
				case EButtonType.BT_ADD:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Add");
					break;
				}
				case EButtonType.BT_SEARCH:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Search");
					break;
				}
				case EButtonType.BT_NEW:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_New");
					break;
				}
				case EButtonType.BT_REMOVE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Remove");
					break;
				}
				case EButtonType.BT_NAVIGATE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Navigate");
					break;
				}
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics	grfx = null;
			
            // The offscreen bitmap always matches the client size.
            if (m_bmpOffscreen == null || m_bmpOffscreen.Size != this.ClientSize)
            {
                // Made at the first client size and again after each resize.
                if (m_bmpOffscreen != null) m_bmpOffscreen.Dispose();
                m_bmpOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            }
            grfx = Graphics.FromImage(m_bmpOffscreen);
			
			if (!m_bPushed)
			{
           		grfx.Clear(BackColor);
			} else
			{
           		grfx.Clear(Color.LightGray);
			}

			// Blending ignores Enabled and p_imageDisabled. Without m_image, a block of the back
			// colour in client size is blended instead.
			if (p_fTransKoeff > 0.0f)
			{
				// The bitmap made for the last paint is released; the button's own images stay.
				if (m_imgButton != null && m_imgButton != m_image && m_imgButton != m_imageDisabled)
					m_imgButton.Dispose();
				if (m_image != null)
				{
					m_imgButton = CImageHelper.CreateTransparentBitmap(m_image, m_bgImage_S, p_locToMainForm, m_fTransKoeff);
				} else
				{
					m_imgButton = CImageHelper.CreateTransparentBitmap(BackColor, this.ClientSize, m_bgImage_S, p_locToMainForm, m_fTransKoeff);
				}
			} else
			{
				// Disabled buttons fall back to m_image when no disabled image is set.
				if (this.Enabled)
				{
					m_imgButton = m_image;
				} else
				{
					if (m_imageDisabled != null)
					{
						m_imgButton = m_imageDisabled;
					} else
					{
						m_imgButton = m_image;
					}
				}
			}
			
			if (m_imgButton != null)
			{
				// Integer centring: a 16x16 image in a 21x21 button gets offsets of 2.
				int offsetX = (this.Width - m_imgButton.Width) / 2;
				int offsetY = (this.Height - m_imgButton.Height) / 2;
				Rectangle r;
				if (!m_bPushed)
				{
					r			= new Rectangle(offsetX, offsetY, m_imgButton.Width, m_imgButton.Height);
				} else
				{
					// Pushed, the image shifts 1 px right and down.
					r			= new Rectangle(offsetX + 1, offsetY + 1, m_imgButton.Width, m_imgButton.Height);
				}
				System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
				// Pixels matching the image's top-left pixel are left undrawn, so that colour acts
				// as transparency.
				attr.SetColorKey(this.BackgroundImageColor(m_imgButton), this.BackgroundImageColor(m_imgButton));
				grfx.DrawImage(m_imgButton, r, 0, 0, m_imgButton.Width, m_imgButton.Height, GraphicsUnit.Pixel, attr);
				attr.Dispose();
			}

			if (this.Text.Length > 0)
			{
				SolidBrush sb = new SolidBrush(ForeColor);
			
				// Get the size of string.
				SizeF sizef = new SizeF();
				sizef = grfx.MeasureString(this.Text, this.Font);
			
				// Define the bounds of string.
				float h		= sizef.Height/2;
				float w		= sizef.Width/2;
				int l		= base.ClientSize.Height/2;
				int c		= base.ClientSize.Width/2;
			
				RectangleF	 rectFLine = new RectangleF(c - w, l - h , sizef.Width, sizef.Height);
				grfx.DrawString(this.Text, this.Font, sb, rectFLine);
				sb.Dispose();
			}
			
			if (m_bPushed)
			{
				Rectangle clientRect = base.ClientRectangle;
				// One pixel less so the frame's right and bottom edges land inside the bitmap.
				clientRect.Width -= 1;
				clientRect.Height -= 1;
				using (Pen pen = new Pen(Color.Black))
					grfx.DrawRectangle(pen, clientRect);
			}

			// Copying the finished bitmap at once avoids drawing the steps on screen.
			e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
			grfx.Dispose();

			base.OnPaint(e);
		}
		
		/// <summary>
		/// OnPaint clears and covers the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//			Do NOT use e.Graphics here, because this is a transparent and flickering control.
		}
		#endregion
		#region private Handler
		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_bPushed			= true;
			// Taking focus on press moves it from the previous control.
			this.Focus();
			this.Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_bPushed			= false;
			this.Invalidate();
			base.OnMouseUp(e);
		}
		#endregion
		#region private Methods
		private Color BackgroundImageColor(Image image)
		{
			// get the bg color for the image
			return ((Bitmap)image).GetPixel(0, 0);
		}

		/// <summary>
		/// Repaints so the disabled image shows; the base handler passes the state on to the window.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.Refresh();
		}
		#endregion

	}
}
