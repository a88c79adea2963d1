/*
 * Shows one element in a form view: an optional title label, a panel of the element's attribute
 * controls, and a bottom bar of image buttons picked from the button-type array. The constructors
 * store their dependencies and call CreateControls, which builds the element panel first and then
 * the button bar. UpdateControlPosition lays both out and runs again on every resize. When the
 * view is entered, InitializeData rebuilds all controls if the panel shows another element than
 * p_element, and otherwise only refreshes the panel's data. Ok, Close, Exit, Cancel, Continue and
 * Back record a leaving state and forward to the menu handler; the other button handlers are empty
 * hooks for subclasses.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using CE.Form.ExtendedControl;
using CE.Element.BasicElement;
using CE.Element.Attribute;


namespace POIManager
{
	/// <summary>
	/// The view passes itself to CCEBasicElementPanel as its control handler, so the panel's button
	/// and text callbacks arrive at OnButtonClick and OnTextChanged, which do nothing here.
	/// </summary>
	public class CPMBasicView : CE.Form.CBasicViewForm, CE.Element.BasicElement.IBasicElementControlHandler
	{
		#region Member Variables
		/// <summary>
		/// May be null; every forwarding call checks it first, so a view without a handler still
		/// records its leaving state.
		/// </summary>
		protected IMainMenuHandler			m_menuHandler		= null;
		protected IMainSetting				m_mainSetting		= null;
		
		/// <summary>
		/// Stays null when there is no view description or its long name is empty, and
		/// SetPosPanelElement then puts the panel at the top.
		/// </summary>
		protected CE.Form.ExtendedControl.CBasicLabel m_labTitle = null;

		protected CCEBasicElementPanel		m_panelElement		= null;
		/// <summary>
		/// Compared by reference with the panel's element in InitializeData to decide whether the
		/// controls must be rebuilt.
		/// </summary>
		protected CCEBasicElement			m_element			= null;
		protected CCEElementViewDesc		m_elemViewDesc		= null;

		protected CPanelButtonBg m_panelButtonBg = null;

		protected CPMDatabase				m_pmDatabase		= null;
		protected IDataReader				m_dataReader		= null;
		/// <summary>
		/// Button types in display order. With null, the empty background bar is still created, but
		/// no buttons are.
		/// </summary>
		protected CE.Form.ExtendedControl.EButtonType[] m_arrBtnType = null;

		#endregion
		/// <summary>
		/// Setting this alone does not redraw anything; the new element appears on the next
		/// OnEnterForm, when InitializeData sees that the panel holds a different reference.
		/// </summary>
		public CCEBasicElement p_element
		{
			get
			{
				return m_element;
			}
			set
			{
				m_element = value;
			}
		}

		/// <summary>
		/// CreateControls is virtual and runs at the end of the base-class constructor, so a
		/// subclass override runs before that subclass's own constructor body. This overload has no
		/// view description, so no title is shown.
		/// </summary>
		public CPMBasicView(IMainMenuHandler menuHandler, IMainSetting mainSetting, CCEBasicElement element, CPMDatabase pmDatabase, EButtonType[] arrBtnType, int nId) : base(true, nId)
		{
			m_menuHandler	= menuHandler;
			m_mainSetting	= mainSetting;
			m_element		= element;
			m_pmDatabase	= pmDatabase;
			m_arrBtnType	= arrBtnType;

			CreateControls();
		}
		public CPMBasicView(IMainMenuHandler menuHandler, IMainSetting mainSetting, CCEBasicElement element, CPMDatabase pmDatabase, EButtonType[] arrBtnType, CCEElementViewDesc elemViewDesc, int nId) : base(true, nId)
		{
			m_menuHandler	= menuHandler;
			m_mainSetting	= mainSetting;
			m_element		= element;
			m_pmDatabase	= pmDatabase;
			m_arrBtnType	= arrBtnType;
			m_elemViewDesc	= elemViewDesc;

			CreateControls();
		}

		/// <summary>
		/// Runs on the finalizer thread; failures are logged instead of thrown.
		/// </summary>
		~CPMBasicView()
		{
			try
			{
				if(m_dataReader!=null) m_dataReader.Close();
			}
			catch(Exception e)
			{
				CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write(this, e);
			}
		}
		//! Virtual function
		protected virtual void CreateControls()
		{
			// Create element controls
			CreateElementControl();
			// Create menu array
			CreateButtonControls();
		}
		private void CreateButtonControls()
		{
			int x = CPMDefinition.c_nButtonXPos;

			// This also runs again from InitializeData, so the old bar is disposed first.
			if(m_panelButtonBg!=null) m_panelButtonBg.Dispose();
			// Create new background panel
			m_panelButtonBg = new CPanelButtonBg();
			m_panelButtonBg.BackColor = Color.FromArgb(CPMDefinition.c_rgbButtonBg);
			this.Controls.Add(m_panelButtonBg);


			// Create buttons
			if(m_arrBtnType==null) return;
			
			// If the resources can't be loaded, rm stays null. GetObject then throws inside each
			// case and the empty catch swallows it; the Click handler is attached first, so the
			// button still works without its image.
			System.Resources.ResourceManager rm = null;
			try
			{
				rm = new System.Resources.ResourceManager(typeof(CMainForm)); // creates a new storage of your namespace 
			}
			catch
			{}

			// A lone button is shifted 180 pixels right of the usual start.
			if(m_arrBtnType.Length==1) x+=180; // move last button to right side of screen
			for(int i=0; i<m_arrBtnType.Length; i++)
			{
				CImageButton btn = new CImageButton(m_arrBtnType[i]);
				if(btn!=null)
				{
					btn.BackColor = Color.FromArgb(CPMDefinition.c_rgbButtonBg);
					btn.Location = new Point(x,CPMDefinition.c_nButtonYPos);
					btn.Size = new Size(CPMDefinition.c_nButtonWidth, CPMDefinition.c_nButtonHeight);
					m_panelButtonBg.Controls.Add(btn);

					// A button type missing from this switch still gets a slot and a position, but
					// no image and no click handler.
					switch(m_arrBtnType[i])
					{
						case EButtonType.BT_OK:
							try
							{
								btn.Click	+= new EventHandler(OnBtnOk);
								btn.p_image	= (Bitmap)rm.GetObject("Ok.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_CLOSE:
							try
							{
								btn.Click	+= new EventHandler(OnBtnClose);
								btn.p_image	= (Bitmap)rm.GetObject("Close.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_EXIT:
							try
							{
								btn.Click	+= new EventHandler(OnBtnExit);
								btn.p_image	= (Bitmap)rm.GetObject("Exit.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_CANCEL:
							try
							{
								btn.Click	+= new EventHandler(OnBtnCancel);
								btn.p_image	= (Bitmap)rm.GetObject("Cancel.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_CONTINUE:
							try
							{
								btn.Click	+= new EventHandler(OnBtnContinue);
								btn.p_image	= (Bitmap)rm.GetObject("Continue.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_BACK:
							try
							{
								btn.Click	+= new EventHandler(OnBtnBack);
								btn.p_image	= (Bitmap)rm.GetObject("Back.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_DETAIL:
							try
							{
								btn.Click	+= new EventHandler(OnBtnDetail);
								btn.p_image	= (Bitmap)rm.GetObject("Info.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_ADD:
							try
							{
								btn.Click	+= new EventHandler(OnBtnAdd);
								btn.p_image	= (Bitmap)rm.GetObject("Add.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_NEW:
							try
							{
								btn.Click	+= new EventHandler(OnBtnNew);
								btn.p_image	= (Bitmap)rm.GetObject("New.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_REMOVE:
							try
							{
								btn.Click	+= new EventHandler(OnBtnRemove);
								btn.p_image	= (Bitmap)rm.GetObject("Remove.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_SEARCH:
							try
							{
								btn.Click	+= new EventHandler(OnBtnSearch);
								btn.p_image	= (Bitmap)rm.GetObject("Search.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_NAVIGATE:
							try
							{
								btn.Click	+= new EventHandler(OnBtnNavigation);
								btn.p_image	= (Bitmap)rm.GetObject("Navigate.Image");
								btn.Text	= "";
							}
							catch{}
							break;
						case EButtonType.BT_GETCOORD:
							try
							{
								btn.Click	+= new EventHandler(OnBtnGetCoord);
								btn.p_image	= (Bitmap)rm.GetObject("GetCoord.Image");
								btn.Text	= "";
							}
							catch{}
							break;
					}

					// The step between buttons depends on how many there are. For example, with a
					// width of 40 and a spacing of 5, two buttons step 4*45=180, three buttons
					// step 90, and four or more step 45.
					if(m_arrBtnType.Length==2)
						x+=4*(btn.Width+CPMDefinition.c_nButtonHSpace);
					else
					{
						if(m_arrBtnType.Length==3)
							x+=(int)(2.0f*(btn.Width+CPMDefinition.c_nButtonHSpace));
						else // 4 or more
							x+=btn.Width+CPMDefinition.c_nButtonHSpace;
					}
				}
			}
		}
		//! Create element controls
		protected void CreateElementControl()
		{
      // This also runs again from InitializeData, so the old title and panel are removed and
      // disposed first. Remove does nothing for controls that were never added.
      this.Controls.Remove(m_labTitle);
      // The title and panel are removed before disposal so the form doesn't keep references to
      // disposed controls.
      this.Controls.Remove(m_panelElement);
      if(m_labTitle != null) m_labTitle.Dispose();
      if(m_panelElement != null) m_panelElement.Dispose();

      // Create panel with element controls
      m_panelElement = new CE.Element.BasicElement.CCEBasicElementPanel(m_element, m_elemViewDesc, this);
      // A constructor call never yields null, so the title and panel are always added.
      if(m_panelElement != null)
      {
        // Create label with title
        if(m_elemViewDesc != null && m_elemViewDesc.p_sLongname.Length > 0)
        {
          m_labTitle = new CE.Form.ExtendedControl.CBasicLabel();
          m_labTitle.ForeColor = Color.FromArgb(CPMDefinition.c_rgbText);
          m_labTitle.Font = CPMDefinition.c_fntTitle;
          m_labTitle.Text = CE.PriroTec.Localization.CCEGlobMultiLanguage.p_ml.Text("^"+m_elemViewDesc.p_sLongname);
          this.Controls.Add(m_labTitle);
        }
                    
        this.Controls.Add(m_panelElement);      
      }
		}
		/// <summary>
		/// Places the element area first and the button bar second; the two use separate
		/// coordinates from CPMDefinition.
		/// </summary>
		protected virtual void UpdateControlPosition()
		{
			this.SetPosPanelElement();
			this.SetPosPanelButtonBg();
		}
		//! Function to update button controls
		protected virtual void SetPosPanelButtonBg()
		{
			if(m_panelButtonBg!=null)
			{
				m_panelButtonBg.Location = new Point(CPMDefinition.c_nPanelButtonBgX, CPMDefinition.c_nPanelButtonBgY);
				m_panelButtonBg.Size = new Size(CPMDefinition.c_nPanelButtonBgWidth, CPMDefinition.c_nPanelButtonBgHeight);
			}
		}
		protected virtual void SetPosPanelElement()
		{
			// Stacks the controls downwards. With a top of 10, a title height of 20 and a vertical
			// space of 5, the panel lands at y=35.
			int y = CPMDefinition.c_nMainCtrlTop;
			if(m_labTitle!=null)
			{
				m_labTitle.Location = new System.Drawing.Point(CPMDefinition.c_nMainCtrlLeft, y);
				y+=m_labTitle.Height+CPMDefinition.c_nCtrlVSpace;
			}
			if(m_panelElement!=null)
			{
				m_panelElement.Location = new Point(CPMDefinition.c_nMainCtrlLeft, y);
			}
		}
		protected virtual void OnBtnOk(Object sender, EventArgs evtArg)
		{
			// The state is set before forwarding, so the menu handler can already read how the
			// view is being left.
			this.p_vlState = CE.Form.EViewLeavingState.Ok;
			if(m_menuHandler!=null)	m_menuHandler.OnMenuOk(sender, evtArg);
		}
		protected virtual void OnBtnClose(Object sender, EventArgs evtArg)
		{
			this.p_vlState = CE.Form.EViewLeavingState.Close;
			if(m_menuHandler!=null) m_menuHandler.OnMenuClose(sender, evtArg);
		}
		protected virtual void OnBtnExit(Object sender, EventArgs evtArg)
		{
			this.p_vlState = CE.Form.EViewLeavingState.Exit;
			if(m_menuHandler!=null) m_menuHandler.OnMenuExit(sender, evtArg);
		}
		protected virtual void OnBtnCancel(Object sender, EventArgs evtArg)
		{
			this.p_vlState = CE.Form.EViewLeavingState.Cancel;
			if(m_menuHandler!=null) m_menuHandler.OnMenuCancel(sender, evtArg);
		}
		protected virtual void OnBtnContinue(Object sender, EventArgs evtArg)
		{
			this.p_vlState = CE.Form.EViewLeavingState.Continue;
			if(m_menuHandler!=null)	m_menuHandler.OnMenuContinue(sender, evtArg);
	}
		protected virtual void OnBtnBack(Object sender, EventArgs evtArg)
		{
			this.p_vlState = CE.Form.EViewLeavingState.Back;
			if(m_menuHandler!=null) m_menuHandler.OnMenuBack(sender, evtArg);
		}
		/// <summary>
		/// Empty hook; buttons of this type do nothing unless a subclass overrides it.
		/// </summary>
		protected virtual void OnBtnDetail(Object sender, EventArgs evtArg)
		{
		}
		protected virtual void OnBtnAdd(Object sender, EventArgs evtArg)
		{
		}
		protected virtual void OnBtnNew(Object sender, EventArgs evtArg)
		{
		}
		protected virtual void OnBtnRemove(Object sender, EventArgs evtArg)
		{
		}
		protected virtual void OnBtnSearch(Object sender, EventArgs evtArg)
		{
		}
		protected virtual void OnBtnNavigation(Object sender, EventArgs evtArg)
		{}
		protected virtual void OnBtnGetCoord(Object sender, EventArgs evtArg)
		{}

		/// <summary>
		/// Panel callback from IBasicElementControlHandler, left empty for subclasses.
		/// </summary>
		public virtual void OnButtonClick(Object sender, EventArgs evtArg, CE.Element.Attribute.CBasicAttrControl attrControl)
		{}
		public virtual void OnTextChanged(Object sender, EventArgs evtArg, CE.Element.Attribute.CBasicAttrControl attrControl)
		{}

		//! Virtual function
		public override void OnEnterForm(CE.Form.CBasicViewForm prevView)
		{
			// Called by the base form when this view becomes active; prevView is passed on
			// unchanged.
			InitializeData(prevView);
		}
		protected virtual void InitializeData(CE.Form.CBasicViewForm prevView)
		{
			if(m_panelElement!=null)
			{
				// A reference comparison. After p_element has been replaced, the whole view,
				// button bar included, is rebuilt.
				if(m_panelElement.p_basicElement!=m_element)
				{
					CreateControls();
					// The new controls start at default locations, so they must be laid out again
					// here.
					UpdateControlPosition();
				}
				else
					m_panelElement.UpdateData();
			}
		}
		//! Save all data
		protected virtual void SaveData()
		{
			if(m_panelElement!=null)
			{
				// The panel writes the values of its controls back into its element; this does
				// nothing when there is no panel.
				m_panelElement.SaveData();
			}
		}
		protected override void OnResize(EventArgs eventargs)
		{
			// The layout is updated before base.OnResize raises the Resize event, so subscribers
			// see the new positions.
			UpdateControlPosition();
			base.OnResize(eventargs);
		}
	}
}
