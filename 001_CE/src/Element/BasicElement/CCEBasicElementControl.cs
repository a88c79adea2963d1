/*
 * Builds a panel of controls, one for each attribute of an element, and lays them out in aligned
 * columns. Each constructor creates the control list and then runs Initialize. Initialize fills
 * the list, measures the widest sub-control in each column, positions everything, adds the
 * controls and sizes the panel to fit. With no element view description every attribute gets a
 * control; with one, only the visible attribute descriptions do, in that description's order.
 * SaveData and UpdateData pass on to each attribute control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;
using CE.Element.BasicElement;
using CE.Element.Attribute;
using CE.Form.ControlHelper;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementControl.
	/// </summary>

	public class CCEBasicElementControl : CBasicElementControl
	{
		/// <summary>
		/// Columns for the name label, the data control and the unit label of each attribute control.
		/// </summary>
		private const int			NUMBER_CTRL_COLUMN		= 3;
		private CBasicAttrControlList	m_attrCtrlList			= null;

		// ctor & dtor
		public CCEBasicElementControl( CCEBasicElement basicElement ) : base( basicElement )
		{
			// The list must exist before Initialize runs, because Initialize fills it.
			m_attrCtrlList = new CBasicAttrControlList();
			Initialize();
		}

		public CCEBasicElementControl( CCEBasicElement basicElement, IBasicElementControlHandler controlHandler ) : base( basicElement, controlHandler )
		{
			m_attrCtrlList = new CBasicAttrControlList();
			Initialize();
		}

		public CCEBasicElementControl( CCEBasicElement basicElement, IBasicElementControlHandler controlHandler, CCEElementViewDesc elemViewDesc ) : base( basicElement, controlHandler, elemViewDesc )
		{
			m_attrCtrlList = new CBasicAttrControlList();
			Initialize();
		}

		//

		private void Initialize()
		{
			int nWidth = 0;
			int nHeight = 0;

			// Erstelle Controls nach basicElement
			AddControls( out nWidth, out nHeight );

			// Setze Groesse der View mit übergebenen Daten (Size, as the desktop ignores a ClientSize of 0 by 0)
			Size = new Size( nWidth, nHeight );
		}

		private void AddControls( out int nWidth, out int nHeight )
		{
			nWidth = 0;
			nHeight = 0;

			// The base constructor has already run, so the view description passed to it, if any,
			// decides which way the list is filled.
			if( m_elemViewDesc == null )
				FillAttrCtrlList();
			else
				FillDescAttrCtrlList();

			// Platziere m_arrAttrCtrl gemäss Breite und Höhe der einzelnen Controls
			AlignAttrCtrl( out nWidth, out nHeight );

			AddAttrCtrlToControl();
		}

		//

		protected void FillAttrCtrlList()
		{
			if( m_basicElement == null ) return;
			
			if ( m_basicElement.p_attrList == null ) return;

			Control ctrl = null;
			CCEAttribute attr = null;
			m_basicElement.p_attrList.GetFirst( out attr );
			while( attr != null )
			{
				// Every attribute is offered in list order with no view description, and a null
				// result from CreateControl is skipped.
				ctrl = CCEAttributeControl.CreateControl( ref attr, null, m_controlHandler );
				if( ctrl != null ) m_attrCtrlList.Add( ctrl );
				m_basicElement.p_attrList.GetNext( out attr );
			}
		}

		protected void FillDescAttrCtrlList()
		{
			if( m_basicElement == null || m_elemViewDesc == null ) return;
			
			if ( m_basicElement.p_attrList == null || m_elemViewDesc.p_attrDescList == null ) return;

			Control ctrl = null;
			CCEAttributeViewDesc attrViewDesc = null;
			for( int i = 0; i < m_elemViewDesc.p_attrDescList.Count; i++ )
			{
				attrViewDesc = (CCEAttributeViewDesc)m_elemViewDesc.p_attrDescList[i];
				if( attrViewDesc != null && attrViewDesc.p_bVisible == true )
				{
					// The attribute is found by the view description's name; when no name matches,
					// attr is null as it is passed on.
					CCEAttribute attr = m_basicElement.p_attrList.GetAt( attrViewDesc.p_sName );
					ctrl = CCEAttributeControl.CreateControl( ref attr, attrViewDesc, m_controlHandler );
					if( ctrl != null ) m_attrCtrlList.Add( ctrl );
				}
			}
		}

		protected void AttrCtrlColumnWidth( ref int[] arrCol )
		{
			if( arrCol == null ) return;

			CBasicAttrControl ctrl = null;

			int[] arrNewCol = new int[arrCol.Length];
			if( arrNewCol == null || arrNewCol.Length != arrCol.Length ) return;

			// Both arrays start at zero. arrNewCol is not cleared between controls, but any value
			// left over from an earlier control was already counted in the maximum, so the result
			// does not change.
			for( int i = 0; i < arrCol.Length; i++ )
			{
				arrCol[i] = 0;
				arrNewCol[i] = 0;
			}

			m_attrCtrlList.GetFirst( out ctrl );
			while( ctrl != null )
			{
				// For example, controls whose sub-controls are 50, 80, 20 and 60, 40 pixels wide
				// give column widths of 60, 80 and 20.
				for( int i = 0; i < arrNewCol.Length && i < ctrl.p_ctrlList.Count; i++ )
					arrNewCol[i] = ((Control)ctrl.p_ctrlList[i]).Width;
				for( int i = 0; i < arrCol.Length; i++ )
					arrCol[i] = Math.Max( arrCol[i], arrNewCol[i] );
				m_attrCtrlList.GetNext( out ctrl );
			}
		}
		
		/// <summary>
		/// Lays each attribute control's name, data and unit into the columns, 5 pixels apart, then
		/// stacks the controls top to bottom with a 5-pixel gap between them. For example, heights
		/// 20 and 30 give Y positions 0 and 25 and a total height of 55. Width is that of the widest
		/// control.
		/// </summary>
		protected void AlignAttrCtrl( out int nWidth, out int nHeight )
		{
			bool bTop = true;
			CBasicAttrControl ctrl = null;

			nWidth = 0;
			nHeight = 0;

			int[] arrCol = new int[NUMBER_CTRL_COLUMN];

			// Suche Groesste Breite je Spalte
			AttrCtrlColumnWidth( ref arrCol );

			m_attrCtrlList.GetFirst( out ctrl );
			while( ctrl != null )
			{
				if( bTop == true ) bTop = false;
				else nHeight += CCEControlHelper.CTRL_SPACE_VERT;
				ctrl.Location = new Point( 0, nHeight );

				int nX = 0, nCtrlHeight = 0;
				// Sub-controls are placed at the running column offsets and become children of the
				// attribute control here. The attribute control's width includes one spacing after
				// its last column.
				for( int i = 0; i < arrCol.Length && i < ctrl.p_ctrlList.Count; i++ )
				{
					Control c = (Control)ctrl.p_ctrlList[i];
					c.Location = new Point( nX, 0 );
					ctrl.Controls.Add( c );
					nX += arrCol[i] + CCEControlHelper.CTRL_SPACE_HORZ;
					nCtrlHeight = Math.Max( nCtrlHeight, c.Height );
				}
				ctrl.Size = new Size( nX, nCtrlHeight );

				nWidth = Math.Max( nWidth, ctrl.Width );
				nHeight = nHeight + ctrl.Height;

				m_attrCtrlList.GetNext( out ctrl );
			}
		}
		
		protected void AddAttrCtrlToControl()
		{
			CBasicAttrControl ctrl = null;
			m_attrCtrlList.GetFirst( out ctrl );
			while( ctrl != null )
			{
				ctrl.Location = new Point( ctrl.Location.X, ctrl.Location.Y );
				Controls.Add( ctrl );
				m_attrCtrlList.GetNext( out ctrl );
			}
		}

		public override bool SaveData()
		{
			bool bRet = true;
			CBasicAttrControl ctrl = null;

			m_attrCtrlList.GetFirst( out ctrl );
			// The loop stops at the first control whose SaveData returns false, so later controls
			// are not saved. An empty list gives true.
			while( bRet && ctrl != null )
			{
				bRet = bRet && ctrl.SaveData();
				m_attrCtrlList.GetNext( out ctrl );
			}
			return bRet;
		}

		public override void UpdateData()
		{
			CBasicAttrControl ctrl = null;

			m_attrCtrlList.GetFirst( out ctrl );
			while( ctrl != null )
			{
				ctrl.UpdateData();
				m_attrCtrlList.GetNext( out ctrl );
			}
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
		{
			base.OnPaint( pevent );
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{
			base.OnPaintBackground( pevent );
		}
	}
}
