using System;
using System.Xml;
using System.Windows.Forms;

using CE.PriroTec;
using CE.PriroTec.Format;
using CE.PriroTec.XMLHelper;
using CE.PriroTec.Logging;
using CE.PriroTec.InfoAttribute;
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// defines the author tag
	/// </summary>
	[aAuthor("Alex Norden")]
	[aClass("CCEElementDescXmlList")]
	/// <summary>
	/// has a list of all basic elements
	/// uses a xml format
	/// </summary>
	public class CCEElementDescXmlList : CCEElementDescList
	{
		/// <summary>
		/// tags available in xml
		/// </summary>
		private enum EDescTag { DTG_NONE, DTG_ELEMENT, DTG_ATTR, DTG_CHILD };
		
		// defines the name of the element tag
		private const string XMLTAG_ELEMENT		= "ELEMENT";

		// defines the name of the attribute tag
		private const string XMLTAG_ATTR		= "ATTR";

        // defines the name of the child tag
        private const string XMLTAG_CHILD = "CHILD";

		// xml element name attributename
		private const string XMLATTR_NAME		= "Name";

		// defines the name of the root attribute
		private const string XMLATTR_ROOT				= "Root";

		// defines the name of the exist one child attribute
		private const string XMLATTR_EXIST_ONE_CHILD	= "ExistOneChild";

		// xml attribute type attributename
		private const string XMLATTR_TYPE		= "Type";

		// xml attribute unit attributename
		private const string XMLATTR_UNIT		= "Unit";

		// xml attribute required attributename
		private const string XMLATTR_REQUIRED	= "Required";

		// xml attribute primary key attributename
		private const string XMLATTR_PRIMARYKEY	= "PrimaryKey";
		
		// xml attribute create database attribute
		private const string XMLATTR_DB_TABLE	= "DBTable";

		// defines the parent flag in the database
		private const string XMLATTR_DB_PARENT	= "DBParent";

		// xml attribute default attributename
		private const string XMLATTR_DEFAULT	= "Default";

		// xml attribute mininclusive attributename
		private const string XMLATTR_MININCLUSIVE	= "MinInclusive";

		// xml attribute max inclusive attributename
		private const string XMLATTR_MAXINCLUSIVE	= "MaxInclusive";

		// xml attribute min exclusive attributename
		private const string XMLATTR_MINEXCLUSIVE	= "MinExclusive";

		// xml attribute max exclusive attributename
		private const string XMLATTR_MAXEXCLUSIVE	= "MaxExclusive";

		// xml attribute max char count attributename
		private const string XMLATTR_MAXCHAR	= "MaxChar";

		// xml attribute Fraction digits
		private const string XMLATTR_FRACTIONDIGITS	= "FractionDigits";

		// defines the save member
		private const string XMLATTR_SAVE = "Save";

		// xml doc of this file
		private XmlDocument				m_doc = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CCEElementDescXmlList() :
			base()
		{
			m_doc = new XmlDocument();
			// No resolver, so external entities and DTDs in the description are never fetched.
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
				// On an XML or IO error the document keeps whatever it held before, and is not
				// walked again.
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

			// go recursive throw the document
			CCEElementDesc elemDesc = null;
			if (bSuccess)
				LoadNodes(m_doc.DocumentElement, ref elemDesc);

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
				// A parse error leaves the previous document, which is not walked again.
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
			CCEElementDesc elemDesc = null;
			if (bSuccess)
				LoadNodes(m_doc.DocumentElement, ref elemDesc);

			return bSuccess;
		}
		
		/// <summary>
		/// go recursive throw the xml nodes
		/// </summary>
		/// <param name="xmlNode">the current xml node</param>
		private void LoadNodes( XmlNode xmlNode, ref CCEElementDesc elementDesc)
		{
			// more nodes available
			if( xmlNode != null)
			{
				EDescTag descTag = EDescTag.DTG_NONE;

				// is attr from base class?
				string sValue = xmlNode.Name.ToUpper();

				// Tag names are compared in upper case, so "Element", "element" and "ELEMENT" all
				// match.
				if( sValue.Equals(XMLTAG_ELEMENT) )
				{
					descTag = EDescTag.DTG_ELEMENT;
					// A new ELEMENT tag closes the previous element, so ATTR and CHILD tags met
					// before the next Name are not attached to an older element.
					elementDesc = null;
				}
				else if( sValue.Equals(XMLTAG_ATTR) )
					descTag = EDescTag.DTG_ATTR;
                else if (sValue.Equals(XMLTAG_CHILD))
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
								if( (elementDesc = new CCEElementDesc()) != null )
								{
									elementDesc.p_sName = sValue;

									try {
										// A duplicate name throws in Add and is ignored; the first
										// description stays in the list, and the new one only
										// receives the ATTR and CHILD tags that follow it.
										Add(sValue, elementDesc);
									}
									catch(Exception)	// ok.
									{
									}

									GetAllData(ref elementDesc, xmlNode);
								}
							}break;
							
							case( EDescTag.DTG_ATTR ):
							{
								// ATTR and CHILD tags outside an ELEMENT with a name are dropped.
								if( elementDesc != null )
								{
									CCEAttributeDesc attrDesc = null;

									// The factory picks the description type from the Type and
									// Unit attributes; a null result drops the tag.
									attrDesc = CreateAttrDesc(xmlNode);
									if( attrDesc != null )
									{
										attrDesc.p_sName = sValue;
										elementDesc.p_attrDescList.Add(attrDesc);
				
										GetAllData(ref attrDesc, xmlNode);
									}
								}
							}break;

                            case(EDescTag.DTG_CHILD):
                                {
                                    if (elementDesc != null && elementDesc.p_elemChildNameList != null)
                                        elementDesc.p_elemChildNameList.Add(sValue, sValue);
                                }break;
						}
					}
				}
				
				//has more child nodes
				if( xmlNode.HasChildNodes )
				{
					// Children are walked in document order with the same ref, so an element's
					// ATTR and CHILD tags must come after its ELEMENT start.
					for( int i = 0; i < xmlNode.ChildNodes.Count; i++)
						LoadNodes(xmlNode.ChildNodes[i], ref elementDesc );
				}
			}
		}

		/// <summary>
		/// gets all data from the xml node
		/// </summary>
		/// <param name="elementDesc">element description</param>
		/// <param name="xmlNode">xml node</param>
		private void GetAllData(ref CCEElementDesc elementDesc, XmlNode xmlNode)
		{
			if( elementDesc != null &&
				xmlNode != null )
			{
				XmlAttribute xmlAttr = null;

				// bool.Parse accepts only "true" or "false" in any case; any other value throws
				// out of the whole load.
				if( ( xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_ROOT) ) != null	)
					elementDesc.p_bRoot = bool.Parse(xmlAttr.Value.Trim());

				if( ( xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_EXIST_ONE_CHILD) ) != null	)
					elementDesc.p_bExistOneChild = bool.Parse(xmlAttr.Value.Trim());

				if( ( xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_DB_TABLE) ) != null )
					elementDesc.p_bDbTable = System.Convert.ToBoolean(xmlAttr.Value);

				if( ( xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_DB_PARENT) ) != null )
					elementDesc.p_bDbParent = System.Convert.ToBoolean(xmlAttr.Value);
			}
		}

		/// <summary>
		/// gets all data from the xml node
		/// </summary>
		/// <param name="attrDesc">attribute description</param>
		/// <param name="xmlNode">xml node</param>
		private void GetAllData(ref CCEAttributeDesc attrDesc, XmlNode xmlNode)
		{

			if( attrDesc != null &&
				xmlNode != null )
			{
				// get attribute required
				XmlAttribute xmlAttr;
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_REQUIRED)) != null )
					attrDesc.p_bRequired = System.Convert.ToBoolean(xmlAttr.Value);

				// get attribute PrimaryKey
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_PRIMARYKEY)) != null )
					attrDesc.p_bPrimaryKey = System.Convert.ToBoolean(xmlAttr.Value);

				// get attribute default
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_DEFAULT)) != null )
					attrDesc.p_sDefault = xmlAttr.Value;

				// get attribute save
				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_SAVE)) != null )
					attrDesc.p_bSave = System.Convert.ToBoolean(xmlAttr.Value);

				try
				{
					// test for text attr desc
					CCETextAttributeDesc textAttrDesc = (CCETextAttributeDesc) attrDesc;
					if( textAttrDesc != null )
					{
						// get attribute MaxChar
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MAXCHAR)) != null )
							textAttrDesc.p_nMaxChar = System.Convert.ToInt32(xmlAttr.Value);
					}
				}
				catch(Exception e)
				{
					// attrDesc is not a text attribute description
					CCEGlobLogging.p_logMan.Write(null, e);
				}

				try
				{
					// test for number attr desc
					CCENumberAttributeDesc numberAttrDesc = null;
					// The exact type is compared, so subclasses of the number description do not
					// get the range settings.
					if( attrDesc.GetType() == System.Type.GetType("CE.Element.Attribute.CCENumberAttributeDesc" ) )
						numberAttrDesc = (CCENumberAttributeDesc) attrDesc;
                    
					if( numberAttrDesc != null )
					{

						// get attribute MinInclusive
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MININCLUSIVE)) != null )
							numberAttrDesc.p_dMinInclusive = System.Convert.ToDouble(xmlAttr.Value, CCEGlobFormat.format.p_numberFormatFormal);

						// get attribute MaxInclusive
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MAXINCLUSIVE)) != null )
							numberAttrDesc.p_dMaxInclusive = System.Convert.ToDouble(xmlAttr.Value, CCEGlobFormat.format.p_numberFormatFormal);

						// get attribute MinExclusive
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MINEXCLUSIVE)) != null )
							numberAttrDesc.p_dMinExclusive = System.Convert.ToDouble(xmlAttr.Value, CCEGlobFormat.format.p_numberFormatFormal);

						// get attribute MaxExclusive
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MAXEXCLUSIVE)) != null )
							numberAttrDesc.p_dMaxExclusive = System.Convert.ToDouble(xmlAttr.Value, CCEGlobFormat.format.p_numberFormatFormal);

						// get attribute MaxChar
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_MAXCHAR)) != null )
							numberAttrDesc.p_nMaxChar = System.Convert.ToInt32(xmlAttr.Value);

						// get attribute FractionsDigits
						if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_FRACTIONDIGITS)) != null )
							numberAttrDesc.p_nFractionDigits = System.Convert.ToInt32(xmlAttr.Value);
					}
				}
				catch(Exception e)
				{
					CCEGlobLogging.p_logMan.Write(null, e);
				}
			}
		}

		/// <summary>
		/// creates an attribute desc
		/// </summary>
		/// <param name="xmlNode">xml node</param>
		/// <returns>one CCEAttributeDesc</returns>
		private CCEAttributeDesc CreateAttrDesc(XmlNode xmlNode)
		{
			CCEAttributeDesc attrDesc = null;

			if( xmlNode != null )
			{
				XmlAttribute xmlAttr = null;
				// A missing Type or Unit is passed on as an empty string.
				string sAttrType	= "";
				string sAttrUnit	= "";

				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_TYPE)) != null )
					sAttrType = xmlAttr.Value;

				if( (xmlAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, CCEElementDescXmlList.XMLATTR_UNIT)) != null )
					sAttrUnit = xmlAttr.Value;
		
				attrDesc = CCEAttributeDescFactory.Create(sAttrType, sAttrUnit);
			}
			return attrDesc;
		}
	}
}
