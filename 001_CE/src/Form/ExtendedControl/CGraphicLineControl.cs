/*
 * Control sized to the bounding box of two points that draws one line across it. The line runs
 * from the top-left pixel to the bottom-right pixel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CE.PriroTec.ImageHelper;
using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
	[aClass("CGraphicLineControl")]
	[aAuthor("Jon Sample")]
	public class CGraphicLineControl : CBasicGraphicControl
	{
		#region private Variables
		private Point m_ptFrom = Point.Empty;
		private Point m_ptTo = Point.Empty;
		private Pen	m_pen = null;
		#endregion
		#region public Constructors
		public CGraphicLineControl(Point ptFrom, Point ptTo, Pen pen) : base()
		{
			m_ptFrom = ptFrom;
			m_ptTo	= ptTo;
			// the device ignored the alpha of a colour, as CBasicControl does here
			m_pen	= new Pen(Color.FromArgb(255, pen.Color), pen.Width);

			// Both ends are included, e.g. (10,20) to (40,25) gives a 31x6 client area.
			this.ClientSize = new System.Drawing.Size(System.Math.Abs(ptFrom.X-m_ptTo.X)+1, System.Math.Abs(ptFrom.Y-m_ptTo.Y)+1);
		}
		#endregion
		#region protected Methods
		protected override void OnPaint(PaintEventArgs e)
		{	
			base.OnPaint(e);
			// Every line runs top-left to bottom-right, whichever order or direction the two
			// points had.
			e.Graphics.DrawLine(m_pen, 0, 0, this.Width-1, this.Height-1);
		}
		#endregion
	}
}
