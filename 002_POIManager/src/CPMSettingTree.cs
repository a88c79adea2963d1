/*
 * Builds a settings element tree from XML description text and takes the description manager's
 * root element as the tree root.
 */
using CE.Element.BasicElement;
using CE.Element.Attribute;
using CE.PriroTec.InfoAttribute;

namespace POIManager
{
  [aAuthor("Jan Muster")]
  [aClass("CPMSettingTree")]
  public class CPMSettingTree : CCEBasicElementTree
  {
    #region CONSTRUCTORS

    public CPMSettingTree(string sDescData)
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
