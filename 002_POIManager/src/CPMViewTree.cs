/*
 * Loads view descriptions, either from a file name plus a bool or from XML text, and gives cached
 * access to four of them by element name. Unlike the other trees here, it sets no root element.
 * Each property looks up its description in the manager's list on first use and keeps it. If the
 * lookup or the cast throws, the exception is swallowed and null is returned. The lookup is then
 * retried on the next access, because the field is still null.
 */
using System.Windows.Forms;

using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.InfoAttribute;

namespace POIManager
{
  [aClass("CPMViewTree")]
  [aAuthor("Jan Muster")]
  public class CPMViewTree : CCEBasicElementTree
  {
    /// <summary>
    /// Filled in lazily by the properties below. The names they look up match the elements in
    /// c_sPMDescView.
    /// </summary>
    CCEElementViewDesc m_elemPoiViewDesc = null;
    CCEElementViewDesc m_elemPoiSelectViewDesc = null;
    CCEElementViewDesc m_elemPoiDetailViewDesc = null;
    CCEElementViewDesc m_elemCatSelectViewDesc = null;

    public CPMViewTree(string sViewDescFilename, bool bDummy)
    {
      this.p_elemDescManager = new CCEElementViewDescXmlManager(sViewDescFilename, bDummy);
    }

    public CPMViewTree(string sViewDescData)
    {
      this.p_elemDescManager = new CCEElementViewDescXmlManager(sViewDescData);
    }

    public CCEElementViewDesc p_elemPoiViewDesc
    {
      get
      {
        try
        {
          if (this.m_elemPoiViewDesc == null)
            this.m_elemPoiViewDesc = (CCEElementViewDesc)this.p_elemDescManager.p_elemDescList["POI_VIEW"];
        }
        catch
        { }
        return m_elemPoiViewDesc;
      }
    }

    public CCEElementViewDesc p_elemPoiSelectViewDesc
    {
      get
      {
        try
        {
          if (this.m_elemPoiSelectViewDesc == null)
            this.m_elemPoiSelectViewDesc = (CCEElementViewDesc)this.p_elemDescManager.p_elemDescList["POI_SELECT_VIEW"];
        }
        catch
        { }
        return this.m_elemPoiSelectViewDesc;
      }
    }

    public CCEElementViewDesc p_elemPoiDetailViewDesc
    {
      get
      {
        try
        {
          if (this.m_elemPoiDetailViewDesc == null)
            this.m_elemPoiDetailViewDesc = (CCEElementViewDesc)this.p_elemDescManager.p_elemDescList["POI_DETAIL_VIEW"];
        }
        catch
        { }
        return this.m_elemPoiDetailViewDesc;
      }
    }

    public CCEElementViewDesc p_elemCatSelectViewDesc
    {
      get
      {
        try
        {
          if (this.m_elemCatSelectViewDesc == null)
            this.m_elemCatSelectViewDesc = (CCEElementViewDesc)this.p_elemDescManager.p_elemDescList["CAT_SELECT_VIEW"];
        }
        catch
        { }
        return this.m_elemCatSelectViewDesc;
      }
    }

  }
}
