/*
 * Edits an attribute as a text box between the name and unit labels of CBasicAttrLabelControl, and
 * checks the typed text against the attribute's first description. The box is filled from the
 * attribute's display text, limited in length by a text description, and reports every text change
 * to the control handler. Leaving the box runs ValidateData, and a failed check cancels the focus
 * change and selects the text. SaveData runs the same checks and writes the text into the
 * attribute only when they pass.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CE.PriroTec.InfoAttribute;
using CE.Form.ExtendedControl;
using CE.Element.BasicElement;

namespace CE.Element.Attribute
{
[aAuthor("Christian Valreza")]
[aClass("CCEAttrTextBox")]
public class CCEAttrTextBox : CBasicAttrLabelControl
{
  private CCETextBox  m_textBox   = null;

  public CCEAttrTextBox( ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler )
  : base( ref attr, attrViewDesc, controlHandler )
  {}

  protected override Control CreateDataControl()
  {
    m_textBox               = new CCETextBox();
    m_textBox.Text          = p_attr.ToDisplay();

    m_textBox.Validating    += new CancelEventHandler(TextBox_Validating);
    m_textBox.Validated     += new EventHandler( TextBox_Validated );
    // Forwarded on each change, so the handler sees partial input, not just finished values.
    m_textBox.TextChanged   += new EventHandler( OnTextChanged ); // raised during every key stroke
    
    if ( m_attrViewDesc != null )
    {
      CAttrViewDescProperty vDescProp = m_attrViewDesc.GetProperty(1); // textbox properties
      if ( vDescProp != null )
      {
        m_textBox.ForeColor       = vDescProp.p_colorFG;
        m_textBox.BackColor       = vDescProp.p_colorBG;
        m_textBox.Font            = CE.PriroTec.FontHelper.CFontHelper.CreateFont( m_textBox.Font, vDescProp.p_sFontName, vDescProp.p_fFontSize, vDescProp.p_fontStyle );
        if ( vDescProp.p_size != Size.Empty ) 
          m_textBox.Size          = vDescProp.p_size;
        m_textBox.Visible         = vDescProp.p_bVisible;
      }
      // ReadOnly comes from the view description itself, not from property 1, so it applies even
      // when that property is missing.
      m_textBox.ReadOnly        = m_attrViewDesc.p_bReadOnly;
    }

    CCEAttributeDesc attrDesc = null;
    p_attr.GetAttributeDesc( 0, out attrDesc ); // get attribute description

    // Only a CCETextAttributeDesc, or null, gets through this direct cast; its p_nMaxChar then
    // caps how many characters can be typed.
    CCETextAttributeDesc attrDescText = (CCETextAttributeDesc)attrDesc;
    if ( attrDescText != null )
      m_textBox.MaxLength     = attrDescText.p_nMaxChar;

    return m_textBox;
  }
  private void TextBox_Validating(object sender, CancelEventArgs evtArg)
  {
     try
     {
       ValidateData();

     }
     catch ( CE.PriroTec.Exception.CEValidateException )
     {
       // Cancelling keeps the focus in the box, and selecting all of the text lets the user retype
       // it at once.
       evtArg.Cancel = true;
       m_textBox.Select( 0, m_textBox.Text.Length );
     }

  }
  /// <summary>
  /// Returns true when all checks pass and otherwise throws CEValidateException, so bRet never
  /// becomes false. The checks run in this order: required, exclusive minimum, exclusive maximum,
  /// inclusive minimum, inclusive maximum.
  /// </summary>
  protected bool  ValidateData()
  {
    bool bRet = true;

    CCEAttributeDesc attrDesc = null;
    if ( p_attr.GetAttributeDesc( 0, out attrDesc ) )
    {
      if ( attrDesc != null )
      {
        if ( attrDesc.p_bRequired && m_textBox.Text.Length  == 0 )
  	      throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_REQUIRED, CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_REQUIRED") );
        try
        {
          CCENumberAttributeDesc attrDescNum = null;

          // This is an exact type match, so a description whose type derives from
          // CCENumberAttributeDesc gets no numeric checks.
          if ( attrDesc.GetType() == typeof(CE.Element.Attribute.CCENumberAttributeDesc) )
            attrDescNum       = attrDesc as CCENumberAttributeDesc;
          if ( attrDescNum != null )
          {
            // The text is parsed with the UI number format; text that cannot be parsed throws and
            // lands in the general catch below.
            double dVal       = Convert.ToDouble( m_textBox.Text, CE.PriroTec.Format.CCEGlobFormat.format.p_numberFormatUI );
            // double.MinValue marks a bound as unset. Example: with MinExclusive 0 and
            // MaxInclusive 100, "0" fails the exclusive minimum (0 <= 0), "100" passes, and
            // "100.5" fails the inclusive maximum.
            if ( attrDescNum.p_dMinExclusive != double.MinValue
                 && dVal <= attrDescNum.p_dMinExclusive
               )
  		        throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_MIN_EXCLUSIVE
                                                     , CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_MIN_EXCLUSIVE" )
                                                     );
            if ( attrDescNum.p_dMaxExclusive != double.MinValue
                 && dVal >= attrDescNum.p_dMaxExclusive
               )
  		        throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_MAX_EXCLUSIVE
                                                     , CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_MAX_EXCLUSIVE" )
                                                     );
            if ( attrDescNum.p_dMinInclusive != double.MinValue
                 && dVal < attrDescNum.p_dMinInclusive
               )
  		        throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_MIN_INCLUSIVE
                                                     , CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_MIN_INCLUSIVE" )
                                                     );
            if ( attrDescNum.p_dMaxInclusive != double.MinValue
                 && dVal > attrDescNum.p_dMaxInclusive
               )
  		        throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_MAX_INCLUSIVE
                                                     , CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_MAX_INCLUSIVE" )
                                                     );
          }
        }
        catch ( InvalidCastException cEx )
        {
          CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write( null, cEx );
        }
        catch ( CE.PriroTec.Exception.CEValidateException )
        {
          // Rethrown so that range errors are not turned into the format error by the general
          // catch below.
          throw;
        }
        catch ( Exception ex )
        {
          // The parse failure is logged first, whether or not it is then reported as an error.
          CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write( null, ex );
          // Text that is no number breaks the rule too; an empty box leaves the value undefined.
          if ( m_textBox.Text.Length > 0 )
            throw new CE.PriroTec.Exception.CEValidateException( CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_FORMAT, CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text( "^EVE_FORMAT" ) );
        }
      }
    }

    return bRet;
  }
  private void TextBox_Validated(object sender, EventArgs e)
  {
   
  }
  private void  OnTextChanged( object sender, EventArgs e )
  {
    if ( m_controlHandler != null )
      m_controlHandler.OnTextChanged( sender, e, this );
  }
  //////////////////////////////////////////////////////////////////////
  // Overwritten
  //////////////////////////////////////////////////////////////////////
  public override void  UpdateData()
  {
    m_textBox.Text              = p_attr.ToDisplay();   
    m_textBox.Refresh();
  }
  
  public override  bool  SaveData()
  {
    try
    {
      ValidateData();
      // Reached only when validation passed; on failure the attribute keeps its old value, yet
      // SaveData still returns true.
      p_attr.p_sValue = m_textBox.Text;
    }
    catch ( CE.PriroTec.Exception.CEValidateException )
    {
    }

    
    return true;
  }
  /// <summary>
  /// Works only after CreateDataControl has made the box, which the constructor does when an
  /// attribute is present; the factory uses it to right-align number boxes.
  /// </summary>
  public HorizontalAlignment TextAlign
  {
    get { return m_textBox.TextAlign; }
    set { m_textBox.TextAlign = value; }
  }
 
}
}
