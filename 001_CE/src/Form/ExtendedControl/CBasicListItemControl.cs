/*
 * Draws one list row. It shows either the control's Text in the framed client area, or an array of
 * lines in which the first uses the row font and each later line the small font. Each line is
 * fitted by CWordWrap into the frame width and one line height. Clicks are forwarded to the event
 * agent given at construction, which in the list is the CBasicListControl that created the area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [ aAuthor( "John Sample" ) ]
    [ aClass( "CBasicListItemControl" ) ]
    public class CBasicListItemControl : CBasicControl
    {
        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CBasicListItemControl( IBasicListControlEventAgent eventAgent )
        {
            // Rows are drawn opaque so their BackColor shows.
            p_bTransparent = false;
            m_eventAgent = eventAgent;
        }
        public CBasicListItemControl( String[] arrText, IBasicListControlEventAgent eventAgent )
        {
            p_bTransparent = false;
            m_arrText = arrText;
            m_eventAgent = eventAgent;
        }

        // Frames
        private const int c_nFrameLeft = 2;
        /// <summary>
        /// Together with the left inset above, these pixel insets keep text off the row edges.
        /// </summary>
        private const int c_nFrameRight = 2;
        private const int c_nFrameTop = 1;
        private const int c_nFrameBottom = 1;

        // Groesse des Textabstandes
        private const int c_nHorzSpaceText = 0;

        // Array der einzelnen Texte, falls mehrere Zeilen vorhanden sind.
        private string[] m_arrText = null;

        // Parameter
        private object m_tag = null;
        public object p_tag { get { return m_tag; } set { m_tag = value; } }

        /// <summary>
        /// -1 until the area control assigns the list index; the area's IndexOf returns this value.
        /// </summary>
        private int m_nIndex = -1;
        public int p_nIndex { get { return m_nIndex; } set { m_nIndex = value; } }

        private Font m_fontSmall = null;
        public Font p_fontSmall { get { return m_fontSmall; } set { m_fontSmall = value; } }

        // Agenten
        private IBasicListControlEventAgent m_eventAgent = null;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint( e );

            SolidBrush colorBrush = new SolidBrush( ForeColor );

            if (m_arrText == null)
            {
                // Without line texts the whole Text fills the framed area. For example, a 100 by
                // 20 row gives a 96 by 18 rectangle at (2,1).
                RectangleF rect = new RectangleF( c_nFrameLeft, c_nFrameTop, this.ClientSize.Width - c_nFrameLeft - c_nFrameRight, this.ClientSize.Height - c_nFrameTop - c_nFrameBottom );
                e.Graphics.DrawString( Text, this.Font, colorBrush, rect );
            }
            else
            {
                float fLineY = c_nFrameTop;
                for (int i = 0; i < m_arrText.Length; i++)
                {
                    SizeF size = new SizeF();
                    if (i == 0)
                    {
                        // The line height is that of one letter A, so each entry gets a box
                        // exactly one text line high.
                        size = e.Graphics.MeasureString( "A", this.Font );

                        // Umbruchtext erstellen
                        CWordWrap ww = new CWordWrap( e.Graphics, this.Font );
                        ww.p_bDots = true;
                        // The wrap box is the frame width by one line height.
                        Size wwSize = new Size( Width - c_nFrameLeft - c_nFrameRight, (int)size.Height );

                        String sTextBreak = ww.WrapText( m_arrText[i], wwSize );

                        RectangleF rect = new RectangleF( c_nFrameLeft, fLineY, Width, size.Height );
                        e.Graphics.DrawString( sTextBreak, this.Font, colorBrush, rect );
                    }
                    else
                    {
                        // A missing small font falls back to the row font and is stored, so later
                        // paints reuse it.
                        if (p_fontSmall == null)
                            p_fontSmall = this.Font;

                        size = e.Graphics.MeasureString( "A", p_fontSmall );

                        // Umbruchtext erstellen
                        CWordWrap ww = new CWordWrap( e.Graphics, p_fontSmall );
                        ww.p_bDots = true;
                        Size wwSize = new Size( Width - c_nFrameLeft - c_nFrameRight, (int)size.Height );

                        String sTextBreak = ww.WrapText( m_arrText[i], wwSize );

                        RectangleF rect = new RectangleF( c_nFrameLeft, fLineY, Width, size.Height );
                        e.Graphics.DrawString( sTextBreak, p_fontSmall, colorBrush, rect );
                    }
                    
                    // Each line moves down by the height of its own font. For example, a 16 pixel
                    // first line and a 12 pixel second line put the third at y 29.
                    fLineY += (size.Height + c_nHorzSpaceText);
                }
            }
            colorBrush.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            // Without an agent, a click does nothing.
            if (m_eventAgent != null)
                m_eventAgent.OnClickListControlItem(this);
        }
    }
}
