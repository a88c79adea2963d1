/*
 * Holds the application's shared paths, colors, fonts, layout values and element descriptions as
 * constants and static fields on a class that cannot be instantiated. The three XML strings
 * describe elements, attributes and view layouts in the form the CE.Element description managers
 * read, and the other classes here build element trees and controls using element names that
 * appear in them. Most values are fixed at compile time. Only the audio and button panel positions
 * are static fields that Update recomputes from the main form's client size, so Update must run
 * before those four values mean anything, since they start at 0.
 */
using System.Drawing;
using System.Windows.Forms;
using CE.Form.ExtendedControl;
using CE.Element.BasicElement;

namespace POIManager
{
  /// <summary>
  /// This class defines controls and visual settings
  /// </summary>
  public class CPMDefinition
  {
    #region PUBLIC CONSTANTS 

    public const string c_sAppTitle           = "mobilePOI";
    /// <summary>
    /// Folder and file names start with a backslash so they can be appended directly to a base
    /// folder path.
    /// </summary>
    public const string c_sDataFolder         = @"\Data";

    public const string c_sDBFilename         = @"\PMDB.sdf";
    /// <summary>
    /// The FolderFilename constants prefix \Data, so this one resolves to \Data\PMDB.sdf.
    /// </summary>
    public const string c_sDBFolderFilename   = @"\Data" + c_sDBFilename;

    /// <summary>
    /// Built from c_sDataFolder, so it equals \Data\Audio. The FolderFilename constants repeat the
    /// \Data literal instead, so changing c_sDataFolder does not move them.
    /// </summary>
    public const string c_sAudioFolder         = c_sDataFolder + @"\Audio";
    /// <summary>
    /// Unlike most names here, this one has no leading backslash, so joining it to c_sAudioFolder
    /// needs a separator.
    /// </summary>
    public const string c_sAudioDefaultFilename= "info.wav";

    public const string c_sXmlImportPoiFilename = @"\PoiImport.xml";
    public const string c_sXmlImportPoiFolderFilename = @"\Data" + c_sXmlImportPoiFilename;

    public const string c_sXmlImportCategoryFilename = @"\CategoryImport.xml";
    public const string c_sXmlImportCategoryFolderFilename = @"\Data" + c_sXmlImportCategoryFilename;

    public const string c_sXmlExportPoiFilename = @"\PoiExport.xml";
    public const string c_sXmlExportPoiFolderFilename = @"\Data" + c_sXmlExportPoiFilename;

    public const string c_sXmlExportCategoryFilename = @"\CategoryExport.xml";
    public const string c_sXmlExportCategoryFolderFilename = @"\Data" + c_sXmlExportCategoryFilename;

    /// <summary>
    /// Also has no leading backslash, unlike c_sSettingFilename below.
    /// </summary>
    public const string c_sTrackingFilename   = "mobilePOITrack.txt";
    public const string c_sSettingFilename    = @"\mobilePOI.xml";

    /// <summary>
    /// Resolves to \Data\CurPOI.xml in the same way as the other FolderFilename constants.
    /// </summary>
    public const string c_sCurrentPoiFilename = @"\CurPOI.xml";
    public const string c_sCurrentPoiFolderFilename = @"\Data" + c_sCurrentPoiFilename;

    public const string c_sSplashImage        = @"\PMSplash.jpg";
    public const int    c_nSplashDuration     = 3000;
    public const string c_sBgImage            = @"\PMBgImage.jpg";

    // Colors
    public const int c_rgbText                = 0x78FFFDF4;
    /// <summary>
    /// Like c_rgbText, each color is a packed ARGB integer. CPMListDbControl turns the list colors
    /// into Color values with Color.FromArgb(int).
    /// </summary>
    public const int c_rgbButton              = 0x78BA83FA;
    public const int c_rgbButtonBg            = 0x78D3D3D3;
    public const int c_rgbListBg              = 0x78000000;
    public const int c_rgbListItemBg          = 0x78FFFDF4;
    public const int c_rgbListSelItemBg       = 0x78EDE5B2;

    // Fonts
    public static Font c_fntTitle             = new Font(c_sFntNameDefault, c_nFntSizeTitle, c_fontStyleTitle);
    /// <summary>
    /// These static fonts use constants declared below them. That order works because const values
    /// are fixed at compile time, not during static initialization. Each is one shared Font
    /// instance, handed by reference to controls such as CPMListDbControl.
    /// </summary>
    public static Font c_fntListItem          = new Font(c_sFntNameDefault, c_nFntSizeListItem, c_fontStyleListItem);
    public static Font c_fntListItemSmall     = new Font(c_sFntNameDefault, c_nFntSizeListItemSmall, c_fontStyleListItemSmall);

    public const string c_sFntNameDefault     = "Tahoma";
    public const int c_nFntSizeTitle          = 10;
    public const FontStyle c_fontStyleTitle   = FontStyle.Bold;
    public const int c_nFntSizeListItem       = 10;
    public const FontStyle c_fontStyleListItem= FontStyle.Bold;
    public const int c_nFntSizeListItemSmall  = 8;
    public const FontStyle c_fontStyleListItemSmall = FontStyle.Regular;

    // Main control
    public const int c_nMainCtrlTop           = 5;
    public const int c_nMainCtrlLeft          = 5;
    public const int c_nMainCtrlWidth         = 230;
    /// <summary>
    /// The width of 230 matches the widths used throughout the layouts in c_sPMDescView.
    /// </summary>
    public const int c_nMainCtrlHeight        = 240;

    /// <summary>
    /// Static rather than const because Update overwrites the Y and width values. The X and height
    /// values beside them stay fixed.
    /// </summary>
    public static int c_nAudioPanelY          = 0;
    public const int c_nAudioPanelX           = 0;
    public static int c_nAudioPanelWidth      = 0;
    public const int c_nAudioPanelHeight      = 33;
    public static int c_nPanelButtonBgY       = 0;
    public const int c_nPanelButtonBgX        = 0;
    public static int c_nPanelButtonBgWidth   = 0;
    public const int c_nPanelButtonBgHeight   = 33;

    // ListDbControl
    public const int c_nButtonXPos            = 5;
    public const int c_nButtonYPos            = 2;
    public const int c_nButtonWidth           = 40;
    public const int c_nButtonHeight          = 30;
    public const int c_nButtonHSpace          = 5;
    public const int c_nCtrlVSpace            = 5;
    public const int c_nSearchButtonWidth     = 30;
    public const int c_nSearchButtonHeight    = 30;

    // BasicListControl
    public const int c_nItemHeightPoiList     = 36;
    /// <summary>
    /// POI and category list rows have the same height, so both lists show the same number of rows
    /// in a given space.
    /// </summary>
    public const int c_nItemHeightCatList     = 36;

    #endregion

    #region PUBLIC CONSTANTS - ELEMENT DESCRIPTIONS

    /// <summary>
    /// Describes the settings tree: a PM_SETTING root with NAVIGATION, TRACKING, DATAEXCHANGE and
    /// AUDIO children. Each child holds typed attributes with a default or a MaxChar limit; for
    /// example, AUDIO VOLUME defaults to 100.
    /// </summary>
    public const string c_sPMDescSetting = "" +
      "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
      "  <root>" +
      "    <element name=\"PM_SETTING\" root=\"true\" ExistOneChild=\"true\" >" +
      "      <child name=\"NAVIGATION\" />" +
      "      <child name=\"TRACKING\" />" +
      "      <child name=\"DATAEXCHANGE\" />" +
      "      <child name=\"AUDIO\" />" +
      "    </element>" +
      "    <element name=\"NAVIGATION\" >" +
      "      <attr name=\"NCK_EXE\" type=\"string\" MaxChar=\"255\" />" +
      "      <attr name=\"NCK_GPS_OUTPUT\" type=\"string\" MaxChar=\"255\" />" +
      "    </element>" +
      "    <element name=\"TRACKING\" >" +
      "      <attr name=\"ENABLE\" type=\"boolean\" default=\"false\" />" +
      "      <attr name=\"FOLDER\" type=\"string\" MaxChar=\"255\" />" +
      "    </element>" +
      "    <element name=\"DATAEXCHANGE\" >" +
      "      <attr name=\"EXPORT_TO_FILE\" type=\"boolean\" default=\"false\" />" +
      "    </element>" +
      "    <element name=\"AUDIO\" >" +
      "      <attr name=\"PLAY_BUFFERSIZE\" type=\"integer\" default=\"0\" />" +
      "      <attr name=\"VOLUME\" type=\"integer\" default=\"100\" />" +
      "      <attr name=\"RECORD_TIME\" type=\"integer\" default=\"10\" />" +
      "    </element>" +
      "  </root>";

    /// <summary>
    /// Describes the data model. POI, CATEGORY, ADDRESS, TRACK and REL_POI_CATEGORY are marked
    /// DBTable. REL_POI_CATEGORY has a two-part primary key of POI_ID and CATEGORY_ID that links
    /// POIs to categories. CATEGORY_ID is a plain child holding one ID, which CPMExport fills.
    /// POI_LIST is the container CPMExport builds before saving. TRACK lists itself as a child, so
    /// tracks can nest. A POI ID defaults to -1.
    /// </summary>
    public const string c_sPMDesc = "" +
      "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
      "  <root>" +
      "    <element name=\"PM\" longname=\"PM\" root=\"true\" DBTable=\"true\" >" +
      "      <child name=\"POI\" />" +
      "    </element>" +
      "    <element name=\"POI\" longname=\"POI\" DBTable=\"true\" DBParent=\"false\" >" +
      "      <attr name=\"ID\"         type=\"integer\"               default=\"-1\" Required=\"true\" PrimaryKey=\"true\" visible=\"false\" />" +
      "      <attr name=\"NAME\"       type=\"string\"  MaxChar=\"50\"  default=\"\" />" +
      "      <attr name=\"INFO\"       type=\"string\"  MaxChar=\"255\" default=\"\" />" +
      "      <attr name=\"COORD_TYPE\" type=\"integer\"               default=\"0\" />" +
      "      <attr name=\"COORD_X\"    type=\"float\"                 default=\"0.0\" />" +
      "      <attr name=\"COORD_Y\"    type=\"float\"                 default=\"0.0\" />" +
      "      <child name=\"CATEGORY_ID\" />" +
      "      <child name=\"ADDRESS\" />" +
      "      <child name=\"TRACK\" />" +
      "    </element>" +
      "    <element name=\"CATEGORY_ID\" >" +
      "      <attr name=\"ID\"         type=\"integer\" />" +
      "    </element>" +
      "    <element name=\"CATEGORY\" longname=\"Category\" DBTable=\"true\" DBParent=\"false\" >" +
      "      <attr name=\"ID\"         type=\"integer\" Required=\"true\" PrimaryKey=\"true\" />" +
      "      <attr name=\"NAME\"       type=\"string\"  MaxChar=\"50\"  default=\"\" />" +
      "      <attr name=\"INFO\"       type=\"string\"  MaxChar=\"255\" default=\"\" />" +
      "    </element>" +
      "    <element name=\"REL_POI_CATEGORY\" longname=\"RelPoiCategory\" DBTable=\"true\" DBParent=\"false\" >" +
      "      <attr name=\"POI_ID\"      type=\"integer\" Required=\"true\" default=\"-1\" PrimaryKey=\"true\" />" +
      "      <attr name=\"CATEGORY_ID\" type=\"integer\" Required=\"true\" default=\"-1\" PrimaryKey=\"true\" />" +
      "    </element>" +
      "    <element name=\"ADDRESS\" longname=\"Address\" DBTable=\"true\" DBParent=\"false\" >" +
      "      <attr name=\"ID\"         type=\"integer\" Required=\"true\" PrimaryKey=\"true\" />" +
      "      <attr name=\"COUNTRY\"    type=\"country\"             default=\"0\" />" +
      "      <attr name=\"CITY\"       type=\"string\" MaxChar=\"50\" default=\"\" />" +
      "      <attr name=\"POSTALCODE\" type=\"string\" MaxChar=\"10\" default=\"\" />" +
      "      <attr name=\"STREET\"     type=\"string\" MaxChar=\"50\" default=\"\" />" +
      "      <attr name=\"HNUMBER\"    type=\"string\" MaxChar=\"10\" default=\"\" />" +
      "    </element>" +
      "    <element name=\"TRACK\" longname=\"Track\" DBTable=\"true\" DBParent=\"false\" >" +
      "      <attr name=\"ID\"         type=\"integer\" Required=\"true\" PrimaryKey=\"true\" />" +
      "      <attr name=\"COORD_X\"    type=\"float\"   default=\"0.0\" />" +
      "      <attr name=\"COORD_Y\"    type=\"float\"   default=\"0.0\" />" +
      "      <child name=\"TRACK\" />" +
      "    </element>" +
      "    <element name=\"POI_SELECT\" >" +
      "      <attr name=\"CATEGORY_ID\" type=\"integer\" default=\"-1\" />" +
      "      <attr name=\"CATEGORY\"    type=\"string\" />" +
      "      <attr name=\"NAME\"        type=\"string\" MaxChar=\"50\" />" +
      "    </element>" +
      "    <element name=\"CATEGORY_LIST\" longname=\"Category List\" >" +
      "      <attr name=\"CATEGORY_ID\" type=\"integer\" default=\"-1\" visible=\"false\" />" +
      "    </element>" +
      "    <element name=\"CAT_LIST\" >" +
      "      <child name=\"CATEGORY\" />" +
      "    </element>" +
      "    <element name=\"POI_LIST\" >" +
      "      <child name=\"POI\" />" +
      "    </element>" +
      "  </root>";

    /// <summary>
    /// Describes the owner-drawn layouts that CPMViewTree reads by element name. Entries starting
    /// with an underscore, such as _LINE01 and _ADDR, have no attribute of that name in the POI
    /// description and exist only for layout. _ADDR gathers the five ADDRESS values listed in Attr,
    /// in that order. Format then places them as {0} to {4}: street and house number share the
    /// first line, postal code and city the second, and country the third.
    /// </summary>
    public const string c_sPMDescView = "" +
      "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
      "  <root>" +
      "    <element name=\"PM_VIEW\" longname=\"PM_VIEW\" root=\"true\" >" +
      "      <child name=\"POI_VIEW\" />" +
      "    </element>" +
      "    <element name=\"POI_VIEW\" longname=\"\" OwnerDraw=\"true\" >" +
      "      <attr name=\"NAME\"      longname=\"Name\"        Control=\"MLLABEL\" Property=\"false|true;0;0;230;38;;12;Bold;fffdf4\" />" +
      "      <attr name=\"_LINE01\"                            Control=\"HLINE\"   Property=\"true;0;42;230;1;;;;fffdf4\" />" +
      "      <attr name=\"INFO\"      longname=\"Info\"        Control=\"MLLABEL\" Property=\"false|true;0;46;230;48;;;;fffdf4\" />" +
      "      <attr name=\"_LINE02\"                            Control=\"HLINE\"   Property=\"true;0;98;230;1;;;;fffdf4\" />" +
      "      <attr name=\"COORD_X\"   longname=\"Längengrad\"  Control=\"LABEL\"   Property=\"true;0;110;;;;;;fffdf4|true;90;110;;;;;;fffdf4\" />" +
      "      <attr name=\"COORD_Y\"   longname=\"Breitengrad\" Control=\"LABEL\"   Property=\"true;0;125;;;;;;fffdf4|true;90;125;;;;;;fffdf4\" />" +
      "      <attr name=\"_ADDR\"     longname=\"\"            Control=\"MLLABEL\" Property=\"false|true;0;145;230;70;;;;fffdf4\" Attr=\"ADDRESS>STREET|ADDRESS>HNUMBER|ADDRESS>POSTALCODE|ADDRESS>CITY|ADDRESS>COUNTRY\" Format=\"{0} {1}\n{2} {3}\n{4}\" />" +
      "    </element>" +
      "    <element name=\"POI_SELECT_VIEW\" longname=\"\" OwnerDraw=\"true\" >" +
      "      <attr name=\"CATEGORY\"   longname=\"Kategorie\"  Control=\"BUTTON\"  Property=\"true;0;0;;;;;;fffdf4|true;0;15;113;23;;11;Bold;000000;EDE5B2\" />" +
      "      <attr name=\"NAME\"       longname=\"Name\"       Control=\"TEXTBOX\" Property=\"true;117;0;;;;;;fffdf4|true;117;14;113;25;;11;Bold;000000;EDE5B2\" />" +
      "    </element>" +
      "    <element name=\"POI_DETAIL_VIEW\" longname=\"\" OwnerDraw=\"true\" >" +
      "      <attr name=\"NAME\"       longname=\"Name\"        Control=\"MLLABEL\" Property=\"false|true;0;0;230;50;;9;Bold;fffdf4\" />" +
      "      <attr name=\"_LINE01\"                             Control=\"HLINE\"   Property=\"true;0;30;230;1;;;;fffdf4\" />" +
      "      <attr name=\"INFO\"       longname=\"Info\"        Control=\"MLLABEL\" Property=\"false|true;0;31;230;55;;7;;fffdf4\" />" +
      "      <attr name=\"_LINE02\"                             Control=\"HLINE\"   Property=\"true;0;87;230;1;;;;fffdf4\" />" +
      "      <attr name=\"COORD_X\"    longname=\"Längengrad\"  Control=\"LABEL\"   Property=\"true;0;88;;;;7;;fffdf4|true;90;88;;;;7;;fffdf4\" />" +
      "      <attr name=\"COORD_Y\"    longname=\"Breitengrad\" Control=\"LABEL\"   Property=\"true;0;98;;;;7;;fffdf4|true;90;98;;;;7;;fffdf4\" />" +
      "      <attr name=\"_ADDR\"      longname=\"\"            Control=\"MLLABEL\" Property=\"false|true;0;111;230;50;;7;;fffdf4\" Attr=\"ADDRESS>STREET|ADDRESS>HNUMBER|ADDRESS>POSTALCODE|ADDRESS>CITY|ADDRESS>COUNTRY\" Format=\"{0} {1}\n{2} {3}\n{4}\" />" +
      "    </element>" +
      "    <element name=\"CAT_SELECT_VIEW\" longname=\"Kategorie wählen\" >" +
      "    </element>" +
      "  </root>";

    #endregion

    #region PUBLIC STATIC METHODS

    /// <summary>
    /// The private constructor keeps the class from being instantiated, so callers use only its
    /// constants and static members.
    /// </summary>
    private CPMDefinition()
    {
    }

    /// <summary>
    /// Recomputes the panel positions from the form's current client size. Call it again whenever
    /// that size changes, or the stored values no longer match the form.
    /// </summary>
    public static void Update(CMainForm mainForm)
    {
      // The button panel sits on the bottom edge; for example, with a client height of 268 its top
      // is 268 - 33 = 235.
      CPMDefinition.c_nPanelButtonBgY = mainForm.ClientSize.Height - CPMDefinition.c_nPanelButtonBgHeight;
      // Both panels span the full client width.
      CPMDefinition.c_nPanelButtonBgWidth = mainForm.ClientSize.Width;
      // The audio panel sits directly above the button panel with a one-pixel gap. With the 268
      // height example, its top is 235 - 33 - 1 = 201.
      CPMDefinition.c_nAudioPanelY = CPMDefinition.c_nPanelButtonBgY - CPMDefinition.c_nAudioPanelHeight - 1;
      CPMDefinition.c_nAudioPanelWidth = mainForm.ClientSize.Width;
    }

    #endregion
  }
}
