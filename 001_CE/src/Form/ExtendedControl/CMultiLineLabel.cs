/*
 * Breaks the label's text into lines when the text changes and draws them top to bottom. With
 * p_bMultiLine on, CWordWrap wraps the text to the current client size, the control takes the size
 * the wrapper reports, and the result is split at carriage returns and line feeds. Otherwise the
 * whole text is one line. OnPaint only draws the lines prepared at the last text change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [aAuthor( "John Sample" )]
    [aClass( "CMultiLineLabel" )]
    public class CMultiLineLabel : CBasicControl
    {
        /// <summary>
        /// Array der einzelnen Zeilen, falls ein Umbruch auftritt.
        /// </summary>
        protected string[] m_textLine = null;

        /// <summary>
        /// Params.: gibt an, ob der Text im Multiline ausgegeben werden soll.
        /// </summary>
        private bool m_bMultiLine = true;
        public bool p_bMultiLine { get { return m_bMultiLine; } set { m_bMultiLine = value; } }

        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CMultiLineLabel()
        {
        }

        protected void SplitText(Graphics g)
        {
            // The flag is read only here, so changing it takes effect at the next text change.
            if (this.p_bMultiLine)
            {
                String sText = WordWrapText(g);
                // Splitting on '\r' and '\n' separately turns each CRLF pair into two entries with
                // an empty one between them.
                m_textLine = sText.Split(new char[] { '\r', '\n' });
            }
            else
            {
                m_textLine = new string[1];
                m_textLine[0] = this.Text;
            }
        }

        protected string WordWrapText(Graphics g)
        {
            CWordWrap wordwrap = new CWordWrap(g, this.Font);
            wordwrap.p_bDots = true;
            String sTextBreak = wordwrap.WrapText(this.Text, this.ClientSize);
            // The client size is replaced by the size the wrapper reports, so the next wrap starts
            // from the size this one produced.
            this.ClientSize = new Size(wordwrap.p_size.Width, wordwrap.p_size.Height);

            return sTextBreak;
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );

            SolidBrush brush = new SolidBrush( this.ForeColor );

            RectangleF rect;
            float fLineY = 0;
            SizeF lineTextout = new SizeF();
            try
            {
                // m_textLine is null until the first text change; the foreach then throws and the
                // catch ends the paint without drawing.
                foreach (String sLine in m_textLine)
                {
                    lineTextout = e.Graphics.MeasureString( sLine, this.Font );

                    rect = new RectangleF( 0, fLineY, lineTextout.Width, lineTextout.Height );
                    e.Graphics.DrawString( sLine, this.Font, brush, rect );

                    // Each line starts below the previous one by that line's measured height.
                    fLineY += lineTextout.Height;
                }
            }
            catch 
            {
            }
        }

        protected override void OnTextChanged( EventArgs e )
        {
            // The lines are prepared before the base handler runs.
            this.SplitText( this.CreateGraphics() );
            base.OnTextChanged( e );
        }
    }
}
