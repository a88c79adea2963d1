/*
 * Shows the values of an attribute list as one multi-line label, with the text built from a format
 * string in the view description. CreateDataControl builds the label and applies font, colour,
 * size and visibility from the font property. It then calls UpdateData, which collects each
 * attribute's display text in list order and fills the format's numbered placeholders with them.
 * Nothing is edited here, so saving has no effect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.ConvertHelper;
using CE.Element.Attribute;
using CE.PriroTec.InfoAttribute;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttrMultiLineLabelBox.
	/// </summary>
	[aAuthor("John Doe")]
	[aClass("CAttrMultiLineLabelBox")]
	public class CAttrMultiLineLabelBox : CBasicAttrListLabelControl
	{
        /// <summary>
        /// Set by CreateDataControl; UpdateData does nothing while it is still null.
        /// </summary>
        protected CMultiLineLabel m_multiLabData = null;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CAttrMultiLineLabelBox(ref CCEAttributeList attrList, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler) : base(ref attrList, attrViewDesc, controlHandler)
        {
		}
        
		#region CBasicAttrControl OVERRIDEN METHODES
        protected override Control CreateDataControl() 
        {
            // Assigned to the field before UpdateData runs, because UpdateData only fills the
            // label once the field is set.
            m_multiLabData = new CMultiLineLabel();
            if(m_attrViewDesc != null)
            {
                // Aussehen: Zeichensatz:
                CAttrViewDescProperty propFont = m_attrViewDesc.GetProperty((short)CAttrViewDescProperty.EPROPERTY_TAG.PT_FONT);
                if(propFont != null)
                {
                    m_multiLabData.ForeColor = propFont.p_colorFG;
                    m_multiLabData.Font = CE.PriroTec.FontHelper.CFontHelper.CreateFont(m_multiLabData.Font, propFont.p_sFontName, propFont.p_fFontSize, propFont.p_fontStyle);
                    // Anzahl Reihen:
                    if(propFont.p_size != Size.Empty)
                        m_multiLabData.Size = propFont.p_size;
                    // Visible:
                    m_multiLabData.Visible = propFont.p_bVisible;
                }
            }

            // Daten:
            UpdateData();
            return m_multiLabData;
        }

        public override void UpdateData() 
        {
            if(m_multiLabData != null && p_attrList != null && m_attrViewDesc != null)
            {
                try
                {
                    // Sized to the list's count, so placeholder {0} takes the first attribute, {1}
                    // the second, and so on. With format "{0} x {1}" and values 3 and 4, the label
                    // reads "3 x 4".
                    string[] sArray = new string[p_attrList.Count];

                    // Wert aus Attributliste holen:
                    int nIndex = 0;
                    CCEAttribute attr = null;
                    p_attrList.GetFirst(out attr);
                    while(attr != null)
                    {
                        sArray[nIndex++] = attr.ToDisplay();
                        p_attrList.GetNext(out attr);
                    }

                    // With an empty format the label keeps its previous text. A placeholder beyond
                    // the number of attributes makes String.Format throw, and the catch below
                    // leaves the text as it was.
                    if(m_attrViewDesc.p_sFormat.Length > 0)
                    {
                        m_multiLabData.Text = String.Format(m_attrViewDesc.p_sFormat, sArray);
                        m_multiLabData.Refresh();
                    }
                }
                catch 
                {
                    return;
                }
            }
        }

        public override bool SaveData() 
        {
            try
            {
            }
            catch(CE.PriroTec.Exception.CEValidateException)
            {
            }

            return true;
        }

		#endregion

	}
}
