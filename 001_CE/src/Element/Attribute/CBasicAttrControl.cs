/*
 * Base classes for the attribute editor panels. CBasicAttrControl is a CBasicViewForm created
 * without background painting. It keeps the attributes in a list, plus the view description and
 * the handler that receives control events; its single-attribute view, p_attr, is just the first
 * list entry. The two label-control subclasses build their children in the constructor: a name
 * label, the data control returned by the derived CreateDataControl, and a unit label when the
 * first attribute implements ICEAttrUnit. These are appended in that order to the list exposed as
 * p_ctrlList. Derived classes then copy attribute values into their controls with UpdateData and
 * back with SaveData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE;
using CE.PriroTec.InfoAttribute;
using CE.Form;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;

using System.Xml.Serialization;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CBasicAttrControl")]
public abstract class CBasicAttrControl : CE.Form.CBasicViewForm, ICEAttributeControl
{
  /// <summary>
  /// Child controls in display order; the subclasses fill it, this class only creates it.
  /// </summary>
  protected CE.Form.ExtendedControl.CBasicControlList m_ctrlList      = null;
  /// <summary>
  /// Backing store for p_attrList; stays null until the first get or set.
  /// </summary>
  protected CCEAttributeList  m_attrList             = null;
  protected CCEAttributeViewDesc  m_attrViewDesc     = null;
  
  /// <summary>
  /// Receives button and text events forwarded by derived controls; it may be null, and the
  /// forwarders check for that.
  /// </summary>
  protected IBasicElementControlHandler m_controlHandler      = null;

  public CE.Form.ExtendedControl.CBasicControlList p_ctrlList { get { return m_ctrlList; } }
  
  /// <summary>
  /// Creates an empty list on demand, so p_attr and callers never get a null list, even after the
  /// list was set to null.
  /// </summary>
  public CCEAttributeList p_attrList
  {
    get 
    {
      if ( m_attrList == null )
        m_attrList      = new CCEAttributeList();
      return m_attrList;
    }
    set { m_attrList = value; }
  }
  /// <summary>
  /// Reads the first entry, or null when the list is empty.
  /// </summary>
  public CCEAttribute p_attr
  {
    get 
    {
      CCEAttribute attr = null;
      p_attrList.GetFirst(out attr);
      return attr;
    }
    set 
    {
      // Assigning replaces the whole list content with at most one entry; assigning null leaves
      // the list empty.
      p_attrList.Clear();
      if ( value != null )
        p_attrList.Add( value );
    }
  }
  public CCEAttribute GetAttribute() { return p_attr; }
  
  public CCEAttributeViewDesc p_attrViewDesc
  {
    get { return m_attrViewDesc; }
  }
  
  public CBasicAttrControl( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( false )
  {
    // Goes through p_attr, so the list is created and holds exactly this attribute, or nothing
    // when attr is null.
    p_attr                    = attr;
    m_attrViewDesc            = attrViewDesc;
    m_controlHandler          = controlHandler;
    
    m_ctrlList                = new  CBasicControlList();
  }
  
  public CBasicAttrControl( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( false )
  {
    // Stores the caller's list object itself, not a copy, so entries added or removed later are
    // seen by both.
    p_attrList                = attrList;
    m_attrViewDesc            = attrViewDesc;
    m_controlHandler          = controlHandler;
    
    m_ctrlList                = new  CBasicControlList();
  }
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public abstract void UpdateData(); // retrieve the attribute values and display in control
  /// <summary>
  /// Copies the control contents back into the attributes and returns a success flag.
  /// </summary>
  public abstract  bool  SaveData();

  //////////////////////////////////////////////////////////////////////
  // overloads
  //////////////////////////////////////////////////////////////////////
  protected override void OnPaint(PaintEventArgs e)
  {
    base.OnPaint(e);
  }
}

[aClass("CBasicAttrLabelControl")]
[aAuthor("Christian Valreza")]
public abstract class CBasicAttrLabelControl : CBasicAttrControl
{

  /// <summary>
  /// CreateAllControls runs inside the base constructor chain. A derived CreateDataControl
  /// therefore executes before the derived constructor body and can rely only on fields set by the
  /// base constructors and by field initializers.
  /// </summary>
  public CBasicAttrLabelControl( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attr, attrViewDesc, controlHandler )
  {
    ///////////////////////////////////
    // Create labels and data box
    CreateAllControls();
  }

  protected virtual void CreateAllControls()
  {
    CBasicLabel labName         = null;
    CBasicLabel labUnit         = null;

    labName                     = new CBasicLabel();
    labName.TextAlign           = EContentAlignment.MiddleLeft;
    // With a view description, the name label shows its long name and takes its style from
    // property 0. Without one, it falls back to the attribute's own name, or an empty text.
    if ( m_attrViewDesc != null ) 
    {
      CAttrViewDescProperty vDescProp = m_attrViewDesc.GetProperty(0); // label properties
      if ( vDescProp != null )
      {
        labName.ForeColor       = vDescProp.p_colorFG;
        labName.Font            = CE.PriroTec.FontHelper.CFontHelper.CreateFont( labName.Font, vDescProp.p_sFontName, vDescProp.p_fFontSize, vDescProp.p_fontStyle );
        labName.Visible         = vDescProp.p_bVisible;
      }
      labName.Text              = m_attrViewDesc.p_sLongname;
    }
    else
      labName.Text              = p_attr != null ? p_attr.p_sName : "";

    // unit label
    ICEAttrUnit attrUnit        = null;
    // The cast throws InvalidCastException for an attribute without a unit; that is caught, and
    // because labUnit is created only after the cast succeeds, no unit label is added.
    try
    {
      if ( p_attr != null )
      {
        attrUnit                = (ICEAttrUnit)p_attr;
        labUnit                 = new CBasicLabel();
      }
    }
    catch ( InvalidCastException )
    {
    }
    if ( labUnit != null && attrUnit != null )
    {
      labUnit.TextAlign         = EContentAlignment.MiddleLeft;
      // The unit text comes from the global unit table for the attribute's unit type, and the
      // label is then sized in width to fit it.
      labUnit.Text              = CE.PriroTec.Mathematics.CCEGlobMathUnit.unit.GetUnitTypeText( attrUnit.p_unitType );
      CE.Form.ControlHelper.CCEControlHelper.AutoSizeControl( labUnit, CE.Form.ControlHelper.CCEControlHelper.ESizeConstraint.ASC_WIDTH );
    }
    //////////////////////////
    // Create Attribute Data
    Control ctrlData            = null;
    // Without an attribute no data control is built, leaving only the name label.
    if ( p_attr != null )
    {
      ctrlData                  = CreateDataControl(); // derived class implementation
    }

    // The order of these adds is the display order: name, then data, then unit.
    m_ctrlList.Add( labName );
    if ( ctrlData != null)
      m_ctrlList.Add( ctrlData );
    if ( labUnit != null )
      m_ctrlList.Add( labUnit );
  }  
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  protected abstract Control CreateDataControl();
}

/// <summary>
/// Same build sequence as CBasicAttrLabelControl, but for a list of attributes; the name and unit
/// labels come from the first list entry only.
/// </summary>
[aClass("CBasicAttrListLabelControl")]
[aAuthor("Christian Valreza")]
public abstract class CBasicAttrListLabelControl : CBasicAttrControl
{

  public CBasicAttrListLabelControl( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attrList, attrViewDesc, controlHandler )
  {
    ///////////////////////////////////
    // Create labels and data box
    CreateAllControls();
  }

  protected virtual void CreateAllControls()
  {
    CBasicLabel labName         = null;
    CBasicLabel labUnit         = null;
    
    labName                     = new CBasicLabel();
    labName.TextAlign           = EContentAlignment.MiddleLeft;
    if ( m_attrViewDesc != null ) 
    {
      CAttrViewDescProperty vDescProp = m_attrViewDesc.GetProperty(0); // label properties
      if ( vDescProp != null )
      {
        labName.ForeColor       = vDescProp.p_colorFG;
        labName.Font            = CE.PriroTec.FontHelper.CFontHelper.CreateFont( labName.Font, vDescProp.p_sFontName, vDescProp.p_fFontSize, vDescProp.p_fontStyle );
        labName.Visible         = vDescProp.p_bVisible;
      }
      labName.Text              = m_attrViewDesc.p_sLongname;
    }
    else
      labName.Text              = p_attr != null ? p_attr.p_sName : "";

    // unit label
    ICEAttrUnit attrUnit        = null;
    try
    {
      if ( p_attr != null )
      {
        attrUnit                = (ICEAttrUnit)p_attr;
        labUnit                 = new CBasicLabel();
      }
    }
    catch ( InvalidCastException )
    {
    }
    if ( labUnit != null && attrUnit != null )
    {
      labUnit.TextAlign         = EContentAlignment.MiddleLeft;
      labUnit.Text              = CE.PriroTec.Mathematics.CCEGlobMathUnit.unit.GetUnitTypeText( attrUnit.p_unitType );
      CE.Form.ControlHelper.CCEControlHelper.AutoSizeControl( labUnit, CE.Form.ControlHelper.CCEControlHelper.ESizeConstraint.ASC_WIDTH );
    }
    //////////////////////////
    // Create Attribute Data
    Control ctrlData            = null;
    // An empty list has no first entry, so CreateDataControl is skipped and only the name label is
    // added.
    if ( p_attr != null )
    {
      ctrlData                  = CreateDataControl(); // derived class implementation
    }

    m_ctrlList.Add( labName );
    if ( ctrlData != null)
      m_ctrlList.Add( ctrlData );
    if ( labUnit != null )
      m_ctrlList.Add( labUnit );
  }  
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  protected abstract Control CreateDataControl();
}
}
