/*
 * Builds a POI_LIST element tree from the database and saves it as XML. CreatePoiTree reads the
 * POI rows returned by a name and category search and copies each column into a POI element by
 * column name. AddCategory and AddAddressToPoi then walk those elements and attach a CATEGORY_ID
 * child and an ADDRESS child to each, filled from one query per POI. A single data reader field
 * carries every query in turn and is closed before the next one is opened. ToFile runs the whole
 * build and writes the tree.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CE.Element.Attribute;
using CE.Element.BasicElement;

namespace POIManager
{
  /// <summary>
  /// Exports database to a xml.
  /// </summary>
  [CE.PriroTec.InfoAttribute.aAuthor("Jan Muster")]
  [CE.PriroTec.InfoAttribute.aClass("CPMExport")]
  public class CPMExport
  {
    #region MEMBERS

    /// <summary>
    /// Root of the exported tree; each CreatePoiTree call replaces it with a fresh POI_LIST
    /// element.
    /// </summary>
    private CCEBasicElement m_elemPoiRoot = null;
    private CPMDatabase m_pmDatabase = null;
    private CCEElementDescManager m_elemDescManager = null;
    protected IDataReader m_dataReader = null;

    #endregion

    #region CONSTRUCTORS

    public CPMExport(CPMDatabase pmDatabase, CCEElementDescManager elemDescManager)
    {
      m_pmDatabase = pmDatabase;
      m_elemDescManager = elemDescManager;
    }

    #endregion

    #region METHODS

    void CreatePoiTree()
    {
      this.m_elemDescManager.CreateBasicElement("POI_LIST", out this.m_elemPoiRoot);
      if (this.m_pmDatabase != null)
      {
        CCEStringAttribute attrName = new CCEStringAttribute("NAME", "");
        CCEIntAttribute attrCat = new CCEIntAttribute("CAT_ID", -1);
        this.m_dataReader = this.m_pmDatabase.SearchPoi(attrCat, attrName);
        if (this.m_dataReader != null)
        {
          while (this.m_dataReader.Read())
          {
            CCEBasicElement poiElem = null;
            this.m_elemDescManager.CreateBasicElement("POI", out poiElem);
            if (poiElem != null)
            {
              // Each column is stored under its own column name with whitespace trimmed, so the
              // query's column names must match the POI attribute names.
              for (int i = 0; i < this.m_dataReader.FieldCount; i++)
                poiElem.SetAttribute(this.m_dataReader.GetName(i).ToString(), this.m_dataReader.GetValue(i).ToString().Trim());
              this.m_elemPoiRoot.AddChildElement(poiElem);
            }
          }
          m_dataReader.Close();
        }
      }
      // These passes run after the POI loop because they read each element's ID attribute, which
      // exists only once the columns have been copied.
      this.AddCategory();
      this.AddAddressToPoi();
    }

    void AddCategory()
    {
      if ((this.m_elemPoiRoot != null) && (this.m_pmDatabase != null))
      {
        CCEBasicElement poiElem = null;
        this.m_elemPoiRoot.p_childElementList.GetFirst(out poiElem);
        while (poiElem != null)
        {
          CCEBasicElement elemCat = null;
          // The cast relies on ID being an integer attribute, as c_sPMDesc declares it.
          CCEIntAttribute attrId = (CCEIntAttribute)poiElem.GetAttribute("ID");
          this.m_elemDescManager.CreateBasicElement("CATEGORY_ID", out elemCat);
          poiElem.AddChildElement(elemCat);

          this.m_dataReader = this.m_pmDatabase.SearchRelPoiCat(attrId);
          // Only the first relation row is read, and its second column is taken as the category
          // ID. A POI with no relation row keeps its CATEGORY_ID element with the ID unset.
          if ((this.m_dataReader != null) && (this.m_dataReader.Read()))
            elemCat.SetAttribute("ID", this.m_dataReader.GetValue(1).ToString().Trim());

          if (this.m_dataReader != null)
            this.m_dataReader.Close();

          this.m_elemPoiRoot.p_childElementList.GetNext(out poiElem);
        }
      }
    }

    void AddAddressToPoi()
    {
      if ((this.m_elemPoiRoot != null) && (this.m_pmDatabase != null))
      {
        CCEBasicElement poiElem = null;
        this.m_elemPoiRoot.p_childElementList.GetFirst(out poiElem);
        while (poiElem != null)
        {
          CCEBasicElement elemAddr = null;
          CCEIntAttribute attrId = (CCEIntAttribute)poiElem.GetAttribute("ID");
          this.m_elemDescManager.CreateBasicElement("ADDRESS", out elemAddr);
          poiElem.AddChildElement(elemAddr);

          this.m_dataReader = this.m_pmDatabase.SearchAddress(attrId);
          // Only the first address row is copied; without one, the ADDRESS child stays empty.
          if ((this.m_dataReader != null) && (this.m_dataReader.Read()))
          {
            for (int i = 0; i < this.m_dataReader.FieldCount; i++)
              elemAddr.SetAttribute(this.m_dataReader.GetName(i).ToString(), this.m_dataReader.GetValue(i).ToString().Trim());
          }

          if (this.m_dataReader != null)
            this.m_dataReader.Close();

          this.m_elemPoiRoot.p_childElementList.GetNext(out poiElem);
        }
      }
    }
    
    public void ToFile(string sPoiFilename, string sCategoryFilename)
    {
      this.CreatePoiTree();
      if (this.m_elemPoiRoot != null)
      {
        CCEBasicElementXmlTree poiXmlTree = new CCEBasicElementXmlTree();
        poiXmlTree.p_elemDescManager = this.m_elemDescManager;
        poiXmlTree.p_rootElement = this.m_elemPoiRoot;
        poiXmlTree.Save(sPoiFilename);
      }
    }

    #endregion
  }
}
