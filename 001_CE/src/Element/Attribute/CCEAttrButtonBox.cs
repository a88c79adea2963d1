/*
 * Shows an attribute as an image button captioned with its display text, placed between the name
 * and unit labels built by CBasicAttrLabelControl. Clicks go to the control handler together with
 * this control, so the handler can tell which attribute was pressed. SaveData writes the caption
 * back as the attribute's value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;

using CE.Element.BasicElement;
using CE.Form.ExtendedControl;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CCEAttrButtonBox")]
public class CCEAttrButtonBox : CBasicAttrLabelControl
{
  private CImageButton  m_buttonBox  = null;

  public CCEAttrButtonBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attr, attrViewDesc, controlHandler )
  {}

  protected override Control CreateDataControl()
  {
    m_buttonBox             = new CImageButton();
    m_buttonBox.Text        = p_attr.ToDisplay();
    m_buttonBox.Click      += new EventHandler( OnButtonClick);    

    if ( m_attrViewDesc != null )
    {
      CAttrViewDescProperty vDescProp = m_attrViewDesc.GetProperty(1); // button properties
      if ( vDescProp != null )
      {
        m_buttonBox.ForeColor       = vDescProp.p_colorFG;
        m_buttonBox.BackColor       = vDescProp.p_colorBG;
        m_buttonBox.Font            = CE.PriroTec.FontHelper.CFontHelper.CreateFont( m_buttonBox.Font, vDescProp.p_sFontName, vDescProp.p_fFontSize, vDescProp.p_fontStyle );
        // An empty size in the view description means none was set, so the button keeps its
        // default size.
        if ( vDescProp.p_size != Size.Empty )
          m_buttonBox.Size          = vDescProp.p_size;
        m_buttonBox.Visible         = vDescProp.p_bVisible;
      }
    }
    
   return m_buttonBox;
  }

  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public override void  UpdateData()
  {
    m_buttonBox.Text            = p_attr.ToDisplay();    
    m_buttonBox.Refresh();
  }
  
  public override  bool  SaveData()
  {
    try
    {
      // Only a CEValidateException from the setter is dropped, leaving the old value; other
      // exceptions propagate out of SaveData.
      p_attr.p_sValue   = m_buttonBox.Text;
    }
    catch ( CE.PriroTec.Exception.CEValidateException )
    {
    }
   
    return true;
  }
  private void  OnButtonClick( object sender, EventArgs evtArg )
  {
    // Passing this as the last argument lets the handler reach the attribute through GetAttribute.
    if ( m_controlHandler != null )
      m_controlHandler.OnButtonClick( sender, evtArg, this );
  }

}
}
