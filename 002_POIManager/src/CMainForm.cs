/*
 * Main window of a point-of-interest manager with a small 240 by 268 client area. OnLoadData
 * builds three element trees from inline XML descriptions: settings, the data model and the view
 * layout. It then reads the settings file, opens the database and imports pending XML files,
 * restores the last current POI, and sets up navigation and optional GPS tracking. Menu handlers
 * switch p_currentView among views that are created on first use and then reused. On closing,
 * tracking stops, the current POI is saved and an optional export runs. Most setup steps swallow
 * their exceptions, so a missing file or component turns a feature off instead of stopping
 * startup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.Element.BasicElement;
using CE.Element.Attribute;
using CE.PriroTec.Logging;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.FileHelper;
using CE.PriroTec.Navigation;
using CE.Form;
using CE.Form.ExtendedControl;

namespace POIManager
{
	/// <summary>
	/// The form passes itself to every view it creates, so the views receive this object as their
	/// owner.
	/// </summary>
	[aClass("CMainForm")]
	[aAuthor("Jane Doe")]
	public class CMainForm : CCEMainForm, IMainMenuHandler, IMainSetting
	{
		/// <summary>
		/// Built in OnLoadData from the data-model XML. Its description manager is shared by the
		/// database, the importers, the exporter and every element created here.
		/// </summary>
		private CPMTree			m_pmTree			= null;
		private CPMViewTree		m_pmViewTree		= null;
		/// <summary>
		/// Holds the settings schema. LoadSetting uses its description manager to read the settings
		/// file.
		/// </summary>
		private CPMSettingTree	m_pmSettingTree		= null;

		/// <summary>
		/// Stays null if opening the database throws. ShowViewStart checks for this and warns the
		/// user.
		/// </summary>
		private CPMDatabase		m_pmDatabase		= null;
		/// <summary>
		/// This and the view fields below are created lazily on first display, sized to the whole
		/// client area and then reused.
		/// </summary>
		private CSplashForm		m_viewSplash		= null;
		private CViewCurrentPoi	m_viewCurrentPoi	= null;
		private CViewSelectPoi	m_viewSelectPoi		= null;
		private CViewDetailPoi	m_viewDetailPoi		= null;
		private CViewCategoryList m_viewCategoryList = null;

		/// <summary>
		/// Loaded from file or created empty in LoadCurrentPoi. It is passed by ref to the select
		/// view so a selection can replace it. OnClosing saves it.
		/// </summary>
		private CCEBasicElement	m_elemCurrentPoi	= null;
		/// <summary>
		/// Root of the loaded settings. It stays null if the settings file could not be read, and
		/// then GetSetting returns null for every name.
		/// </summary>
		private CCEBasicElement	m_elemSetting		= null;
		public  CNckNavigation	m_nckNavigation		= null;

		/// <summary>
		/// Non-null only when tracking is enabled and its setup did not throw. OnClosing stops it.
		/// </summary>
		private CGpsTracking	m_gpsTracking		= null;

		public CMainForm()
		{
			// Logged before InitializeComponent, so it is the first trace of startup.
			CCEGlobLogging.p_logMan.Write( this, 100, "Start application...");

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These statics are shared by all buttons and views. They must be set before any view
			// is constructed. A missing background image makes the Bitmap constructor throw here,
			// inside the form constructor.
			CImageButton.p_bgColor_S		= Color.FromArgb(CPMDefinition.c_rgbButton);
			CBasicViewForm.m_bgImage_S		= new Bitmap(System.IO.Path.Combine(p_sAppFolder_S, "PMBgImage.jpg"));

			CPMDefinition.Update(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.Text = CPMDefinition.c_sAppTitle;
			this.ClientSize = new Size(240, 268);
		}
		#endregion

		private void InitializeNavigation()
		{
			// The navigation object is always created, even when its settings cannot be read, so
			// views always get a non-null instance.
			m_nckNavigation = new CNckNavigation();
			try
			{
				// GetSetting returns null when no settings were loaded, so reading p_sValue throws
				// and the catch leaves both file names unset. If this first lookup throws, the GPS
				// output name is never assigned.
				m_nckNavigation.p_sFilename			= GetSetting( @"NAVIGATION>NCK_EXE").p_sValue;
				m_nckNavigation.p_sGpsOutputFilename= GetSetting( @"NAVIGATION>NCK_GPS_OUTPUT").p_sValue;
			}
			catch
			{
			}
		}
		
		private void InitializeTracking()
		{
			try
			{
				// The cast assumes ENABLE is declared boolean in the settings schema. With no
				// settings loaded the null result throws, the exception is swallowed and tracking
				// stays off.
				CCEBoolAttribute  bAttr = (CCEBoolAttribute)GetSetting( @"TRACKING>ENABLE");
				if( bAttr.p_bValue)
				{
					// The track is written to a fixed file name inside the configured folder. For
					// example, folder "T" gives a path to "myTrack.txt" under T.
					string sFilename = CFileHelper.MakePath( GetSetting( @"TRACKING>FOLDER").p_sValue, "myTrack.txt");
					// This depends on InitializeNavigation having run. If navigation setup failed
					// partway, p_sGpsOutputFilename may be unset when it is passed here.
					m_gpsTracking = new CGpsTracking( m_nckNavigation.p_sGpsOutputFilename, sFilename, true);
					// Tracking runs from startup until OnClosing calls Stop.
					m_gpsTracking.Start();
				}
			}
			catch
			{
				
			}
		}

		protected override void ShowViewSplash()
		{
			// The splash form is built once and reused. Its image comes from the application
			// folder and its duration from CPMDefinition.
			if(m_viewSplash == null)
			{
				string sFilename = System.IO.Path.Combine(p_sAppFolder_S, "PMSplash.jpg");
				m_viewSplash = new CSplashForm( sFilename, CPMDefinition.c_nSplashDuration, this);
				m_viewSplash.Location = new Point(0,0);
				m_viewSplash.Size = new Size( ClientSize.Width, ClientSize.Height);
			}
			// Assigning p_currentView is how every handler here switches the visible view.
			p_currentView = m_viewSplash;
		}

		protected override void ShowViewStart()
		{
			base.ShowViewStart();
			// The current-POI view is shown first, then the warning. This lets the user still use
			// the parts that do not need the database.
			OnMenuShowCurrentPoi( null, null);
			if( m_pmDatabase == null)
				MessageBox.Show("Die Datenbank konnte nicht geöffnet werden! Möglicherweise fehlt die Installation von SQL Server CE auf dem Gerät.\nDie Funktionen der Software stehen deshalb nur eingeschränkt zur Verfügung.");
		}

		/// <summary>
		/// The steps run in a fixed order. Settings load first because navigation and tracking read
		/// them. The data tree comes before the database, which takes its description manager.
		/// Navigation comes before tracking, which uses its GPS output file name.
		/// </summary>
		protected override void OnLoadData()
		{
			// Makes sure the data folder exists. CreateDirectory does nothing if it already
			// exists.
			System.IO.Directory.CreateDirectory(p_sAppFolder_S+CPMDefinition.c_sDataFolder);

			#region Setting
			#region Setting TreeDescription
			// Settings schema: one root with four groups. Attributes are addressed as
			// "GROUP>NAME", for example "TRACKING>ENABLE", which defaults to false, so tracking is
			// off unless the settings file turns it on.
			string sSettingTreeDescription =
	@"<?xml version=""1.0"" encoding=""utf-8""?>
 <root>
   <element name=""PM_SETTING"" root=""true"" ExistOneChild=""true"" >
     <child name=""NAVIGATION"" />
     <child name=""TRACKING"" />
     <child name=""DATAEXCHANGE"" />
     <child name=""AUDIO"" />
   </element>
   <element name=""NAVIGATION"" >
     <attr name=""NCK_EXE"" type=""string"" MaxChar=""255"" />
     <attr name=""NCK_GPS_OUTPUT"" type=""string"" MaxChar=""255"" />
   </element>
   <element name=""TRACKING"" >
     <attr name=""ENABLE"" type=""boolean"" default=""false"" />
     <attr name=""FOLDER"" type=""string"" MaxChar=""255"" />
   </element>
   <element name=""DATAEXCHANGE"" >
     <attr name=""EXPORT_TO_FILE"" type=""boolean"" default=""false"" />
   </element>
   <element name=""AUDIO"" >
     <attr name=""PLAY_BUFFERSIZE"" type=""integer"" default=""0"" />
     <attr name=""VOLUME"" type=""integer"" default=""100"" />
     <attr name=""RECORD_TIME"" type=""integer"" default=""10"" />
   </element>
 </root>";
			#endregion

			m_pmSettingTree = new CPMSettingTree( sSettingTreeDescription);

			// Must run before InitializeNavigation, InitializeTracking and ExportData, which all
			// read m_elemSetting through GetSetting.
			LoadSetting();
			#endregion


			#region POI TreeDescription
			// Data model. Elements marked DBTable map to database tables. REL_POI_CATEGORY has a
			// two-part primary key linking POI and CATEGORY. TRACK contains itself as a child.
			// POI_SELECT, CATEGORY_LIST, CAT_LIST and POI_LIST have no table and serve as
			// in-memory elements for the selection and list views.
			string sTreeDescription = 
				@"<?xml version=""1.0"" encoding=""utf-8""?>
  <root>
    <element name=""PM"" longname=""PM"" root=""true"" DBTable=""true"" >
      <child name=""POI"" />
    </element>

    <element name=""POI"" longname=""POI"" DBTable=""true"" DBParent=""false"" >
      <attr name=""ID""         type=""integer""               default=""-1"" Required=""true"" PrimaryKey=""true"" visible=""false"" />
      <attr name=""NAME""       type=""string""  MaxChar=""50""  default="""" />
      <attr name=""INFO""       type=""string""  MaxChar=""255"" default="""" />
      <attr name=""COORD_TYPE"" type=""integer""               default=""0"" />
      <attr name=""COORD_X""    type=""float""                 default=""0.0"" />
      <attr name=""COORD_Y""    type=""float""                 default=""0.0"" />
      <child name=""CATEGORY_ID"" />
      <child name=""ADDRESS"" />
      <child name=""TRACK"" />
    </element>

    <element name=""CATEGORY_ID"" >
      <attr name=""ID""         type=""integer"" />
    </element>

    <element name=""CATEGORY"" longname=""Category"" DBTable=""true"" DBParent=""false"" >
      <attr name=""ID""         type=""integer"" Required=""true"" PrimaryKey=""true"" />
      <attr name=""NAME""       type=""string""  MaxChar=""50""  default="""" />
      <attr name=""INFO""       type=""string""  MaxChar=""255"" default="""" />
    </element>

    <element name=""REL_POI_CATEGORY"" longname=""RelPoiCategory"" DBTable=""true"" DBParent=""false"" >
      <attr name=""POI_ID""      type=""integer"" Required=""true"" default=""-1"" PrimaryKey=""true"" />
      <attr name=""CATEGORY_ID"" type=""integer"" Required=""true"" default=""-1"" PrimaryKey=""true"" />
    </element>

    <element name=""ADDRESS"" longname=""Address"" DBTable=""true"" DBParent=""false"" >
      <attr name=""ID""         type=""integer"" Required=""true"" PrimaryKey=""true"" />
      <attr name=""COUNTRY""    type=""country""             default=""0"" />
      <attr name=""CITY""       type=""string"" MaxChar=""50"" default="""" />
      <attr name=""POSTALCODE"" type=""string"" MaxChar=""10"" default="""" />
      <attr name=""STREET""     type=""string"" MaxChar=""50"" default="""" />
      <attr name=""HNUMBER""    type=""string"" MaxChar=""10"" default="""" />
    </element>

    <element name=""TRACK"" longname=""Track"" DBTable=""true"" DBParent=""false"" >
      <attr name=""ID""         type=""integer"" Required=""true"" PrimaryKey=""true"" />
      <attr name=""COORD_X""    type=""float""   default=""0.0"" />
      <attr name=""COORD_Y""    type=""float""   default=""0.0"" />
      <child name=""TRACK"" />
    </element>

    <element name=""POI_SELECT"" >
      <attr name=""CATEGORY_ID"" type=""integer"" default=""-1"" />
      <attr name=""CATEGORY""    type=""string"" />
      <attr name=""NAME""        type=""string"" MaxChar=""50"" />
    </element>

    <element name=""CATEGORY_LIST"" longname=""Category List"" >
      <attr name=""CATEGORY_ID"" type=""integer"" default=""-1"" visible=""false"" />
    </element>

    <element name=""CAT_LIST"" >
      <child name=""CATEGORY"" />
    </element>

    <element name=""POI_LIST"" >
      <child name=""POI"" />
    </element>
  </root>";
			#endregion

			m_pmTree			= new CPMTree( sTreeDescription);
			


			#region PM_VIEW TreeDescription xml
			// View layout. Each attr binds a data attribute to a control type with a Property
			// string. Names beginning with an underscore are layout-only entries with no matching
			// POI attribute.
			string sViewTreeDescription = 
				@"<?xml version=""1.0"" encoding=""utf-8""?>
  <root>
    <element name=""PM_VIEW"" longname=""PM_VIEW"" root=""true"" >
      <child name=""POI_VIEW"" />
    </element>
    <element name=""POI_VIEW"" longname="""" OwnerDraw=""true"" >
      <attr name=""NAME""      longname=""Name""        Control=""MLLABEL"" Property=""false|true;0;0;230;38;;12;Bold;fffdf4"" />
      <attr name=""_LINE01""                            Control=""HLINE""   Property=""true;0;42;230;1;;;;fffdf4"" />
      <attr name=""INFO""      longname=""Info""        Control=""MLLABEL"" Property=""false|true;0;46;230;48;;;;fffdf4"" />
      <attr name=""_LINE02""                            Control=""HLINE""   Property=""true;0;98;230;1;;;;fffdf4"" />
      <attr name=""COORD_X""   longname=""Längengrad""  Control=""LABEL""   Property=""true;0;110;;;;;;fffdf4|true;90;110;;;;;;fffdf4"" />
      <attr name=""COORD_Y""   longname=""Breitengrad"" Control=""LABEL""   Property=""true;0;125;;;;;;fffdf4|true;90;125;;;;;;fffdf4"" />
      <attr name=""_ADDR""     longname=""""            Control=""MLLABEL"" Property=""false|true;0;145;230;70;;;;fffdf4"" Attr=""ADDRESS>STREET|ADDRESS>HNUMBER|ADDRESS>POSTALCODE|ADDRESS>CITY|ADDRESS>COUNTRY"" Format=""{0} {1}\n{2} {3}\n{4}"" />
    </element>
    <element name=""POI_SELECT_VIEW"" longname="""" OwnerDraw=""true"" >
      <attr name=""CATEGORY""   longname=""Kategorie""  Control=""BUTTON""  Property=""true;0;0;;;;;;fffdf4|true;0;15;113;23;;11;Bold;000000;EDE5B2"" />
      <attr name=""NAME""       longname=""Name""       Control=""TEXTBOX"" Property=""true;117;0;;;;;;fffdf4|true;117;14;113;25;;11;Bold;000000;EDE5B2"" />
    </element>
    <element name=""POI_DETAIL_VIEW"" longname="""" OwnerDraw=""true"" >
      <attr name=""NAME""       longname=""Name""        Control=""MLLABEL"" Property=""false|true;0;0;230;50;;9;Bold;fffdf4"" />
      <attr name=""_LINE01""                             Control=""HLINE""   Property=""true;0;30;230;1;;;;fffdf4"" />
      <attr name=""INFO""       longname=""Info""        Control=""MLLABEL"" Property=""false|true;0;31;230;55;;7;;fffdf4"" />
      <attr name=""_LINE02""                             Control=""HLINE""   Property=""true;0;87;230;1;;;;fffdf4"" />
      <attr name=""COORD_X""    longname=""Längengrad""  Control=""LABEL""   Property=""true;0;88;;;;7;;fffdf4|true;90;88;;;;7;;fffdf4"" />
      <attr name=""COORD_Y""    longname=""Breitengrad"" Control=""LABEL""   Property=""true;0;98;;;;7;;fffdf4|true;90;98;;;;7;;fffdf4"" />
      <attr name=""_ADDR""      longname=""""            Control=""MLLABEL"" Property=""false|true;0;111;230;50;;7;;fffdf4"" Attr=""ADDRESS>STREET|ADDRESS>HNUMBER|ADDRESS>POSTALCODE|ADDRESS>CITY|ADDRESS>COUNTRY"" Format=""{0} {1}\n{2} {3}\n{4}"" />
    </element>
    <element name=""CAT_SELECT_VIEW"" longname=""Kategorie wählen"" >
    </element>
  </root>";
			#endregion

			m_pmViewTree	= new CPMViewTree( sViewTreeDescription);

			// Opening and importing share one try block. If the database cannot be opened, the
			// import is skipped, m_pmDatabase stays null and only a log entry records the failure.
			try
			{
				// Datenbank öffnen
				m_pmDatabase	= new CPMDatabase( p_sAppFolder_S+CPMDefinition.c_sDBFolderFilename, m_pmTree.p_elemDescManager);
				ImportData();
			}
			catch(System.Exception ex)
			{
				CCEGlobLogging.p_logMan.Write( this, ex);
			}

			// These three calls run whether or not the database opened.
			LoadCurrentPoi();
			InitializeNavigation();
			InitializeTracking();
		}


		/// <summary>
		/// Each import runs in its own try block, so a missing or bad POI file does not prevent the
		/// category import.
		/// </summary>
		private void ImportData()
		{
			// Both renamed files get the same tick value as a suffix, which ties them to one
			// startup.
			string sTicks = string.Format("{0}",DateTime.Now.Ticks);
			try
			{	// Import von POI
				CPMXmlPoiImport poiImport = null;
				poiImport = new CPMXmlPoiImport( m_pmTree.p_elemDescManager, m_pmDatabase);
				// If Import throws, for example because no import file exists, the rename below is
				// skipped and the file stays where it is.
				poiImport.Import( p_sAppFolder_S+CPMDefinition.c_sXmlImportPoiFolderFilename);
				// Umbennenen
				System.IO.FileInfo fi = new System.IO.FileInfo(p_sAppFolder_S+CPMDefinition.c_sXmlImportPoiFolderFilename);
				// The extension is cut from the name and re-appended after the ticks. For example,
				// "D\import.xml" with ticks 12345 becomes "D\import_12345.xml", so the same file
				// is not imported again on the next start.
				string sNewFilename = string.Format( "{0}\\{1}_{2}{3}",
					fi.DirectoryName, fi.Name.Substring( 0, fi.Name.Length-fi.Extension.Length),
					sTicks, fi.Extension);
				// MoveTo throws if the target already exists; the catch swallows it.
				fi.MoveTo( sNewFilename);
			}
			catch
			{
			}

			try
			{	// Import von Kategorien
				CPMXmlCategoryImport categoryImport = null;
				categoryImport = new CPMXmlCategoryImport( m_pmTree.p_elemDescManager, m_pmDatabase);
				categoryImport.Import( p_sAppFolder_S+CPMDefinition.c_sXmlImportCategoryFolderFilename);
				// Umbennenen
				System.IO.FileInfo fi = new System.IO.FileInfo(p_sAppFolder_S+CPMDefinition.c_sXmlImportCategoryFolderFilename);
				string sNewFilename = string.Format( "{0}\\{1}_{2}{3}",
					fi.DirectoryName, fi.Name.Substring( 0, fi.Name.Length-fi.Extension.Length),
					sTicks, fi.Extension);
				fi.MoveTo( sNewFilename);
			}
			catch
			{
			}
		}


		/// <summary>
		/// Runs only when DATAEXCHANGE&gt;EXPORT_TO_FILE is true. Any exception, including one
		/// caused by a null setting, is swallowed, so closing goes on.
		/// </summary>
		private void ExportData()
		{
			try
			{
				CCEBoolAttribute bAttr = (CCEBoolAttribute)GetSetting( @"DATAEXCHANGE>EXPORT_TO_FILE");
				if( bAttr.p_bValue)
				{
					CPMExport pmExport = new CPMExport( m_pmDatabase, m_pmTree.p_elemDescManager);
					pmExport.ToFile( p_sAppFolder_S+CPMDefinition.c_sXmlExportPoiFolderFilename, p_sAppFolder_S+CPMDefinition.c_sXmlExportCategoryFolderFilename);
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Only this handler ends the application. OK, Close, Cancel and Back below all return to
		/// the previous view, while Exit and Continue do nothing.
		/// </summary>
		public void OnMenuAppExit(object sender, EventArgs evtArg)
		{
			ExitApplication();
		}

		public void OnMenuOk(object sender, EventArgs evtArg)
		{
			SwitchToPrevView();
		}

		public void OnMenuClose(object sender, System.EventArgs evtArg)
		{
			SwitchToPrevView();
		}

		public void OnMenuExit(object sender, System.EventArgs evtArg)
		{
			// Do nothing
		}

		public void OnMenuCancel(object sender, System.EventArgs evtArg)
		{
			SwitchToPrevView();
		}

		public void OnMenuContinue(object sender, System.EventArgs evtArg)
		{
			// Do nothing
		}

		public void OnMenuBack(object sender, System.EventArgs evtArg)
		{
			SwitchToPrevView();
		}

		public void OnMenuShowCurrentPoi(object sender, System.EventArgs evtArg)
		{
			// The view is given the current POI, database, POI layout and navigation object when
			// first built.
			if( m_viewCurrentPoi == null)
			{
				m_viewCurrentPoi = new CViewCurrentPoi( this, m_elemCurrentPoi, m_pmDatabase, 
					m_pmViewTree.p_elemPoiViewDesc, m_nckNavigation);
				m_viewCurrentPoi.Location = new Point(0,0);
				m_viewCurrentPoi.Size = new Size( ClientSize.Width, ClientSize.Height);
			}
			// Reassigned on every call because a selection in the select view may have replaced
			// m_elemCurrentPoi since the last display.
			m_viewCurrentPoi.p_element = m_elemCurrentPoi;
			p_currentView = m_viewCurrentPoi;
		}
		public void OnMenuShowSelectPoi( object sender, System.EventArgs evtArg)
		{
			if( m_viewSelectPoi == null)
			{
				CCEBasicElement selElement = null;
				// The select view works on a POI_SELECT element, created once together with the
				// view.
				m_pmTree.p_elemDescManager.CreateBasicElement( "POI_SELECT", out selElement);
				m_viewSelectPoi = new CViewSelectPoi( this, selElement, m_pmDatabase, m_pmTree.p_elemDescManager, m_pmViewTree.p_elemPoiSelectViewDesc);
				m_viewSelectPoi.Location = new Point(0,0);
				m_viewSelectPoi.Size = new Size( ClientSize.Width, ClientSize.Height);
			}
			// Passing the field by ref lets the select view change which element m_elemCurrentPoi
			// refers to.
			m_viewSelectPoi.SetSelElement( ref m_elemCurrentPoi);
			p_currentView = m_viewSelectPoi;
		}
		public void OnMenuShowDetailPoi( object sender, System.EventArgs evtArg, CCEBasicElement element)
		{
			// Unlike the current-POI view, this view shows whatever element the caller passes,
			// which need not be the current POI.
			if( m_viewDetailPoi == null)
			{
				m_viewDetailPoi = new CViewDetailPoi( this, this, element, m_pmDatabase,
					m_pmViewTree.p_elemPoiDetailViewDesc);
				m_viewDetailPoi.Location = new Point(0,0);
				m_viewDetailPoi.Size = new Size( ClientSize.Width, ClientSize.Height);
			}
			m_viewDetailPoi.p_element = element;
			p_currentView = m_viewDetailPoi;
		}
		public void OnMenuShowCategoryList( object sender, System.EventArgs evtArg, ref CCEAttribute attrCatId, ref CCEBasicElement selCategory)
		{
			if( m_viewCategoryList == null)
			{
				CCEBasicElement selListElement = null;
				// The list view keeps its own CATEGORY_LIST element, created once.
				m_pmTree.p_elemDescManager.CreateBasicElement( "CATEGORY_LIST", out selListElement);
				m_viewCategoryList = new CViewCategoryList( this, selListElement, m_pmDatabase, m_pmTree.p_elemDescManager, m_pmViewTree.p_elemCatSelectViewDesc);
				m_viewCategoryList.Location = new Point(0,0);
				m_viewCategoryList.Size = new Size( ClientSize.Width, ClientSize.Height);
			}
			// The caller's element receives the chosen category; it is made on the first call.
			if( selCategory == null)
				m_pmTree.p_elemDescManager.CreateBasicElement( "CATEGORY", out selCategory);
			// The view writes its selection into this element, which the caller holds by ref.
			m_viewCategoryList.p_selElement = selCategory;
			p_currentView = m_viewCategoryList;
		}

		/// <summary>
		/// Any failure leaves m_elemSetting null, and every GetSetting call then returns null.
		/// </summary>
		private void LoadSetting()
		{
			try
			{
				CCEBasicElementXmlTree settingXmlTree = new CCEBasicElementXmlTree();
				settingXmlTree.p_elemDescManager = m_pmSettingTree.p_elemDescManager;
				settingXmlTree.Load(p_sAppFolder_S+CPMDefinition.c_sSettingFilename);
				m_elemSetting = settingXmlTree.p_rootElement;
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// A failed load is swallowed, and the check below then builds a replacement.
		/// </summary>
		private void LoadCurrentPoi()
		{
			try
			{
				CCEBasicElementXmlTree basicElementXmlTree = new CCEBasicElementXmlTree();
				basicElementXmlTree.p_elemDescManager = m_pmTree.p_elemDescManager;
				basicElementXmlTree.Load( p_sAppFolder_S+CPMDefinition.c_sCurrentPoiFolderFilename);
				m_elemCurrentPoi = basicElementXmlTree.p_rootElement;
			}
			catch
			{
			}
			// The fallback is an empty POI with an ADDRESS child, so the address paths used by the
			// views, such as ADDRESS>STREET, have an element to refer to.
			if( m_elemCurrentPoi == null)
			{
				m_pmTree.p_elemDescManager.CreateBasicElement( "POI", out m_elemCurrentPoi);
				CCEBasicElement addrElement = null;
				m_pmTree.p_elemDescManager.CreateBasicElement( "ADDRESS", out addrElement);
				m_elemCurrentPoi.AddChildElement( addrElement);
			}
		}

		/// <summary>
		/// There is no try block here, so an exception propagates out of OnClosing before
		/// ExportData runs.
		/// </summary>
		private void SaveCurrentPoi()
		{
			CCEBasicElementXmlTree basicElementXmlTree = new CCEBasicElementXmlTree();
			basicElementXmlTree.p_elemDescManager = m_pmTree.p_elemDescManager;
			basicElementXmlTree.p_rootElement = m_elemCurrentPoi;
			basicElementXmlTree.Save( p_sAppFolder_S+CPMDefinition.c_sCurrentPoiFolderFilename);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The base handler may cancel closing. Tracking, saving and export run only if closing
			// was not cancelled.
			base.OnClosing (e);
			if( e.Cancel == false)
			{
				// Tracking is stopped before saving and exporting. m_gpsTracking is null when
				// tracking was disabled or failed to start.
				if( m_gpsTracking != null)
					m_gpsTracking.Stop();
				SaveCurrentPoi();
				ExportData();
			}
		}

		/// <summary>
		/// Returns null when the settings were never loaded. Callers here read the result without
		/// checking it and rely on their catch blocks.
		/// </summary>
		public CCEAttribute GetSetting( string sName)
		{
			if( m_elemSetting != null)
				return m_elemSetting.GetAttribute( sName);
			return null;
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			// Constructing the form runs the constructor above.
			Application.Run( new CMainForm());
		}
	}



	public class CPanelButtonBg : CBasicViewForm
	{
		/// <summary>
		/// Passes false to the base view constructor.
		/// </summary>
		public CPanelButtonBg() : base( false)
		{
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		}


	}
}
