using System;
using System.Xml;

using CE.PriroTec;
using CE.PriroTec.XMLHelper;
using CE.PriroTec.Logging;
using CE.PriroTec.InfoAttribute;
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// defines the author tag
	/// </summary>
	[aClass("CCEElementViewDescXmlList")]
	[aAuthor("Alex Norden")]
	/// <summary>
	/// has a list of all basic elements
	/// uses a xml format
	/// </summary>
	public class CCEElementViewDescXmlList : CCEElementDescList
	{
		/// <summary>
		/// tags available in xml
		/// </summary>
		private enum EDescTag { DTG_NONE, DTG_ELEMENT, DTG_ATTR, DTG_CHILD };

		// defines the name of the element tag
		private const string XMLTAG_ELEMENT	= "ELEMENT";

		// defines the name of the attribute tag
		private const string XMLTAG_ATTR	= "ATTR";

        // defines the name of the child tag element
        private const string XMLTAG_CHILD = "CHILD";

		// xml element name attributename
		private const string XMLATTR_NAME = "Name";

		// defines the name of the long name attribute
		private const string XMLATTR_LONGNAME		= "LongName";

		// defines the name of the OwnerDraw attribute
		private const string XMLATTR_OWNERDRAW		= "OwnerDraw";

		// defines the name of the ControlType attribute
		private const string XMLATTR_CONTROLTYPE	= "Control";

		// defines the name of the Visible attribute
		private const string XMLATTR_VISIBLE		= "Visible";

		// defines the name of the ReadOnly attribute
		private const string XMLATTR_READONLY		= "ReadOnly";

		// defines the name of the FieldSize attribute
		private const string XMLATTR_FIELDSIZE		= "FieldSize";

		// defines the name of the property attribute
		private const string XMLATTR_PROPERTY		= "Property";

		// defines the name of the attr attribute
		private const string XMLATTR_ATTR		= "Attr";

		// defines the name of the format attribute
		private const string XMLATTR_FORMAT		= "Format";
		
		// xml doc of this file
		private XmlDocument				m_doc = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CCEElementViewDescXmlList() :
			base()
		{
			m_doc = new XmlDocument();
			// No resolver, so external entities and DTDs are never fetched.
			m_doc.XmlResolver = null;
		}

		/// <summary>
		/// Load data from xml file
		/// </summary>
		/// <param name="sXmlFilename">path and filename to the description</param>
		/// <returns>is true if successful loaded</returns>
		public bool Load( string sXmlFilename )
		{
			bool bSuccess = false;

			// open a stream reader
			string sError = "";
			XmlTextReader xmlTextReader = null;
			try
			{
				xmlTextReader = new XmlTextReader(sXmlFilename);
				// The reader gets its own null resolver because it is used in place of the
				// document's.
				xmlTextReader.XmlResolver = null;
				xmlTextReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

				// The first Read moves past the XML declaration before the document loads the
				// rest.
				xmlTextReader.Read();
				m_doc.Load(xmlTextReader);
				xmlTextReader.Close();
				bSuccess = true;
			}
			catch( XmlException e)
			{
				sError = e.Message;
				xmlTextReader.Close();
			}
			catch( System.IO.IOException e)
			{
				sError = e.Message;
			}

			// go recursive throw the document; after an error the previous document is not walked again
			CCEElementViewDesc elementViewDesc = null;
			if (bSuccess)
				LoadNodes(m_doc.DocumentElement, ref elementViewDesc);

			return bSuccess;
		}

		/// <summary>
		/// Load data from xml data
		/// </summary>
		/// <param name="sXmlData">xml data descriptions</param>
		/// <returns>is true if successful loaded</returns>
		public bool LoadXml( string sXmlData )
		{
			bool bSuccess = false;

			// open a stream reader
			string sError = "";
			try
			{
				m_doc.LoadXml(sXmlData);
				bSuccess = true;
			}
			catch( XmlException e)
			{
				sError = e.Message;
			}
			catch( System.IO.IOException e)
			{
				sError = e.Message;
			}

			// go recursive throw the document
			CCEElementViewDesc elementViewDesc = null;
			if (bSuccess)
				LoadNodes(m_doc.DocumentElement, ref elementViewDesc);

			return bSuccess;
		}
		
		/// <summary>
		/// go recursive throw the xml nodes
		/// </summary>
		/// <param name="xmlNode">the current xml node</param>
		private void LoadNodes( XmlNode xmlNode, ref CCEElementViewDesc elementViewDesc)
		{
			// more nodes available
			if( xmlNode != null)
			{
				EDescTag descTag = EDescTag.DTG_NONE;

				// is attr from base class?
				string sValue = xmlNode.Name.ToUpper();

				// Tag names are compared in upper case, so the case of ELEMENT, ATTR and CHILD in
				// the file does not matter.
				if( sValue.Equals(XMLTAG_ELEMENT) )
				{
					descTag = EDescTag.DTG_ELEMENT;
					// A new ELEMENT tag closes the previous one, so following ATTR and CHILD tags
					// never attach to an earlier element.
					elementViewDesc = null;
				}
				else if( sValue.Equals(XMLTAG_ATTR) )
					descTag = EDescTag.DTG_ATTR;
				else if( sValue.Equals(XMLTAG_CHILD) )
					descTag = EDescTag.DTG_CHILD;

				// get attribute name
				XmlAttribute xmlAttrName;
				if( (xmlAttrName = CCEXmlNodeHelper.GetAttributeNode(xmlNode, XMLATTR_NAME)) != null )
				{
					sValue = xmlAttrName.Value.Trim();
					if( sValue.Length > 0 )
					{
						switch(descTag)
						{
							case( EDescTag.DTG_ELEMENT ):
							{
								if( (elementViewDesc = new CCEElementViewDesc()) != null )
								{
									elementViewDesc.p_sName = sValue;

									try {
										// A duplicate name is ignored in Add; the description
										// still takes the ATTR and CHILD tags that follow but is
										// not in the list.
										Add(sValue, elementViewDesc);
									}
									catch(Exception)	// ok.
									{
									}

									GetAllData(ref elementViewDesc, xmlNode);
								}
							}break;
							
							case( EDescTag.DTG_ATTR ):
							{
								// Attributes outside a named ELEMENT are dropped.
								if( elementViewDesc != null )
								{
									CCEAttributeViewDesc attrViewDesc = null;

									attrViewDesc = CreateAttrViewDesc(xmlNode);
									if( attrViewDesc != null )
									{
										attrViewDesc.p_sName = sValue;
										elementViewDesc.p_attrDescList.Add(attrViewDesc);
				
										GetAllData(ref attrViewDesc, xmlNode);
									}
								}
							}break;
							
							case( EDescTag.DTG_CHILD ):
							{
								if( elementViewDesc != null &&
									elementViewDesc.p_elemChildNameList != null )
									elementViewDesc.p_elemChildNameList.Add(sValue, sValue);
							}break;
						}
					}
				}
				
				//has more child nodes
				if( xmlNode.HasChildNodes )
				{
					// Children are walked in document order with the same ref, so attribute tags
					// must follow their ELEMENT tag.
					for( int i = 0; i < xmlNode.ChildNodes.Count; i++)
						LoadNodes(xmlNode.ChildNodes[i], ref elementViewDesc );
				}
			}
		}

		/// <summary>
		/// gets all data from the xml node
		/// </summary>
		/// <param name="elementViewDesc">element view description</param>
		/// <param name="xmlNode">xml node</param>
		private void GetAllData(ref CCEElementViewDesc elementViewDesc, XmlNode xmlNode)
		{
			if( elementViewDesc != null &&
				xmlNode != null )
			{
				XmlAttribute xmlAttr = null;

				// get attribute long name
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_LONGNAME)) != null )
					elementViewDesc.p_sLongname = xmlAttr.Value.Trim();

				// get attribute OwnerDraw
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_OWNERDRAW)) != null )
					elementViewDesc.p_bOwnerDraw = bool.Parse(xmlAttr.Value.Trim());
			}
		}

		/// <summary>
		/// gets all data from the xml node
		/// </summary>
		/// <param name="attrViewDesc">attribute view description</param>
		/// <param name="xmlNode">xml node</param>
		private void GetAllData(ref CCEAttributeViewDesc attrViewDesc, XmlNode xmlNode)
		{

			if( attrViewDesc != null &&
				xmlNode != null )
			{
				XmlAttribute xmlAttr;

				// get attribute long name
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_LONGNAME)) != null )
					attrViewDesc.p_sLongname = xmlAttr.Value;

				// get attribute control type
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_CONTROLTYPE)) != null )
					attrViewDesc.p_sControlType = xmlAttr.Value;

				// get attribute visible
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_VISIBLE)) != null )
					attrViewDesc.p_bVisible = System.Convert.ToBoolean(xmlAttr.Value);

				// get attribute readonly
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_READONLY)) != null )
					attrViewDesc.p_bReadOnly = System.Convert.ToBoolean(xmlAttr.Value);

				// get attribute property
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_PROPERTY)) != null )
					attrViewDesc.p_sProperty = xmlAttr.Value;

				// get attribute attr
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_ATTR)) != null )
					attrViewDesc.p_sAttr = xmlAttr.Value;

				// get attribute format
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementViewDescXmlList.XMLATTR_FORMAT)) != null )
					attrViewDesc.p_sFormat = xmlAttr.Value;
			}
		}

		/// <summary>
		/// Creates an attribute view desc
		/// </summary>
		/// <param name="xmlNode">xml node</param>
		/// <returns>one CCEAttributeViewDesc</returns>
		private CCEAttributeViewDesc CreateAttrViewDesc(XmlNode xmlNode)
		{
			// Every view attribute gets the same description type; the node is not read here.
			CCEAttributeViewDesc attrViewDesc = new CCEAttributeViewDesc();

			return attrViewDesc;
		}
	}
}
