/*
 * Static factory that picks and builds the editor control for one attribute or for a list of
 * attributes. For a single attribute, the view description's control type decides first. When
 * there is no description, or its type is not handled, the attribute's data type picks a text box,
 * a right-aligned number box or a check box. With no attribute and no chosen control, a label box
 * is built. For a list, only the label and multi-line label types are supported, and every other
 * case returns null. Each private helper just constructs the chosen class, so all child controls
 * are built inside those constructors.
 */
using System;
using System.Windows.Forms;

using System.Xml.Serialization;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Exception;
using CE.Form;
using CE.Form.ExtendedControl;
using CE.PriroTec.Mathematics;
using CE.PriroTec.Format;
using CE.PriroTec.Logging;
using CE.PriroTec.FontHelper;
using CE.PriroTec.Localization;
using CE.Element.BasicElement;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CCEAttributeControl")]
public class CCEAttributeControl
{
  /// <summary>
  /// The private constructor keeps the class usable only through its static methods.
  /// </summary>
  private CCEAttributeControl() {}

  ///////////// Static methods /////////////////
  public static CBasicAttrControl CreateControl( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    // Stays true when there is no view description or its type reaches the default case; that
    // leads to data-type selection below.
    bool bDefaultControl  = true;
    CBasicAttrControl attrControl = null;

    if ( attrViewDesc != null )
    {
      bDefaultControl = false;
      switch ( attrViewDesc.p_controlType.p_acType )
      {
        case EAttributeControlType.ACT_TEXTBOX  :   attrControl = CreateAttrTextBox( ref attr, attrViewDesc, controlHandler );
                                                    break;
        
        case EAttributeControlType.ACT_CHECKBOX :   attrControl = CreateAttrCheckBox( ref attr, attrViewDesc, controlHandler );
                                                    break;
        
        case EAttributeControlType.ACT_BUTTON   :   attrControl = CreateAttrButtonBox( ref attr, attrViewDesc, controlHandler );
                                                    break;
        
        case EAttributeControlType.ACT_LABEL    :   attrControl = CreateAttrLabelBox( ref attr, attrViewDesc, controlHandler );
                                                    break;
                                                    
        case EAttributeControlType.ACT_MULTILINELABEL:
                                                    attrControl = CreateAttrMultiLineLabelBox( ref attr, attrViewDesc, controlHandler );
                                                    break;

        case EAttributeControlType.ACT_HLINE    :   attrControl = CreateAttrHLineControl( ref attr, attrViewDesc, controlHandler );
                                                    break;

        // Unlisted control types are not treated as errors; they fall back to data-type selection.
        default:                                    bDefaultControl = true;
                                                    break;
      }
    }    

    // Create default control
    if ( attr != null )
    {
      // An explicit control type from the view description always wins over the data type.
      if (bDefaultControl)
      {
        // Example: an ADT_DOUBLE attribute with no view description gets a right-aligned text box,
        // ADT_BOOL gets a check box, and ADT_CHAR, ADT_DATETIME and unlisted types get a plain
        // text box.
        switch ( attr.DataType() )
        {
          case CCEAttribute.EAttrDataType.ADT_INT:          attrControl = CreateAttrNumberBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          case CCEAttribute.EAttrDataType.ADT_FLOAT:        attrControl = CreateAttrNumberBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_DOUBLE:       attrControl = CreateAttrNumberBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_DECIMAL:      attrControl = CreateAttrNumberBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_DECIMAL_UNIT: attrControl = CreateAttrNumberBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_BOOL:         attrControl = CreateAttrCheckBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_CHAR:         attrControl = CreateAttrTextBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          case CCEAttribute.EAttrDataType.ADT_DATETIME:     attrControl = CreateAttrTextBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
          
          default:                                          attrControl = CreateAttrTextBox( ref attr, attrViewDesc, controlHandler );
                                                            break;
        }
      }
    }
    else
    {
      // With no attribute, a control already chosen by the view description is kept and built
      // without an attribute; otherwise a label box is used, which then holds only its name label.
      if ( attrControl == null )
        attrControl = CreateAttrLabelBox( ref attr, attrViewDesc, controlHandler );
    }

    // Null can come back only from the multi-line label helper; constructor exceptions from the
    // other helpers propagate instead.
    return attrControl;
  }
  /// <summary>
  /// Returns null when the description is null or asks for anything other than a label or a
  /// multi-line label.
  /// </summary>
  public static CBasicAttrControl CreateControl( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CBasicAttrControl attrControl = null;

    if ( attrViewDesc != null )
    {
      switch ( attrViewDesc.p_controlType.p_acType )
      {
        case EAttributeControlType.ACT_LABEL    :   attrControl = CreateAttrLabelBox( ref attrList, attrViewDesc, controlHandler );
                                                    break;
                                                    
        case EAttributeControlType.ACT_MULTILINELABEL:
                                                    attrControl = CreateAttrMultiLineLabelBox( ref attrList, attrViewDesc, controlHandler );
                                                    break;

        default:                                    break;
      }
    }    

    return attrControl;
  }

  private static CCEAttrTextBox CreateAttrTextBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CCEAttrTextBox attrTBox = new CCEAttrTextBox( ref attr, attrViewDesc, controlHandler );
    return attrTBox;
  }
  /// <summary>
  /// The same text box as for text attributes; only the alignment differs, so numbers line up on
  /// the right.
  /// </summary>
  private static CCEAttrTextBox CreateAttrNumberBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CCEAttrTextBox attrNBox = new CCEAttrTextBox( ref attr, attrViewDesc, controlHandler );
    // Relies on the constructor having created the inner text box, which happens whenever attr is
    // not null.
    attrNBox.TextAlign      = HorizontalAlignment.Right;
    return attrNBox;
  }

  private static CCEAttrCheckBox CreateAttrCheckBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CCEAttrCheckBox attrCKBox = new CCEAttrCheckBox( ref attr, attrViewDesc, controlHandler );
    return attrCKBox;
  }
  
  private static CCEAttrButtonBox CreateAttrButtonBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CCEAttrButtonBox attrBoxBox = new CCEAttrButtonBox( ref attr, attrViewDesc, controlHandler );
    return attrBoxBox;
  }

  private static CAttrLabelBox CreateAttrLabelBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CAttrLabelBox attrLBox = new CAttrLabelBox( ref attr, attrViewDesc, controlHandler );
    return attrLBox;
  }

  /// <summary>
  /// The list overload of CreateAttrLabelBox; the type of the ref parameter selects it.
  /// </summary>
  private static CAttrListLabelBox CreateAttrLabelBox( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CAttrListLabelBox attrLBox = new CAttrListLabelBox( ref attrList, attrViewDesc, controlHandler );
    return attrLBox;
  }
  private static CAttrMultiLineLabelBox CreateAttrMultiLineLabelBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CAttrMultiLineLabelBox attrLBox = null;
    
    try
    {    
      // Wraps the single attribute in a new one-entry list so it can use the list-based multi-line
      // label.
      CCEAttributeList attrList = new CCEAttributeList();
      attrList.Add( attr );

      // A missing format becomes "{0}", the first attribute's display text. This writes into the
      // passed view description, so every later user of that object also sees "{0}".
      if ( attrViewDesc.p_sFormat == null )
        attrViewDesc.p_sFormat = "{0}";
        
      attrLBox = new CAttrMultiLineLabelBox( ref attrList, attrViewDesc, controlHandler );
    }
    catch
    {
    }
    // Any exception, including one from a null view description, is swallowed and yields null.
    return attrLBox;
  }
  private static CAttrMultiLineLabelBox CreateAttrMultiLineLabelBox( ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CAttrMultiLineLabelBox attrLBox = new CAttrMultiLineLabelBox( ref attrList, attrViewDesc, controlHandler );
    return attrLBox;
  }

  private static CAttrHLineControl CreateAttrHLineControl( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  {
    CAttrHLineControl attrLBox = new CAttrHLineControl( ref attr, attrViewDesc, controlHandler );
    return attrLBox;
  }
}
}
