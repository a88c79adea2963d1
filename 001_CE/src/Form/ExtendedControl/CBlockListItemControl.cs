/*
 * Keeps all list rows as hidden CExtendedListItemControl children, created by Add, and shows the
 * ones around a middle index. MoveItemControls works by child position: it hides the children
 * outside the window, centres the middle row vertically and gives it a different colour from its
 * neighbours. Each row gets the item handler, which receives its clicks. A resize restacks the
 * rows and returns the window to index 0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [ aAuthor( "John Sample" ) ]
    [ aClass( "CBlockListItemControl" ) ]
    public class CBlockListItemControl : CBasicControl
    {
        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CBlockListItemControl(int nItemWidth, int nItemHeight, IItemControlHandler controlHandler)
        {
            m_nItemWidth = nItemWidth;
            // This goes through the setter, so a non-positive height becomes 20 and UpdateSize
            // runs while there are no children yet.
            p_nItemHeight = nItemHeight;

            m_controlHandler = controlHandler;
        }

        private int m_nItemWidth = 0;
        /// <summary>
        /// Row width is the client width at the moment a row is built or resized.
        /// </summary>
        public int p_nItemWidth { get { return ClientSize.Width; } }

        private int m_nItemHeight = 20;
        public int p_nItemHeight {
            get { return m_nItemHeight; }
            set
            {
                // Zero or negative heights fall back to 20, which keeps the divisions by row
                // height in MoveItemControls away from zero.
                if (value > 0) m_nItemHeight = value;
                else m_nItemHeight = 20;

                UpdateSize();
            }
        }

        private IItemControlHandler m_controlHandler = null;

        public void Clear() 
        { 
            // Disposing a child removes it from Controls, so the loop ends when none are left.
            while (Controls.Count > 0)
                Controls[0].Dispose();
        }

        public void Add(String sText)
        {
            // Rows are added hidden and only appear after the next MoveItemControls, which a
            // resize runs with index 0.
            Control newControl = this.CreateExtendedControl(sText);
            this.Controls.Add(newControl);
        }

        public void Add(String[] arrText, object tag)
        {
            Control newControl = this.CreateExtendedControl(arrText, tag);
            this.Controls.Add(newControl);
        }

        public Control CreateExtendedControl(String sText)
        {
            // New rows stack one row pitch below the existing children. For example, 4 children at
            // height 20 put the new row at y 80, and its height of 18 leaves a 2 pixel gap.
            int nVertLoc = Controls.Count * this.p_nItemHeight;
            Size size = new Size(this.p_nItemWidth, this.p_nItemHeight - 2);

            CExtendedListItemControl ctrl = new CExtendedListItemControl(m_controlHandler);
            ctrl.Location = new Point(0, nVertLoc);
            ctrl.Size = size;
            ctrl.Text = sText;
            ctrl.Visible = false;

            return ctrl;
        }

        public Control CreateExtendedControl( String[] arrText, object tag )
        {
            int nVertLoc = Controls.Count * this.p_nItemHeight;
            Size size = new Size( this.p_nItemWidth, this.p_nItemHeight - 2 );

            CExtendedListItemControl ctrl = new CExtendedListItemControl( arrText, m_controlHandler );
            ctrl.p_tag = tag;
            ctrl.Location = new Point( 0, nVertLoc );
            ctrl.Size = size;
            ctrl.Visible = false;

            return ctrl;
        }

        public int IndexOf(Control ctrl)
        {
            // Position among the children, which is -1 for a control that is not one of them.
            return Controls.IndexOf(ctrl);
        }

        public void MoveItemControls( int nMiddle )
        {
            // An out-of-range middle returns early and leaves the previous layout as it was.
            if (nMiddle < 0 || nMiddle >= Controls.Count || p_nItemHeight <= 0)
                return;

            // Example: client height 60 and row height 20 give 60/20/2+1 = 2, so middle 0 covers
            // children 0 to 2 when there are at least 3.
            int nVisibleCount = this.ClientSize.Height / this.p_nItemHeight / 2 + 1;
            
            int nIndexFrom = Math.Max( nMiddle - nVisibleCount, 0 ); 
            // Rows outside this range are hidden, so rows shown for an earlier middle go away.
            int nIndexTo = Math.Min( nMiddle + nVisibleCount + 1, Controls.Count );
            for (int i = 0; i < Controls.Count; i++)
                if (i < nIndexFrom || i >= nIndexTo)
                    Controls[i].Visible = false;
            
            for (int i = nIndexFrom; i < nIndexTo; i++)
            {
                Control ctrl = Controls[i];
                bool bVisible = false;
                if (i == nMiddle)
                    bVisible = true;
                else if (i < nMiddle)
                    bVisible = (i >= (nMiddle - nVisibleCount));
                else
                    bVisible = (i <= (nMiddle + nVisibleCount));
                
                if (bVisible)
                {
                    // Example: client height 60, row height 20, middle 1: row 1 goes to 30-0-10 =
                    // 20, row 0 to 0 and row 2 to 40.
                    int nY = (this.ClientSize.Height / 2) - ((nMiddle - i) * this.p_nItemHeight) - (this.p_nItemHeight / 2);
                    ctrl.Location = new Point(0, nY);

                    // These colours are fixed here, not taken from any property.
                    if (i == nMiddle)
                        ctrl.BackColor = Color.LightBlue;
                    else
                        ctrl.BackColor = Color.LightGray;
                }

                ctrl.Visible = bVisible;
            }
        }

        public void UpdateSize()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                Control ctrl = Controls[i];
                int nVertLoc = i * this.p_nItemHeight;

                ctrl.Size = new Size( this.p_nItemWidth, this.p_nItemHeight - 2 );
                ctrl.Location = new Point( 0, nVertLoc ); 
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Resizing restacks all rows and then goes back to index 0, dropping any earlier
            // middle.
            UpdateSize();
            MoveItemControls(0);
            base.OnResize(e);
        }
    }

}
