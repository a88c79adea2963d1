/*
 * Sets up a list control with the shared colors, fonts and arrow images, and forwards a click on
 * the already selected item to the EventClickSelItem subscribers.
 */
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.Logging;
using CE.Form.ExtendedControl;

namespace POIManager
{
  /// <summary>
  /// Extended basic control with scrolling and selection options.
  /// </summary>
  public class CPMListDbControl : CE.Form.ExtendedControl.CBasicListControl
  {
    public event ClickSelItem EventClickSelItem;

    public CPMListDbControl(IBasicListControlItemAgent itemAgent)
      : base(itemAgent)
    {
      this.p_bTransparent = true;
      this.BackColor = Color.FromArgb(CPMDefinition.c_rgbListBg);
      this.p_backColorItem = Color.FromArgb(CPMDefinition.c_rgbListItemBg);
      this.p_backColorSelItem = Color.FromArgb(CPMDefinition.c_rgbListSelItemBg);
      this.p_fontItem = CPMDefinition.c_fntListItem;
      this.p_fontSmallItem = CPMDefinition.c_fntListItemSmall;
      try
      {
        // The arrow images are looked up in CMainForm's resources. If that fails, the error is
        // swallowed and the images keep whatever the base class set.
        System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(CMainForm));
        this.p_imageButtonUp = (Bitmap)rm.GetObject("ArrowUp.Image");
        this.p_imageButtonDown = (Bitmap)rm.GetObject("ArrowDown.Image");
      }
      catch
      {
      }
    }

    /// <summary>
    /// Invoked when clicking on a selected list item control.
    /// <param name="ctrl">The selected list item control.</param>
    protected override void OnClickListControlSelItem(CBasicListItemControl ctrl)
    {
      // With no subscriber, the click is ignored.
      if (this.EventClickSelItem != null)
        this.EventClickSelItem(ctrl);
    }
  }
}
