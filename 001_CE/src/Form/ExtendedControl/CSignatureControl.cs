/*
 * Captures freehand strokes. Mouse-down starts a stroke, each mouse move draws a segment onto the
 * drawing surface and records the point, and mouse-up stores the stroke as a Point[] in m_arrLine
 * and raises SignatureUpdate. The drawing surface is the p_image bitmap if one is set, otherwise
 * the control's own Graphics. CreateGdiObjects rebuilds that surface lazily whenever m_graphics is
 * null: it clears it to BackColor, centres Text and replays the stored strokes. p_arrLine must be
 * set before a stroke ends or Clear runs, because the constructor leaves m_arrLine null.
 * SignatureBits passes the control size and the strokes to SignatureData.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace CE.Form.ExtendedControl
{
    /// <summary>
    /// Control that captures a handwritten signature.
    /// </summary>
    public class CSignatureControl : Control
    {
        /// <summary>
        /// This is the off-screen target. When it is null, strokes are drawn straight onto the
        /// control's Graphics.
        /// </summary>
        private Bitmap m_image = null;
        private Graphics m_graphics = null;
        Pen _pen = null;
        /// <summary>
        /// Holds one Point[] per finished stroke. It stays null until p_arrLine is set.
        /// </summary>
        ArrayList m_arrLine = null;
        /// <summary>
        /// Holds the boxed points of the stroke in progress.
        /// </summary>
        ArrayList _points = null;
        Point _lastPoint = Point.Empty;
        /// <summary>
        /// True between mouse-down and mouse-up.
        /// </summary>
        bool _collectPoints = false;
        public Bitmap p_image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        public event EventHandler SignatureUpdate;

        public CSignatureControl()
        {
            // The pen takes ForeColor once, here, so later ForeColor changes do not affect
            // strokes.
            _pen = new Pen(this.ForeColor);
            _points = new ArrayList();
        }

        public ArrayList p_arrLine
        {
            get { return m_arrLine; }
            set
            {
                m_arrLine = value;
                // Nulling the surface makes CreateGdiObjects redraw it from scratch with the new
                // strokes.
                m_graphics = null;
                CreateGdiObjects();
            }
        }



        ///<summary>
        /// Retrieve the signature bits
        ///</summary>
        public byte[] SignatureBits
        {
            get
            { return SignatureData.GetBytes(this.Width, this.Height, m_arrLine); }
        }

        //
        // Event handling methods
        //

        ///<summary>
        /// Paint handler
        ///</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // This call does nothing unless the surface was reset. Without an image nothing is
            // blitted here, because segments were already drawn directly on the control.
            CreateGdiObjects();
            if (m_image != null)
                e.Graphics.DrawImage(m_image, 0, 0);
        }

        private void DrawText()
        {
            if (m_graphics != null)
            {
                SolidBrush brush = new SolidBrush(this.ForeColor);
                RectangleF rect = new RectangleF();
                SizeF sizeFont = new SizeF();
                sizeFont = m_graphics.MeasureString(this.Text, this.Font);
                // Centres the text. For example, text measuring 60x14 in a 200x100 client gets a
                // rectangle at (70, 43).
                float fHalfY = sizeFont.Height / 2;
                float fHalfX = sizeFont.Width / 2;
                int nCenterY = this.ClientSize.Height / 2;
                int nCenterX = this.ClientSize.Width / 2;
                rect = new RectangleF(nCenterX - fHalfX, nCenterY - fHalfY, sizeFont.Width, sizeFont.Height);
                m_graphics.DrawString(this.Text, this.Font, brush, rect);
            }
        }

        /// <summary>
        /// Left empty so that the base class does not paint the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A second mouse-down while a stroke is being collected is ignored.
            if (!_collectPoints)
            {
                _collectPoints = true;
                // The first point becomes the start of the next segment drawn in OnMouseMove.
                _lastPoint.X = e.X;
                _lastPoint.Y = e.Y;
                _points.Clear();
                _points.Add(_lastPoint);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (_collectPoints)
            {
                _collectPoints = false;
                // Copies the boxed points into a Point[]. m_arrLine must be non-null at this
                // point.
                Point[] point = new Point[_points.Count];

                for (int i = 0; i < _points.Count; i++)
                {
                    Point oValue = (Point)_points[i];
                    point[i].X = oValue.X;
                    point[i].Y = oValue.Y;
                }

                this.m_arrLine.Add(point);
                _points.Clear();
                RaiseSignatureUpdateEvent();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_collectPoints)
            {
                _points.Add(new Point(e.X, e.Y));
                // The segment is drawn at once onto the surface, and Invalidate then lets OnPaint
                // blit the bitmap.
                m_graphics.DrawLine(_pen, _lastPoint.X, _lastPoint.Y, e.X, e.Y);
                _lastPoint.X = e.X;
                _lastPoint.Y = e.Y;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Replays the stored strokes. Points equal to Point.Empty, (0,0), are skipped, so a stroke
        /// {(5,5),(0,0),(9,9)} draws a single line from (5,5) to (9,9).
        /// </summary>
        private void ReDrawLines()
        {
            if (m_graphics == null)
                return;

            for (int i = 0; i < this.m_arrLine.Count; i++)
            {
                Point[] points = (Point[])m_arrLine[i];
                Point oStartPoint = Point.Empty;
                foreach (Point oDrawPoint in points)
                    if (oDrawPoint != Point.Empty)
                        if (oStartPoint == Point.Empty)
                            oStartPoint = oDrawPoint;
                        else
                        {
                            m_graphics.DrawLine(_pen, oStartPoint.X, oStartPoint.Y, oDrawPoint.X, oDrawPoint.Y);
                            oStartPoint = oDrawPoint;
                        }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Empties the strokes and rebuilds a blank surface with the text. m_arrLine must be
        /// non-null.
        /// </summary>
        public void Clear()
        {
            this.m_arrLine.Clear();
            this.m_graphics = null;
            CreateGdiObjects();
            this.Invalidate();
        }

        private void CreateGdiObjects()
        {
            if (m_graphics == null)
            {
                InitMemoryBitmap();
                DrawText();
                ReDrawLines();
            }
        }

        /// <summary>
        /// Without an image, CreateGraphics targets the control's screen surface directly.
        /// </summary>
        private void InitMemoryBitmap()
        {
            if (m_image != null)
                m_graphics = Graphics.FromImage(m_image);
            else
                m_graphics = CreateGraphics();
            m_graphics.Clear(this.BackColor);
        }

        private void RaiseSignatureUpdateEvent()
        {
            // With no subscribers the event is skipped.
            if (SignatureUpdate != null)
                SignatureUpdate(this, EventArgs.Empty);
        }
    }
}
