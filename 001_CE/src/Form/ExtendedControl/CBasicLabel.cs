/*
 * Draws one block of text inside the control at one of nine alignment positions. It measures the
 * text with the paint Graphics and caches half the text size and half the client size. A text
 * change marks the cache stale, measures again through a new Graphics and resizes the control to
 * fit the text, while a resize only marks the cache stale. OnPaint calls ReCalcMeasurement, which
 * refreshes the cached values once after each such change, and then places the text rectangle from
 * them. InitializeClientSize is a separate way to size the control: ten widths of the letter A by
 * one line high.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [aAuthor("John Sample")]
    [aClass("CBasicLabel")]
    public class CBasicLabel : CBasicControl
    {
        /// <summary>
        /// Gibt an, ob die Messung der Textanteile noch neu durchgeführt werden muss.
        /// </summary>
        private bool m_bReCalcMeasure = true;

        /// <summary>
        /// Param.: Gibt die Textausrichtung im entsprechenden Control an.
        /// </summary>
        private EContentAlignment m_textAlign = EContentAlignment.TopLeft;
        /// <summary>
        /// Setting the alignment only stores it and does not repaint, so the new position appears
        /// at the next paint.
        /// </summary>
        public virtual EContentAlignment TextAlign { get { return m_textAlign; } set { m_textAlign = value; } }

        /// <summary>
        /// (Zwischen-)Wert der Textgröße.
        /// </summary>
        private SizeF m_textSize = SizeF.Empty;

        // Für die Textausrichtung im Control benötigte Grössen.
        private float m_fVertTextMiddle = 0.0f;
        private float m_fHorzTextMiddle = 0.0f;
        /// <summary>
        /// Half the client height and width in whole pixels, from integer division, so an odd
        /// client height of 25 gives a middle of 12.
        /// </summary>
        private int m_nVertCtrlMiddle = 0;
        private int m_nHorzCtrlMiddle = 0;

        /// <summary>
        /// Der Standardkonstruktor.
        /// </summary>
        public CBasicLabel()
        {
            // The control starts at zero size, and the first text change sets its real size
            // through SetClientSize.
            this.Size = Size.Empty;
        }

        /// <summary>
        /// Führt bei Bedarf eine Messung der Textanteile aus und schätzt die Ausgabegröße anhand der Controlgröße.
        /// </summary>
        protected void ReCalcMeasurement(Graphics g)
        {
            // The flag is cleared before measuring, so later paints reuse the cached values until
            // a text change or resize sets it again.
            if (m_bReCalcMeasure)
            {
                m_bReCalcMeasure = false;
                this.CalcSizeOfText(g);

                // Example: a 60 by 14 text in a 100 by 40 client gives text middles of 30 and 7
                // and control middles of 50 and 20, so MiddleCenter text starts at x 20 and y 13.
                m_fVertTextMiddle = m_textSize.Height / 2.0f;
                m_fHorzTextMiddle = m_textSize.Width / 2.0f;
                m_nVertCtrlMiddle = this.ClientSize.Height / 2;
                m_nHorzCtrlMiddle = this.ClientSize.Width / 2;
            }
        }

        /// <summary>
        /// Stellt die Standardgröße ein.
        /// </summary>
        protected void SetClientSize(Graphics g)
        {
            // Without a Graphics nothing is measured and the size stays as it was.
            if (g != null)
            {
                this.CalcSizeOfText(g);
                // Convert.ToInt32 rounds the float to the nearest integer, with ties going to the
                // even number, so 60.5 becomes 60 and 61.5 becomes 62. Setting Size raises a
                // resize, which marks the measurement stale again.
                this.Size = new Size(Convert.ToInt32(m_textSize.Width), Convert.ToInt32(m_textSize.Height));
            }
        }

        /// <summary>
        /// Berechnet die Größe des Textanteils im Control und speichert das Ergebnis in m_textSize.
        /// </summary>
        protected void CalcSizeOfText(Graphics g)
        {
            m_textSize = new SizeF();
            m_textSize = g.MeasureString(this.Text, this.Font);
        }

        /// <summary>
        /// Initialisiert die Größe des Controls.
        /// Strategie: Ermittle die Größe eines Buchstaben und Multipliziere dessen Breite mit dem 10-fachen.
        /// </summary>
        protected void InitializeClientSize(Graphics g)
        {
            m_textSize = new SizeF();
            // Example: if A measures 9.6 by 14, the width becomes 96 and the control becomes 96 by
            // 14.
            m_textSize = g.MeasureString("A", this.Font);
            m_textSize.Width *= 10;
            this.Size = new Size(Convert.ToInt32(m_textSize.Width), Convert.ToInt32(m_textSize.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A new brush in the current ForeColor is made on each paint and disposed at the end
            // of it.
            SolidBrush brush = new SolidBrush(this.ForeColor);

            ReCalcMeasurement(e.Graphics);

            RectangleF rect;
            // x and y stay 0 for any case that doesn't set them, so the Left alignments start at
            // the left edge and TopLeft also starts at the top.
            float x = 0;
            float y = 0;

            switch (this.TextAlign)
            {
                case EContentAlignment.TopCenter:
                    x = m_nHorzCtrlMiddle - m_fHorzTextMiddle;
                    break;
                case EContentAlignment.TopRight:
                    // The text's right edge is put on the client's right edge, so text wider than
                    // the client gets a negative x.
                    x = this.ClientSize.Width - m_textSize.Width;
                    break;
                case EContentAlignment.MiddleCenter:
                case EContentAlignment.MiddleLeft:
                case EContentAlignment.MiddleRight:
                    // The text is centred vertically for all three Middle cases; only Center and
                    // Right then change x.
                    y = m_nVertCtrlMiddle - m_fVertTextMiddle;
                    switch (this.TextAlign)
                    {
                        case EContentAlignment.MiddleCenter:
                            x = m_nHorzCtrlMiddle - m_fHorzTextMiddle;
                            break;
                        case EContentAlignment.MiddleRight:
                            x = this.ClientSize.Width - m_textSize.Width;
                            break;
                    }
                    break;
                case EContentAlignment.BottomCenter:
                case EContentAlignment.BottomLeft:
                case EContentAlignment.BottomRight:
                    // The text's bottom edge is put on the client's bottom edge.
                    y = this.ClientSize.Height - m_textSize.Height;
                    switch (TextAlign)
                    {
                        case EContentAlignment.BottomCenter:
                            x = m_nHorzCtrlMiddle - m_fHorzTextMiddle;
                            break;
                        case EContentAlignment.BottomRight:
                            x = this.ClientSize.Width - m_textSize.Width;
                            break;
                    }
                    break;
            }
            // The rectangle is exactly the measured text size, placed at the computed origin.
            rect = new RectangleF(x, y, m_textSize.Width, m_textSize.Height);

            e.Graphics.DrawString(this.Text, this.Font, brush, rect);
            brush.Dispose();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The flag is set first so the next paint measures again. SetClientSize then sizes the
            // control to the new text, which also raises OnResize.
            this.m_bReCalcMeasure = true;
            using (Graphics g = this.CreateGraphics())
                this.SetClientSize(g);
            base.OnTextChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // A resize changes the control middles, so the cached values are rebuilt at the next
            // paint.
            m_bReCalcMeasure = true;
            base.OnResize(e);
        }
    }
}
