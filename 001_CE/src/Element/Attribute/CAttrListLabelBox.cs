/*
 * Shows a list of attributes as one label whose text is the view description's format string,
 * filled with each attribute's display text. The base constructor builds the name and unit labels
 * from the first attribute and calls CreateDataControl, which styles the label from
 * view-description property 1 and fills it through UpdateData. SaveData changes no attribute and
 * always returns true.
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
[aClass("CAttrListLabelBox")]
public class CAttrListLabelBox : CBasicAttrListLabelControl
{
  protected CBasicLabel m_labData    = null;

  public CAttrListLabelBox( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attrList, attrViewDesc, controlHandler )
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
    UpdateData();
    return m_labData;
  }
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public override void  UpdateData()
  {
    try
    {
      // Array slots follow list order, so placeholder {0} is the first attribute and {1} the
      // second; for example, format "{0} x {1}" with display texts "10" and "20" gives "10 x 20".
      string[] attrDisplay            = new string[ p_attrList.Count ];
      int i                           = 0;
      CCEAttribute attr               = null;
      p_attrList.GetFirst( out attr );
      for ( ; attr != null; i++, p_attrList.GetNext( out attr ) )
        attrDisplay[i]                = attr.ToDisplay();
      // An empty format leaves the label text as it is. A placeholder past the end of the array,
      // or a null view description, throws; the exception is swallowed and the text again stays
      // unchanged.
      if ( m_attrViewDesc.p_sFormat.Length > 0 )
      {
        m_labData.Text                = string.Format( m_attrViewDesc.p_sFormat, attrDisplay );
        m_labData.Refresh();
      }
    }
    catch
    {
    }

  }
  
  public override  bool  SaveData()
  {
    try
    {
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
