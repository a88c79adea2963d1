/*
 * Shows a vertical window of list rows around a middle index, getting each row's texts on demand
 * from an item agent. Each row is a CBasicListItemControl child of this control. MoveItemControls
 * disposes every child, asks the agent for the rows around the middle, places them so the middle
 * row sits centred in the client area and gives that row the selected colours. Each row is handed
 * the event agent, so row clicks go there. Every resize and every change of row height first
 * restacks the existing children with UpdateSize and then recentres with MoveItemControls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [ aAuthor( "John Sample" ) ]
    [ aClass( "CBasicListAreaControl" ) ]
    public class CBasicListAreaControl : CBasicControl
    {
        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CBasicListAreaControl( int nItemWidth, int nItemHeight, IBasicListControlEventAgent eventAgent, IBasicListControlItemAgent itemAgent )
        {
            m_nItemWidth = nItemWidth;
            // The field is assigned directly, so the constructor skips the setter's fallback to 20
            // and the relayout it does.
            m_nItemHeight = nItemHeight;

            m_eventAgent = eventAgent;
            m_itemAgent = itemAgent;
        }

        #region Eigenschaften

        private int m_nItemWidth = 0;
        /// <summary>
        /// Row width is the control's client width at the moment a row is built or resized.
        /// </summary>
        public int p_nItemWidth { get { return ClientSize.Width; } }

        private int m_nItemHeight = 20;
        public int p_nItemHeight
        {
            get { return m_nItemHeight; }
            set
            {
                // Zero or negative heights fall back to 20, which keeps the divisions by row
                // height in MoveItemControls away from zero.
                if (value > 0) m_nItemHeight = value;
                else m_nItemHeight = 20;

                UpdateSize();
                // Recentres on the selected row, or on index 0 when nothing has been selected yet.
                MoveItemControls( m_selItemControl != null ? m_selItemControl.p_nIndex : 0 );
            }
        }

        /// <summary>
        /// Set by MoveItemControls to the row built for the middle index, and reset by Clear.
        /// </summary>
        private CBasicListItemControl m_selItemControl = null;
        public CBasicListItemControl p_selItemControl { get { return m_selItemControl; } }
        
        // BackColor
        private Color m_backColorItem = Color.LightGray;
        public Color p_backColorItem { get { return m_backColorItem; } set { m_backColorItem = value; } }
        private Color m_backColorSelItem = Color.LightBlue;
        public Color p_backColorSelItem { get { return m_backColorSelItem; } set { m_backColorSelItem = value; } }
        
        // ForeColor
        private Color m_foreColorItem = Color.Black;
        public Color p_foreColorItem { get { return m_foreColorItem; } set { m_foreColorItem = value; } }
        private Color m_foreColorSelItem = Color.Black;
        public Color p_foreColorSelItem { get { return m_foreColorSelItem; } set { m_foreColorSelItem = value; } }

        private Font m_fontItem = null;
        public Font p_fontItem { get { return m_fontItem; } set { m_fontItem = value; } }
        private Font m_fontSmallItem = null;
        public Font p_fontSmallItem { get { return m_fontSmallItem; } set { m_fontSmallItem = value; } }

        #endregion
        
        #region Agenten

        private IBasicListControlEventAgent m_eventAgent = null;
        private IBasicListControlItemAgent m_itemAgent = null;
        
        #endregion

        #region Item-Control-Methoden

        public void Clear()
        {
            // Disposing a child removes it from Controls, so index 0 is always the next remaining
            // child and the loop ends when none are left.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            m_selItemControl = null;
        }

        public void Add( String[] arrText, object tag )
        {
            AddInternal( -1, arrText, tag );
        }

        private CBasicListItemControl AddInternal( int nIndex, String[] arrText, object tag )
        {
            CBasicListItemControl newControl = null;
            if (arrText != null)
            {
                // Rows are created hidden. A row added through Add carries index -1, which is also
                // what IndexOf returns for it.
                newControl = this.CreateExtendedControl( arrText, tag );
                if (newControl != null)
                {
                    newControl.p_nIndex = nIndex;
                    this.Controls.Add( newControl );
                }
            }

            return newControl;
        }
     
        public CBasicListItemControl CreateExtendedControl( String[] arrText, object tag )
        {
            // New rows are stacked one row pitch below the existing children. For example, with 3
            // children and height 20 the new row starts at y 60, and its height of 18 leaves a 2
            // pixel gap to the next row.
            int nVertLoc = this.Controls.Count * this.p_nItemHeight;
            Size size = new Size( this.p_nItemWidth, this.p_nItemHeight - 2 );
            
            CBasicListItemControl newControl = new CBasicListItemControl( arrText, m_eventAgent  );
            newControl.p_tag = tag;
            newControl.Location = new Point( 0, nVertLoc );
            newControl.Size = size;
            newControl.Visible = false;

            return newControl;
        }

        /// <summary>
        /// Returns the list index stored in the row, not its position among the children.
        /// </summary>
        public int IndexOf( CBasicListItemControl ctrl )
        {
            if (ctrl != null)
                return ctrl.p_nIndex;
            else
                return -1;
        }

        #endregion

        #region Sonstige Methoden

        public void MoveItemControls( int nMiddle )
        {
            if (nMiddle < 0 || p_nItemHeight <= 0)
                return;

            // Rows shown on each side of the middle: half the rows that fit, plus one. For
            // example, a height of 100 and a row height of 20 give 100/20/2+1 = 3, so middle 5
            // builds indexes 2 to 8.
            int nVisibleCount = this.ClientSize.Height / this.p_nItemHeight / 2 + 1;
            
            // Only the lower end is clamped. Above the last item the agent returns no text and no
            // row is built.
            int nIndexFrom = Math.Max( nMiddle - nVisibleCount, 0 ); 
            int nIndexTo = nMiddle + nVisibleCount + 1;

            // All rows are rebuilt on every move; old row controls are disposed and new ones
            // created.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            for (int nIndex = nIndexFrom; nIndex < nIndexTo; nIndex++)
            {
                CBasicListItemControl itemControl = null;
                if (m_itemAgent != null)
                {
                    String[] arrText = null;
                    object tag = null;
                    // The agent fills the row texts and tag for this index, and a null text array
                    // means there is no row there.
                    m_itemAgent.GetItemText( nIndex, out arrText, out tag );
                    if (arrText != null)
                        itemControl = this.AddInternal( nIndex, arrText, tag );
                }

                if (itemControl != null)
                {
                    // Einfügen bzw. Oder verstecken
                    bool bVisible = false;
                    // The middle row becomes the selection. Every index in the loop range lies
                    // within nVisibleCount of the middle, so each built row is shown.
                    if (nIndex == nMiddle)
                    {
                        m_selItemControl = itemControl;
                        bVisible = true;
                    }
                    else if (nIndex < nMiddle)
                        bVisible = (nIndex >= (nMiddle - nVisibleCount));
                    else
                        bVisible = (nIndex <= (nMiddle + nVisibleCount));

                    if (bVisible)
                    {
                        // Die Stelle, an der das neue Control eingefügt werden soll.
                        int nY = (this.ClientSize.Height / 2)
                               - ((nMiddle - nIndex) * this.p_nItemHeight)
                               - (this.p_nItemHeight / 2);
                        
                        // Example: with client height 100 and row height 20, the middle row is
                        // placed at 50-0-10 = 40, the row above it at 20 and the row two below it
                        // at 80.
                        itemControl.Location = new Point( 0, nY );
                        // The fonts are taken from the area's properties, which stay null until a
                        // caller sets them.
                        itemControl.Font = this.p_fontItem;
                        itemControl.p_fontSmall = this.p_fontSmallItem;

                        if (nIndex == nMiddle)
                        {
                            itemControl.ForeColor = this.p_foreColorSelItem;
                            itemControl.BackColor = this.p_backColorSelItem;
                        }
                        else
                        {
                            itemControl.ForeColor = this.p_foreColorItem;
                            itemControl.BackColor = this.p_backColorItem;
                        }
                    }

                    // Rows that stay hidden remain children until the next move or Clear.
                    itemControl.Visible = bVisible;
                }
            }
        }

        public void UpdateSize()
        {
            // Restacks by child position from the top at one row pitch. Both callers then run
            // MoveItemControls, which rebuilds the rows at their centred places.
            for (int i = 0; i < Controls.Count; i++)
            {
                // The cast relies on every child being a CBasicControl, which holds for the rows
                // this class adds.
                CBasicControl ctrl = (CBasicControl)(Controls[i]);
                int nVertLoc = i * this.p_nItemHeight;

                ctrl.Size = new Size( this.p_nItemWidth, this.p_nItemHeight - 2 );
                ctrl.Location = new Point( 0, nVertLoc );
            }
        }

        protected override void OnResize(EventArgs e)
        {
            UpdateSize();
            // Every resize recentres on the selected row, or on index 0 before any selection.
            MoveItemControls( m_selItemControl != null ? m_selItemControl.p_nIndex : 0 );

            // The base handler runs last, after the rows have been rebuilt for the new size.
            base.OnResize( e );
        }

        #endregion
    }
}
