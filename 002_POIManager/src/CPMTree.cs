/*
 * Builds an element tree from an element description, given either as a file name plus a bool or
 * as XML text. The description manager's root element becomes the tree root, and the bool is
 * passed on unchanged.
 */
using System.Windows.Forms;

using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.InfoAttribute;

namespace POIManager
{
  [aClass("CPMTree")]
  [aAuthor("Jan Muster")]
  public class CPMTree : CCEBasicElementTree
  {
    #region CONSTRUCTORS

    public CPMTree(string sDescFilename, bool bDummy)
    {
      this.p_elemDescManager = new CCEElementDescXmlManager(sDescFilename, bDummy);
      this.CreateRoot();
    }

    public CPMTree(string sDescData)
    {
      this.p_elemDescManager = new CCEElementDescXmlManager(sDescData);
      this.CreateRoot();
    }

    #endregion

    public void CreateRoot()
    {
      if (this.p_elemDescManager != null)
        this.p_rootElement = this.p_elemDescManager.p_rootElement;
    }

  }
}
