using CE.PriroTec.InfoAttribute;
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// controls all descriptions in a xml file
	/// </summary>
	public class CCEElementDescXmlManager : CCEElementDescManager
	{
		/// <summary>
		/// The bool only tells this file-path overload apart from the XML-string overload; its
		/// value is never read.
		/// </summary>
		public CCEElementDescXmlManager(string sDescXmlFilename, bool bDummy) : base()
		{
			CCEElementDescXmlList descXmlList = new CCEElementDescXmlList();
			if( descXmlList != null )
			{
				// load from file
				descXmlList.Load(sDescXmlFilename);

				// The list is set even if loading failed, so a bad file gives an empty or partial
				// list, not null.
				p_elemDescList = descXmlList;
			}
		}

		public CCEElementDescXmlManager(string sDescXmlData) : base()
		{
			CCEElementDescXmlList descXmlList = new CCEElementDescXmlList();
			if( descXmlList != null )
			{
				// load from string
				descXmlList.LoadXml(sDescXmlData);

				p_elemDescList = descXmlList;
			}
		}
	}
}
