/*
 * Panel base for the application's views that paints a shared, cropped background image. A static
 * source bitmap is turned into a static stretched copy once, by the first view constructed while
 * the source is set. After that, each view paints the copy at its own top-left corner unless
 * background painting is off. Views also carry an id, a link to the previous view, a leaving
 * state, and OnEnterForm and OnLeaveForm hooks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;

using CE.PriroTec.Logging;
using System.Drawing.Imaging;

namespace CE.Form
{
public partial class CBasicViewForm : System.Windows.Forms.Panel
{
  private System.ComponentModel.Container components = null;
  
  /// <summary>
  /// Must be assigned before a view is built for the stretched copy to exist, since the copy is
  /// made only in constructors.
  /// </summary>
  public static Bitmap  m_bgImage_S           = null;
  /// <summary>
  /// Shared by every view and built once; later views never rebuild it, even when their size or
  /// position differs.
  /// </summary>
  public static Bitmap  m_bgImageStretched_S  = null;
  
  protected Point       m_locToMainForm       = Point.Empty;
  /// <summary>
  /// Stays -1 unless the constructor taking an id is used.
  /// </summary>
  private   int         m_nId                 = -1;
  private   CBasicViewForm  m_prevView        = null;
  private   bool        m_bPaintBg            = true;
  private   EViewLeavingState m_vlState       = EViewLeavingState.Unknown;
  public Point p_locToMainForm
  {
    get
    {
      // Recomputed on every read, so it follows changes of location and parent.
      SetLocToMainForm();
      return m_locToMainForm;
    }
  }
  public int p_nId
  {
    get { return m_nId; }
  }
  public CBasicViewForm p_prevView
  {
    get { return m_prevView; }
    set { m_prevView = value; }
  }
  public bool p_bPaintBg
  {
    get
    {
      return m_bPaintBg; 
    }
    set
    {
      m_bPaintBg = value;
    }
  }
  public EViewLeavingState p_vlState
  {
    get
    {
      return m_vlState; 
    }
    set
    {
      m_vlState = value;
    }
  }
   
  
  public CBasicViewForm()
  {
    InitializeComponent();
    CreateImageStretched();
  }
  public CBasicViewForm( bool bPaintBg )
  {
    p_bPaintBg = bPaintBg;
    InitializeComponent();
    CreateImageStretched();
  }
  public CBasicViewForm( bool bPaintBg, int nId )
  {
    p_bPaintBg = bPaintBg;
    m_nId      = nId;
    InitializeComponent();
    CreateImageStretched();
  }
  // offset of this view inside the client area of its top-level form
  protected void SetLocToMainForm()
  {
    Point loc = Point.Empty;
    // Example: a view at (10,20) inside a panel at (5,5) on the form gives (15,25); the form's own
    // position is not added.
    for ( Control ctrl = this; ctrl != null && !( ctrl is System.Windows.Forms.Form ); ctrl = ctrl.Parent )
      loc.Offset( ctrl.Location );
    m_locToMainForm = loc;
  }
  public virtual void OnEnterForm( CBasicViewForm prevView ){}
  public virtual void OnLeaveForm(){}
  
  // the background image is stretched to the current viewing area of MainForm (Point p_locToMainForm)
  private void CreateImageStretched()
  {
    try
    {
      if ( m_bgImageStretched_S == null && m_bgImage_S != null
         )
      {
        Graphics gViewBg = null;
        
        m_bgImageStretched_S     = new Bitmap( ClientSize.Width, ClientSize.Height );
        gViewBg                  = Graphics.FromImage( m_bgImageStretched_S );
        gViewBg.Clear( this.BackColor );
        ImageAttributes imAtt    = new ImageAttributes();

        // The source rectangle starts at the view's offset, runs to the image's right and bottom
        // edges, and is scaled into the client area. Example: an 800x600 image with offset
        // (100,50) and client size 292x266 maps the 700x550 region onto 292x266.
        gViewBg.DrawImage( m_bgImage_S, new Rectangle( 0, 0, ClientSize.Width, ClientSize.Height )
                         , p_locToMainForm.X, p_locToMainForm.Y, m_bgImage_S.Width - p_locToMainForm.X, m_bgImage_S.Height - p_locToMainForm.Y, GraphicsUnit.Pixel, imAtt
                         );
        gViewBg.Dispose();
        imAtt.Dispose();
      }
    }
    catch{}
  }

  ///////////////////////////////////////////////////////////////////
  // overloads
  ///////////////////////////////////////////////////////////////////
  protected override void OnPaintBackground(PaintEventArgs e)
  {
    // Without a background image the view paints its BackColor.
    if ( p_bPaintBg && m_bgImageStretched_S != null )
    {
      try
      {
        // Drawn unscaled at the origin; a drawing failure is swallowed and leaves the background
        // unpainted.
        e.Graphics.DrawImage( m_bgImageStretched_S, 0, 0 );
      }
      catch ( System.Exception ev)
      {
      }
    }
    else
    {
      base.OnPaintBackground(e);
    }
  }
  protected override void Dispose(bool disposing)
  {
    if( disposing && components != null )
        components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Sets the 292x266 client size, which is the size the stretched copy gets when it is built in a
  /// constructor here.
  /// </summary>
  private void InitializeComponent()
  {
    this.ClientSize = new System.Drawing.Size(292, 266);
    this.Text = "CViewForm";
  }
}
}
