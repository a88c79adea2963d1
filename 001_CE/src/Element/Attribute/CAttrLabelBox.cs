/*
 * Shows one attribute as a read-only text label between the name and unit labels that
 * CBasicAttrLabelControl builds. When there is an attribute, the base constructor calls
 * CreateDataControl, which makes the label, styles it from view-description property 1 and fills
 * it with the attribute's display text. UpdateData reloads that text, and SaveData writes the
 * label text back as the attribute's value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE;
using CE.PriroTec.InfoAttribute;

using System.Xml.Serialization;

using CE.PriroTec.Localization;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;
using CE.PriroTec.FontHelper;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CAttrLabelBox")]
public class CAttrLabelBox : CBasicAttrLabelControl
{
  /// <summary>
  /// Set by CreateDataControl while the base constructor runs; stays null when there is no
  /// attribute.
  /// </summary>
  protected CBasicLabel m_labData    = null;

  public CAttrLabelBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attr, attrViewDesc, controlHandler )
  {}

  protected override Control CreateDataControl()
  {
    m_labData               = new CBasicLabel();
    m_labData.TextAlign     = EContentAlignment.MiddleLeft;
    if ( m_attrViewDesc != null ) 
    {
      CAttrViewDescProperty vDescProp = m_attrViewDesc.GetProperty(1); // data label properties
      if ( vDescProp != null )
      {
        m_labData.ForeColor       = vDescProp.p_colorFG;
        m_labData.Font            = CFontHelper.CreateFont( m_labData.Font, vDescProp.p_sFontName, vDescProp.p_fFontSize, vDescProp.p_fontStyle );
        m_labData.Visible         = vDescProp.p_bVisible;
      }
    }
    try
    {
      // A failure while formatting the value is swallowed, so the label stays empty but the
      // control is still returned.
      m_labData.Text            = p_attr.ToDisplay();
    }
    catch
    {
    }
    return m_labData;
  }
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public override void  UpdateData()
  {
    try
    {
      m_labData.Text  = p_attr.ToDisplay();    
      m_labData.Refresh();
    }
    catch
    {
    }
  }
  
  public override  bool  SaveData()
  {
    try
    {
      // Any exception from the value setter is dropped, so the attribute keeps its old value while
      // SaveData still reports success.
      p_attr.p_sValue   = m_labData.Text;
    }
    catch ( CE.PriroTec.Exception.CEValidateException )
    {
    }
    catch
    {
    }

   
    return true;
  }
}
}
