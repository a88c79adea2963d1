/*
 * Paints one row in black, either the control's Text in a 10 point bold face within the frame, or
 * an array of lines. In the array, the first line is 10 point bold and the rest are 8 point
 * regular in the same font family, stacked by measured height. A click is passed to the item
 * handler given at construction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [ aClass( "CExtendedListItemControl" ) ]
    [ aAuthor("John Sample")]
    public class CExtendedListItemControl : CBasicControl
    {
        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CExtendedListItemControl( IItemControlHandler controlHandler )
        {
            this.m_controlHandler = controlHandler;
        }
        public CExtendedListItemControl( String[] arrText, IItemControlHandler controlHandler )
        {
            // With this constructor the lines are drawn; with the other one the control's Text is.
            this.m_arrText   = arrText;
            this.m_controlHandler = controlHandler;
        }

        // Frames
        private const int c_nFrameLeft = 2;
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

        // Handler
        private IItemControlHandler m_controlHandler = null;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Fonts are created on each paint from the control's font name only, so Font.Size and
            // ForeColor do not change what is drawn.
            Font font = new Font( this.Font.Name, 10f, FontStyle.Bold );
            SolidBrush colorBrush = new SolidBrush(Color.Black);
            
            if (m_arrText == null)
            {
                // For example, a 100 by 20 row gives a 96 by 18 text rectangle at (2,1).
                RectangleF rect = new RectangleF(c_nFrameLeft, c_nFrameTop, this.ClientSize.Width - c_nFrameLeft - c_nFrameRight, this.ClientSize.Height - c_nFrameTop - c_nFrameBottom);
                e.Graphics.DrawString(this.Text, font, colorBrush, rect);
            }
            else
            {
                Font smallFont = new Font( this.Font.Name, 8f, FontStyle.Regular );

                float fLineY = c_nFrameTop;
                for (int i = 0; i < m_arrText.Length; i++)
                {
                    SizeF size = new SizeF();
                    if (i == 0)
                    {
                        size = e.Graphics.MeasureString( m_arrText[i], font );
                        // The rectangle is the measured size of the text, not the row width, so a
                        // line is never wrapped here.
                        RectangleF rect = new RectangleF( c_nFrameLeft, fLineY, size.Width, size.Height );
                        e.Graphics.DrawString( m_arrText[i], font, colorBrush, rect );
                    }
                    else
                    {
                        size = e.Graphics.MeasureString( m_arrText[i], smallFont );
                        RectangleF rect = new RectangleF( c_nFrameLeft, fLineY, size.Width, size.Height );
                        e.Graphics.DrawString( m_arrText[i], smallFont, colorBrush, rect );
                    }
                    
                    // Example: a 16 pixel bold line and a 13 pixel small line put the third line
                    // at y 30.
                    fLineY += (size.Height + c_nHorzSpaceText);
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Without a handler, a click does nothing.
            if (m_controlHandler != null)
                m_controlHandler.OnClick(this);
        }
    }
}
