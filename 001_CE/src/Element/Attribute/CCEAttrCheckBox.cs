/*
 * Edits a boolean attribute with a single check box, captioned with the view description's long
 * name or else the attribute's name; there are no separate name or unit labels. The constructor
 * builds the box and loads its state. UpdateData reloads the state from the attribute, and
 * SaveData stores Checked back into it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;

using System.Xml.Serialization;

using ExCS = CE.PriroTec.Exception;
using CE.PriroTec.Localization;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CCEAttrCheckBox")]
public class CCEAttrCheckBox : CBasicAttrControl
{
  private CheckBox  m_checkBox  = null;

  public CCEAttrCheckBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attr, attrViewDesc, controlHandler )
  {
    CreateAllControls();
  }

  protected  void  CreateAllControls()
  {
    m_checkBox                      = new CheckBox();
    if ( m_checkBox != null )
    {
      // This is a direct cast, so an attribute that is not a CCEBoolAttribute throws here; bAttr
      // is null only when there is no attribute.
      CCEBoolAttribute bAttr        = (CCEBoolAttribute)p_attr;
      if ( m_attrViewDesc != null ) 
        m_checkBox.Text             = m_attrViewDesc.p_sLongname;
      else
        m_checkBox.Text             = p_attr.p_sName;
      m_checkBox.Location           = new Point(0,0);
      // The box is placed at the panel's top-left corner, and only its width is fitted to the
      // caption.
      CE.Form.ControlHelper.CCEControlHelper.AutoSizeControl( m_checkBox, CE.Form.ControlHelper.CCEControlHelper.ESizeConstraint.ASC_WIDTH );
      if ( bAttr != null )
        m_checkBox.CheckState   = bAttr.p_bValue ? CheckState.Checked : CheckState.Unchecked;
    }

    m_ctrlList.Add( m_checkBox );
  }

  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public override void  UpdateData()
  {
    CCEBoolAttribute bAttr        = (CCEBoolAttribute)p_attr;
    if ( bAttr != null )
      m_checkBox.CheckState       = bAttr.p_bValue ? CheckState.Checked : CheckState.Unchecked;
  }

  public override  bool  SaveData()
  {
    CCEBoolAttribute bAttr = (CCEBoolAttribute)p_attr;
    // Always returns true; without an attribute nothing is stored.
    if ( bAttr != null )
      bAttr.p_bValue = m_checkBox.Checked;
    return true;
  }
}
}
