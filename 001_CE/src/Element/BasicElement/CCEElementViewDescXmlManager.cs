/*
 * Builds a description manager whose list is read from view-description XML, taken either from a
 * file or from a string; each constructor fills a new list and hands it to the base manager, which
 * creates root and prototype elements from it.
 */
using CE.PriroTec.InfoAttribute;
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// controls all view descriptions in a xml file
	/// </summary>
	public class CCEElementViewDescXmlManager : CCEElementDescManager
	{
		/// <summary>
		/// bDummy only separates this file-path overload from the XML-string overload below.
		/// </summary>
		public CCEElementViewDescXmlManager(string sViewDescXmlFilename, bool bDummy) : base()
		{
			CCEElementViewDescXmlList viewDescXmlList = new CCEElementViewDescXmlList();
			if( viewDescXmlList != null )
			{
				// load from file
				viewDescXmlList.Load(sViewDescXmlFilename);

				// The Load result is not checked, so after a read or parse error the manager still
				// gets this list, with no descriptions from the file.
				p_elemDescList = viewDescXmlList;
			}
		}

		public CCEElementViewDescXmlManager(string sViewDescXmlData) : base()
		{
			CCEElementViewDescXmlList viewDescXmlList = new CCEElementViewDescXmlList();
			if( viewDescXmlList != null )
			{
				// load from string
				viewDescXmlList.LoadXml(sViewDescXmlData);

				p_elemDescList = viewDescXmlList;
			}
		}
	}
}
