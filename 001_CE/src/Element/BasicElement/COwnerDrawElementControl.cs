using System;
using System.Drawing;
using System.Windows.Forms;


using CE.PriroTec.Logging;
using CE.Form.ExtendedControl;

using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// defines an element control
	/// </summary>
	public class COwnerDrawElementControl : CBasicElementControl
	{
        // has all attribute control for one element
        private CBasicAttrControlList m_attrCtrlList = null;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="basicElement">the basic element</param>
		/// <param name="controlHandler">handler for all controls</param>
		/// <param name="elemViewDesc">viewer description</param>
		public COwnerDrawElementControl(CCEBasicElement basicElement, IBasicElementControlHandler controlHandler, CCEElementViewDesc elemViewDesc) :
			base(basicElement, controlHandler, elemViewDesc)
		{
			// Controls must exist before SetPosControls places them and sizes this control.
			CreateControls();

			SetPosControls();
		}

		#region create()
		/// <summary>
		/// create all controls for this element
		/// </summary>
		protected virtual void CreateControls()
		{
			// has an element?
			if( m_basicElement == null ||
				m_elemViewDesc == null )
				return;

			// create only if element and view desc has attributes
			if( m_basicElement.p_attrList == null ||
				m_elemViewDesc.p_attrDescList == null )
				return;

			// create control list
			m_attrCtrlList = new CBasicAttrControlList();

			// create one attribut control for every attribute in the view
			CBasicAttrControl attrCtrl = null;
			CCEAttributeViewDesc attrViewDesc = null;
			for( int i=0; i < m_elemViewDesc.p_attrDescList.Count; i++ )
			{
				attrViewDesc = (CCEAttributeViewDesc)m_elemViewDesc.p_attrDescList[i];
				if( attrViewDesc != null &&
					attrViewDesc.p_bVisible)
				{
					// A view attribute with a name list groups several element attributes into one
					// control; names not found on the element are skipped.
					if( attrViewDesc.p_attrNameList.Count > 0 )
					{
						CCEAttributeList attrList = new CCEAttributeList();
						string attrName;
						CCEAttribute attr = null;
						for( int j = 0; j < attrViewDesc.p_attrNameList.Count; j++ )
						{
							attrName = (string) attrViewDesc.p_attrNameList[j];
							attr = m_basicElement.GetAttribute(attrName);
							if( attr != null )
								attrList.Add(attr);
						}

						attrCtrl = CCEAttributeControl.CreateControl(ref attrList, attrViewDesc, m_controlHandler);
					}
					else
					{
						// Without a name list, the view attribute's own name picks the element
						// attribute; it may be null here.
						CCEAttribute attr = m_basicElement.GetAttribute(attrViewDesc.p_sName);

						attrCtrl = CCEAttributeControl.CreateControl(ref attr, attrViewDesc, m_controlHandler);
					}

					// Only controls the factory returned are kept; hidden view attributes never
					// get one.
					if( attrCtrl != null )
						m_attrCtrlList.Add(attrCtrl);
				}
			}
		}

		/// <summary>
		/// set controls fit to size
		/// </summary>
		protected virtual void SetPosControls()
		{
			int myClientWidth = 0;
			int myClientHeight = 0;

			CBasicAttrControl attrCtrl = null;
			CAttrViewDescProperty viewProp = null;
			try
			{
				// With no control list, for example when the element has no attributes, this
				// throws, is swallowed, and the size becomes 0 by 0.
				m_attrCtrlList.GetFirst(out attrCtrl);
				while( attrCtrl != null)
				{
					// initialize the bounds of the attribute controls
					Point pointMin = new Point(Int32.MaxValue, Int32.MaxValue);
					// Bounds start at 0, so the size always covers the origin: a control at
					// (10,20) of 30 by 15 gives 40 by 35.
					Point pointMax = new Point(0, 0);

					if( attrCtrl.p_attrViewDesc != null )
					{
						for( int i=0; i < attrCtrl.p_ctrlList.Count; i++ )
						{
							Control c = (Control) attrCtrl.p_ctrlList[i];
							if( c != null )
							{
								// Properties are matched by index to the controls; a control with
								// no property is hidden and not added.
								viewProp = attrCtrl.p_attrViewDesc.GetProperty(i);
								if( viewProp != null )
								{
									// set points
									{
										// set control properties
										c.Location = viewProp.p_location;

										pointMin.X = System.Math.Min(pointMin.X, c.Location.X);
										pointMin.Y = System.Math.Min(pointMin.Y, c.Location.Y);

										pointMax.X = System.Math.Max(pointMax.X, c.Location.X + c.Width);
										pointMax.Y = System.Math.Max(pointMax.Y, c.Location.Y + c.Height);

										// add control to this control
										base.Controls.Add(c);
									}
								}
								else
									c.Visible = false;
							}
						}
					}
					
					myClientWidth  = System.Math.Max(myClientWidth, pointMax.X);
					myClientHeight = System.Math.Max(myClientHeight, pointMax.Y);

					m_attrCtrlList.GetNext(out attrCtrl);
				}
			}
			catch
			{}

			// The client size is the far corner of all placed controls; an exception keeps only
			// the controls counted before it.
			ClientSize = new Size(myClientWidth, myClientHeight);
		}
		#endregion

		#region save()
		/// <summary>
		/// save all data for all attribute in this control
		/// </summary>
		public override bool SaveData()
		{
			bool bSuccess = true;

			CBasicAttrControl attrCtrl = null;
			try
			{
				m_attrCtrlList.GetFirst(out attrCtrl);
				// Saving stops at the first control that fails, so later controls are not saved.
				while( bSuccess && attrCtrl != null)
				{
					bSuccess = bSuccess && attrCtrl.SaveData();

					m_attrCtrlList.GetNext(out attrCtrl);
				}
			}
			catch
			{}

			return bSuccess;
		}
		#endregion

		#region update()
		/// <summary>
		/// update all attribute controls with the data from the attributes
		/// </summary>
		public override void UpdateData()
		{
			CBasicAttrControl attrCtrl = null;
			try
			{
				m_attrCtrlList.GetFirst(out attrCtrl);
				while( attrCtrl != null)
				{
					attrCtrl.UpdateData();

					m_attrCtrlList.GetNext(out attrCtrl);
				}
			}
			catch
			{}

			// Refresh runs even when the update loop threw.
			this.Refresh();
		}
		#endregion
	}
}
