/*
 * Imports POIs from an XML file into the database. Import loads the file into an XmlDocument, then
 * LoadNodes walks it depth-first. Each node gets a tag state from its own name or, failing that,
 * from its parent's state, and node text fills a POI element, a REL_POI_CATEGORY element and an
 * ADDRESS child. InsertToDatabase writes the pending POI and its relation when the next POI tag
 * starts and once more after the walk, so each POI is inserted once. Load errors are logged rather
 * than thrown.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;

using CE.PriroTec.Logging;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.Geo;

namespace POIManager
{
  /// <summary>
  /// Intitial importer for xml files of categories and POIs.
  /// </summary>
  [CE.PriroTec.InfoAttribute.aAuthor("Jan Muster")]
  [CE.PriroTec.InfoAttribute.aClass("CPMXmlPoiImport")]
  public class CPMXmlPoiImport
  {
    private enum EExchangeTag : int
    {
      DTG_NONE,
      DTG_POI,
      DTG_POI_DATA,
      DTG_CATEGORY_ID,
      DTG_CATEGORY_ID_DATA,
      DTG_CATEGORY_ID_DATA_ID,
      DTG_ADDRESS,
      DTG_ADDRESS_DATA,
      DTG_TRACK,
      DTG_TRACK_DATA,
    };
    private const string XMLTAG_POI = "POI";
    private const string XMLTAG_CATEGORY_ID = "CATEGORY_ID";
    private const string XMLTAG_ADDRESS = "ADDRESS";
    private const string XMLTAG_TRACK = "TRACK";

    private XmlDocument m_doc = null;

    /// <summary>
    /// State shared between LoadNodes calls: the POI being built, its latest address and its
    /// category relation. Import clears these before each walk.
    /// </summary>
    CCEBasicElement m_elemPoi = null;
    CCEBasicElement m_elemAddress = null;
    CCEBasicElement m_elemRelPoiCat = null;
    CCEElementDescManager m_elemDescManager = null;
    CPMDatabase m_pmDatabase = null;

    public CPMXmlPoiImport(CCEElementDescManager elemDescManager, CPMDatabase pmDatabase)
    {
      this.m_elemDescManager = elemDescManager;
      this.m_pmDatabase = pmDatabase;
    }

    public bool Import(string sXmlFilename)
    {
      bool bRet = false;

      XmlTextReader xmlReader = null;
      try
      {
        this.m_doc = new XmlDocument();

        xmlReader = new XmlTextReader(sXmlFilename);
        // With no resolver set, external resources such as DTDs are not fetched.
        xmlReader.XmlResolver = null;
        xmlReader.WhitespaceHandling = WhitespaceHandling.Significant;
        xmlReader.Read();
        this.m_doc.Load(xmlReader);

      }
      catch (XmlException exc)
      {
        CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write(this, exc);
      }
      catch (System.IO.IOException exc)
      {
        CCEGlobLogging.p_logMan.Write(this, exc);
      }
      catch (Exception exc)
      {
        CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write(this, exc);
      }
      finally
      {
        try
        {
          // This also runs when the reader was never created; the exception that results is caught
          // and logged.
          xmlReader.Close();
        }
        catch (Exception exc)
        {
          CE.PriroTec.Logging.CCEGlobLogging.p_logMan.Write(this, exc);
        }
      }

      this.m_elemPoi = null;
      this.m_elemAddress = null;
      this.m_elemRelPoiCat = null;
      // If loading failed, DocumentElement is null, so LoadNodes does nothing and nothing is
      // inserted.
      this.LoadNodes(this.m_doc.DocumentElement, EExchangeTag.DTG_NONE);
      // Writes the last POI, since no later POI tag flushes it.
      this.InsertToDatabase();
      
      this.m_doc = null;

      return bRet;
    }

    private void LoadNodes(XmlNode xmlNode, EExchangeTag excPrevTag)
    {
      if (xmlNode != null)
      {
        EExchangeTag excTag = EExchangeTag.DTG_NONE;
        // Names are upper-cased, so tag matching ignores case.
        string sTagName = xmlNode.Name.ToUpper();

        if (sTagName.Equals(CPMXmlPoiImport.XMLTAG_POI))
          excTag = EExchangeTag.DTG_POI;
        else if (sTagName.Equals(CPMXmlPoiImport.XMLTAG_CATEGORY_ID))
          excTag = EExchangeTag.DTG_CATEGORY_ID;
        else if (sTagName.Equals(CPMXmlPoiImport.XMLTAG_ADDRESS))
          excTag = EExchangeTag.DTG_ADDRESS;
        else if (sTagName.Equals(CPMXmlPoiImport.XMLTAG_TRACK))
          excTag = EExchangeTag.DTG_TRACK;
        else
          switch (excPrevTag)
          {
            // A node without a known name takes its state from its parent. For
            // <CATEGORY_ID><ID>3</ID></CATEGORY_ID>, the ID node becomes DTG_CATEGORY_ID_DATA_ID
            // and sets the relation's CATEGORY_ID to 3. Nodes under that ID become
            // DTG_CATEGORY_ID_DATA, which does nothing.
            case EExchangeTag.DTG_POI:
              excTag = EExchangeTag.DTG_POI_DATA;
              break;
            case EExchangeTag.DTG_CATEGORY_ID:
              excTag = EExchangeTag.DTG_CATEGORY_ID_DATA_ID;
              break;
            case EExchangeTag.DTG_CATEGORY_ID_DATA_ID:
              excTag = EExchangeTag.DTG_CATEGORY_ID_DATA;
              break;
            case EExchangeTag.DTG_ADDRESS:
              excTag = EExchangeTag.DTG_ADDRESS_DATA;
              break;
            case EExchangeTag.DTG_TRACK:
              excTag = EExchangeTag.DTG_TRACK_DATA;
              break;
            default:
              excTag = excPrevTag;
              break;
          }

        switch (excTag)
        {
          case EExchangeTag.DTG_POI:
            // The previous POI is written before the new elements replace it; in the other order,
            // it would be lost.
            this.InsertToDatabase();
            this.m_elemDescManager.CreateBasicElement(CPMXmlPoiImport.XMLTAG_POI, out this.m_elemPoi);
            this.m_elemDescManager.CreateBasicElement("REL_POI_CATEGORY", out this.m_elemRelPoiCat);
            break;
          case EExchangeTag.DTG_POI_DATA:
            // COORD_TYPE text is converted through CGeoCoordType and stored as the integer value
            // of its type.
            if (sTagName == "COORD_TYPE")
            {
              CGeoCoordType geoCoord = new CGeoCoordType(xmlNode.InnerXml);
              this.m_elemPoi.SetAttribute(sTagName, string.Format("{0}", (int)geoCoord.p_gcType));
            }
            else
              this.m_elemPoi.SetAttribute(sTagName, xmlNode.InnerXml);

            // A POI's ID also becomes the relation's POI_ID, and a CATEGORY child sets the
            // relation's category. The category can therefore come from either a CATEGORY or a
            // CATEGORY_ID element.
            if (sTagName == "ID")
              this.m_elemRelPoiCat.SetAttribute("POI_ID", xmlNode.InnerXml);
            else if (sTagName == "CATEGORY")
              this.m_elemRelPoiCat.SetAttribute(CPMXmlPoiImport.XMLTAG_CATEGORY_ID, xmlNode.InnerXml);
            break;
          // CATEGORY_ID nodes carry no values of their own. TRACK states have no case at all, so
          // track data is only traversed.
          case EExchangeTag.DTG_CATEGORY_ID:
            break;
          case EExchangeTag.DTG_CATEGORY_ID_DATA:
            break;
          case EExchangeTag.DTG_CATEGORY_ID_DATA_ID:
            this.m_elemRelPoiCat.SetAttribute(CPMXmlPoiImport.XMLTAG_CATEGORY_ID, xmlNode.InnerXml);
            break;
          case EExchangeTag.DTG_ADDRESS:
            // ADDRESS must appear inside a POI, because m_elemPoi has to exist to supply the ID
            // and hold the new address.
            this.m_elemDescManager.CreateBasicElement(CPMXmlPoiImport.XMLTAG_ADDRESS, out this.m_elemAddress);
            this.m_elemAddress.SetAttribute(this.m_elemPoi, new string[] { "ID", "ID" });
            this.m_elemPoi.AddChildElement(this.m_elemAddress);
            break;
          case EExchangeTag.DTG_ADDRESS_DATA:
            this.m_elemAddress.SetAttribute(sTagName, xmlNode.InnerXml);
            break;
        }

        // Children are visited in document order with this node's state, which drives the
        // parent-based rules above.
        if (xmlNode.HasChildNodes)
          for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            this.LoadNodes(xmlNode.ChildNodes[i], excTag);
      }
    }

    private void InsertToDatabase()
    {
      if (m_elemPoi != null)
      {
        this.m_pmDatabase.InsertPoi(this.m_elemPoi);
        this.m_pmDatabase.InsertRelPoiCat(this.m_elemRelPoiCat);
      }
    }

  }
}
