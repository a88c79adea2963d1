/*
 * Draws an attribute as one horizontal line, placed using the description property of its view
 * description. The line is put in m_ctrlList. It holds no data, so loading and saving do nothing.
 */
using System.Drawing;
using System.Windows.Forms;

using CE.Form.ExtendedControl;
using CE.Element.BasicElement;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttrHLineControl.
	/// </summary>
	[aAuthor("John Doe")]
	[aClass("CAttrHLineControl")]
	public class CAttrHLineControl : CBasicAttrControl
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CAttrHLineControl(ref CCEAttribute attr, CCEAttributeViewDesc attrViewDesc, IBasicElementControlHandler controlHandler) : base(ref attr, attrViewDesc, controlHandler)
		{
            // Runs after the base constructor has finished, so the base class is set up before the
            // line is built.
            CreateAllControls();
        }
        
        protected virtual void CreateAllControls() 
        {
            if(m_attrViewDesc != null) 
            {
                // Description:
                CAttrViewDescProperty propDesc = m_attrViewDesc.GetProperty((short)CAttrViewDescProperty.EPROPERTY_TAG.PT_DESCRIPTION);
                if(propDesc != null) 
                {
                    // Both ends use the property's Y, so the line is horizontal and its length is
                    // the property's width. For location (10, 20) and width 100 it runs from (10,
                    // 20) to (110, 20). The property's height is not used.
                    CGraphicLineControl lineControl = new CGraphicLineControl(new Point(propDesc.p_location.X, propDesc.p_location.Y), 
                                                                              new Point(propDesc.p_location.X + propDesc.p_size.Width, propDesc.p_location.Y), 
                                                                              new Pen(propDesc.p_colorFG));
                    lineControl.Visible = propDesc.p_bVisible;
                    m_ctrlList.Add(lineControl);
                }
            }
        }

		#region CBasicAttrControl OVERRIDEN METHODES

        public override void UpdateData() {}

        /// <summary>
        /// Returns true because the line holds no value that could fail to save.
        /// </summary>
        public override bool SaveData() {return true;}

		#endregion

	}
}
