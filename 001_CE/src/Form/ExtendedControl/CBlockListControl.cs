/*
 * List control with items in a CBlockListItemControl on the left and a column of buttons on the
 * right, with up at the top and down at the bottom. The selected index lives here. Setting it
 * moves the item control to that item and repaints. The up and down buttons step the index, and
 * item clicks report back through IItemControlHandler.OnClick. Button images can widen and
 * heighten the column, and any size change re-lays out the item area and the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.Form.ControlHelper;

namespace CE.Form.ExtendedControl
{
	#region public Delegates
	#endregion	
		
	[CE.PriroTec.InfoAttribute.aClass("CBlockListControl")]
	[CE.PriroTec.InfoAttribute.aAuthor("Jon Sample")]
	public class CBlockListControl : CBasicControl, IItemControlHandler
	{
		#region private consts
		/// <summary>
		/// Gap in pixels between the item area and the button column.
		/// </summary>
		private const int c_nHorzSpaceScrollbar = 2;
		#endregion		
	
		#region public Properties
		public System.Drawing.Bitmap p_imageButtonUp
		{
			get
			{
				if (m_btnUp != null)
				{
					return m_btnUp.p_image;
				}
				return null;
			}
			set
			{
				if (m_btnUp != null)
				{
					m_btnUp.p_image = value;
					// Only grows the scroll area: a smaller image later never shrinks it, and no
					// image leaves it as it is.
					if (value == null) return;
					// Example: with the default 10x10 and a 16x12 image, the column becomes 16
					// wide and each button 12 high.
					m_nScrollbarWidth = System.Math.Max(m_nScrollbarWidth, m_btnUp.p_image.Width);
					m_nScrollbarHeight = System.Math.Max(m_nScrollbarHeight, m_btnUp.p_image.Height);
					UpdatePosition();
				}
			}
		}

		public System.Drawing.Bitmap p_imageButtonDown
		{
			get
			{
				if (m_btnDown != null)
				{
					return m_btnDown.p_image;
				}
				return null;
			}
			set
			{
				if (m_btnDown != null)
				{
					m_btnDown.p_image = value;
					if (value == null) return;
					m_nScrollbarWidth = System.Math.Max(m_nScrollbarWidth, m_btnDown.p_image.Width);
					m_nScrollbarHeight = System.Math.Max(m_nScrollbarHeight, m_btnDown.p_image.Height);
					UpdatePosition();
				}
			}
		}

		public int p_nItemHeight
		{
			get
			{
				if (m_itemControl != null)
				{
					return m_itemControl.p_nItemHeight;
				}
				// Reports 0 until an item control exists.
				return 0;
			}
			set
			{
				if (m_itemControl != null)
				{
					m_itemControl.p_nItemHeight = value;
					UpdatePosition();
				}
			}
		}

		public int p_nSelected
		{
			get
			{
				return m_nSelected;
			}
			set
			{
				if (m_itemControl != null)
				{
					// Out-of-range values are ignored. At index 0, pressing up asks for -1, and
					// the selection stays at 0.
					if (value >= 0 && value < m_itemControl.Controls.Count)
					{
						m_nSelected = value;
						m_itemControl.MoveItemControls(m_nSelected);
						Refresh();
					}
				}
			}
		}

		public CExtendedListItemControl p_selItem
		{
			get
			{
				if (m_itemControl != null)
				{
					// The default of -1 yields null.
					if (m_nSelected >= 0 && m_nSelected < m_itemControl.Controls.Count)
					{
						return (CExtendedListItemControl)m_itemControl.Controls[m_nSelected];
					}
				}
				return null;
			}
		}
		#endregion
		
		#region private Variables
		/// <summary>
		/// Width of the button column and height of each arrow button, 10 px until images enlarge
		/// them.
		/// </summary>
		private int m_nScrollbarWidth = 10, m_nScrollbarHeight = 10;
		private CCEButton m_btnOk = null;
		private CImageButton m_btnUp = null;
		private CImageButton m_btnDown = null;
		private CBlockListItemControl m_itemControl = null;
		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		private int m_nSelected = -1;
		#endregion
		
		#region public Methods
		public CBlockListControl()
		{
			Initialize();
		}
		
		public void Clear()
		{
			if (m_itemControl != null)
			{
				m_itemControl.Clear();
			}
			// The selection is reset together with the items.
			m_nSelected = -1;
		}
		
		public void Add(string sText)
		{
			if (m_itemControl != null)
			{
				m_itemControl.Add(sText);
			}
		}
		
		public void Add(string[] arrText, object tag)
		{
			if (m_itemControl != null)
			{
				m_itemControl.Add(arrText, tag);
			}
		}
		#endregion
		
		#region private Methods
		private void Initialize()
		{
			// The item control comes first so it is added to Controls before the buttons.
			CreateItemControl();
			CreateScrollbar();
		}

		public override System.Drawing.Color BackColor 
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if (m_itemControl != null)
				{
					// Keeps the item area the same colour as the list.
					m_itemControl.BackColor = this.BackColor;
				}
			}
		}

		private void CreateScrollbar()
		{
			m_btnUp = new CImageButton();
			m_btnDown = new CImageButton();

			if (m_btnOk != null)
			{
				m_btnOk.Click += new System.EventHandler(this.OnBtnOk);
				this.Controls.Add(m_btnOk);
			}
			if (m_btnUp != null)
			{
				m_btnUp.Click += new System.EventHandler(this.OnBtnUp);
				this.Controls.Add(m_btnUp);
			}
			if (m_btnDown != null)
			{
				m_btnDown.Click += new System.EventHandler(this.OnBtnDown);
				this.Controls.Add(m_btnDown);
			}
			SetPositionScrollbar();
		}
		
		public void CreateItemControl()
		{
			if (m_itemControl == null)
			{
				// p_nItemHeight reads 0 here, because m_itemControl is still null. The width
				// leaves room for the button column and gap, e.g. 240-10-2 = 228.
				m_itemControl = new CBlockListItemControl(this.ClientSize.Width - m_nScrollbarWidth - c_nHorzSpaceScrollbar, this.p_nItemHeight, this);
			}
			SetPositionItemControl();
			this.Controls.Add(m_itemControl);
		}
		
		private void UpdatePosition()
		{
			SetPositionItemControl();
			SetPositionScrollbar();
		}
		
		protected override void OnResize(System.EventArgs e)
		{
			// Layout is updated before the base raises the Resize event.
			UpdatePosition();
			base.OnResize(e);
		}
		
		private void SetPositionItemControl()
		{
			if (m_itemControl != null)
			{
				m_itemControl.Location = new Point(0,0);
				// Fills the full height and everything left of the column and gap.
				m_itemControl.Size = new Size(this.ClientSize.Width - m_nScrollbarWidth - c_nHorzSpaceScrollbar, this.ClientSize.Height);
			}
		}
		
		private void SetPositionScrollbar()
		{
			if (m_btnUp != null)
			{
				m_btnUp.Location = new Point(this.ClientSize.Width - m_nScrollbarWidth, 0);
				m_btnUp.Size = new Size(m_nScrollbarWidth, m_nScrollbarHeight);
			}
			if (m_btnDown != null)
			{
				// Bottom-right corner, so up and down frame the column.
				m_btnDown.Location = new Point(this.ClientSize.Width - m_nScrollbarWidth, this.ClientSize.Height - m_nScrollbarHeight);
				m_btnDown.Size = new Size(m_nScrollbarWidth, m_nScrollbarHeight);			
			}
			if (m_btnOk != null)
			{
				// At least one item high and centred vertically. For a client height of 200 and
				// items 30 high, it sits at y = 100-15 = 85.
				int height = System.Math.Max(m_btnOk.Height, this.p_nItemHeight);
				m_btnOk.Size = new Size(m_nScrollbarWidth, height);
				m_btnOk.Location = new Point(this.ClientSize.Width - m_nScrollbarWidth, this.ClientSize.Height / 2 - (height / 2));
			}
		}
		#endregion
		
		#region public Handlers
		protected virtual void OnBtnOk(object sender, System.EventArgs e)
		{
		}
		
		protected virtual void OnBtnUp(object sender, System.EventArgs e)
		{
			// Stepping past either end is dropped by the p_nSelected setter.
			this.p_nSelected -= 1;
		}
		
		protected virtual void OnBtnDown(object sender, System.EventArgs e)
		{
			this.p_nSelected += 1;
		}
        #endregion
		
		#region IItemControlHandler Members
		public void OnClick(System.Windows.Forms.Control ctrl)
		{
			if (ctrl != null)
			{
				// A control not in the list gives an index the setter rejects, so the selection
				// stays.
				this.p_nSelected = m_itemControl.IndexOf(ctrl);
			}
		}

		#endregion
	}
}
