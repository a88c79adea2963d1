/*
 * Wraps one element control in a view form sized to fit it. The constructors store the optional
 * control handler and then call Initialize, which builds a CCEBasicElementControl, or a
 * COwnerDrawElementControl when the view description asks for owner drawing. Initialize places the
 * control at the top-left corner and sizes the form to it. UpdateData, SaveData, p_basicElement
 * and the BackColor setter all forward to that control and do nothing when no control was built.
 */
using System.Drawing;
using System.Windows.Forms;
using CE.Form;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementPanel.
	/// </summary>
	public class CCEBasicElementPanel:CBasicViewForm
	{
		private IBasicElementControlHandler		m_controlHandler = null;
		private CBasicElementControl			m_elemCtrl = null;

		public CCEBasicElementPanel(CCEBasicElement basicElement)
		{
			Initialize(basicElement);
		}

		public CCEBasicElementPanel(CCEBasicElement basicElement, IBasicElementControlHandler controlHandler)
		{
			// The handler must be stored before Initialize runs, because Initialize passes it to
			// the new control.
			m_controlHandler = controlHandler;
			Initialize(basicElement);
		}

		public CCEBasicElementPanel(CCEBasicElement basicElement,
									CCEElementViewDesc elemViewDesc, 
									IBasicElementControlHandler controlHandler)
		{
			m_controlHandler = controlHandler;
			Initialize(basicElement, elemViewDesc);
		}

		public CBasicElementControl p_elemCtrl
		{
			get{return m_elemCtrl;}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set 
			{
				base.BackColor = value;
				// Only the control and its direct children get the new color; controls nested
				// deeper keep theirs.
				if (p_elemCtrl != null)
				{
					p_elemCtrl.BackColor = this.BackColor;
					for (int i=0; i<p_elemCtrl.Controls.Count; i++)
						p_elemCtrl.Controls[i].BackColor = this.BackColor;
				}
			}
		}

		private void Initialize(CCEBasicElement basicElement)
		{
			if (basicElement != null)
			{
				m_elemCtrl = new CCEBasicElementControl(basicElement, m_controlHandler);
				m_elemCtrl.Location = new Point(0, 0);
				this.Controls.Add(m_elemCtrl);
			}
			SetClientSize();
		}

		private void Initialize(CCEBasicElement basicElement, CCEElementViewDesc elemViewDesc)
		{
			// Both the element and the view description are needed; if either is null, no control
			// is made and the form shrinks to 0 by 0.
			if (basicElement != null && elemViewDesc != null)
			{
				if (elemViewDesc.p_bOwnerDraw)
					m_elemCtrl = new COwnerDrawElementControl(basicElement, m_controlHandler, elemViewDesc);
				else
					m_elemCtrl = new CCEBasicElementControl(basicElement, m_controlHandler, elemViewDesc);
				m_elemCtrl.Location = new Point(0, 0);
				this.Controls.Add(m_elemCtrl);
			}
			SetClientSize();
		}

		private void SetClientSize()
		{
			if (m_elemCtrl != null)
				this.Size = m_elemCtrl.Size;
			else
				this.Size = new Size(0, 0);
		}

		public CCEBasicElement p_basicElement
		{
			get
			{
				if (p_elemCtrl == null) 
					return null;
				else
					return p_elemCtrl.p_basicElement;
			}
		}

		public void UpdateData()
		{
			if (p_elemCtrl != null)
			{
				p_elemCtrl.UpdateData();
			}
		}

		public void SaveData()
		{
			if (p_elemCtrl != null)
			{
				p_elemCtrl.SaveData();
			}
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint (pevent);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		}
	}
}
