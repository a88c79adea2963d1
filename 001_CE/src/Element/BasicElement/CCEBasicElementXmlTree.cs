/*
 * Saves an element tree to an XML file and loads it back. Save writes each element as an XML
 * element named after it and marked with a ClassName attribute, and each of its attributes as a
 * child element holding the attribute's ToFormal text. Load parses the file, then LoadNodes turns
 * marked nodes into elements through p_elemDescManager and unmarked nodes into attribute values.
 * ExistOneChild then adds the child elements that the descriptions require. m_doc is scratch state
 * shared by these methods during one Save or Load.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Data;
using CE.Element.Attribute;
using CE.PriroTec;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.StringHelper;
using CE.PriroTec.XMLHelper;
using CE.PriroTec.Logging;


namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElementXmlTree.
	/// </summary>
	[aClass("CCEBasicElementXmlTree")]
	[aAuthor("Jan Sample")]
	public class CCEBasicElementXmlTree:CCEBasicElementTree
	{
		/// <summary>
		/// Marker attribute that tells Load an XML node stands for an element rather than an
		/// attribute.
		/// </summary>
		private const string						XMLATTR_CLASSNAME = "ClassName";

		private XmlDocument							m_doc = null;

		public CCEBasicElementXmlTree():base()
		{
		}

		public bool Save(string sXmlFilename)
		{
			bool										bOk = false;
			XmlTextWriter								xmltw = null;

			try
			{
				m_doc = new XmlDocument();
				XmlElement								elem;
				XmlAttribute							attrClassName;

				// With no root, the empty document is still handed to the writer below.
				if (p_rootElement == null)
				{
				}
				else
				{
					elem = m_doc.CreateElement(p_rootElement.p_sName);
					attrClassName = m_doc.CreateAttribute(XMLATTR_CLASSNAME);
					attrClassName.Value = p_rootElement.p_sName;
					elem.SetAttributeNode(attrClassName);
					m_doc.AppendChild(elem);	
					// The root's XML element is made here, so SaveNodes reuses it instead of
					// nesting a second one.
					SaveNodes(m_doc.DocumentElement, p_rootElement);
				}

				xmltw = new XmlTextWriter(sXmlFilename, null);
				
				xmltw.Formatting = Formatting.Indented;
				m_doc.Save(xmltw);
				xmltw.Close();
				m_doc = null;

				bOk = true;
			}
			catch (ArgumentException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (UnauthorizedAccessException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (DirectoryNotFoundException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (IOException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (System.Security.SecurityException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (InvalidOperationException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch (Exception e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			finally
			{
				// Also closes the file when Save threw, and removes what a failed save left.
				if (xmltw != null)
				{
					xmltw.Close();
					if (!bOk)
						File.Delete(sXmlFilename);
				}
			}

			return bOk;
		}

		private void SaveNodes(XmlElement parentXmlElement, CCEBasicElement parentElement)
		{
			if (parentElement != null)
			{
				XmlElement						elem = null;
				XmlAttribute                    attrClassName;

				// Every element except the root gets its own XML element under its parent; for
				// example, a child Wheel of root Car becomes <Wheel ClassName="Wheel"> inside <Car
				// ClassName="Car">.
				if (parentElement != p_rootElement)
				{
					elem = m_doc.CreateElement(parentElement.p_sName);
					attrClassName = m_doc.CreateAttribute(XMLATTR_CLASSNAME);
					attrClassName.Value = parentElement.p_sName;
					elem.SetAttributeNode(attrClassName);
					parentXmlElement.AppendChild(elem);
				}
				else
					elem = parentXmlElement;

				CCEAttribute				attr = null;
				XmlElement					attrElem;

				// Attributes are written as plain child elements ahead of the child elements,
				// which is why Load needs the ClassName marker to tell the two apart.
				parentElement.p_attrList.GetFirst(out attr);
				while (attr != null)
				{
					if (attr != null)
					{
						attrElem = m_doc.CreateElement(attr.p_sName);

						attrElem.InnerText = attr.ToFormal();
						elem.AppendChild(attrElem);
					}
					parentElement.p_attrList.GetNext(out attr);
				}

				CCEBasicElement 	childElem = null;
				parentElement.p_childElementList.GetFirst(out childElem);
				while (childElem != null)
				{
					SaveNodes(elem, childElem);
					parentElement.p_childElementList.GetNext(out childElem);
				}
			}
		}
		
		/// <summary>
		/// Parse errors are logged and give false, and the tree then keeps its root.
		/// </summary>
		public bool Load(string sXmlFilename)
		{
			bool			bOk = false;
			XmlTextReader	textReader = null;
			try
			{
				m_doc = new XmlDocument();
				textReader = new XmlTextReader(sXmlFilename);
				// A null resolver stops the reader from fetching external resources, such as DTDs,
				// that the file names.
				textReader.XmlResolver = null;
				textReader.WhitespaceHandling = WhitespaceHandling.None;

				textReader.Read();
				m_doc.Load(textReader);
				bOk = true;
			}
			catch(XmlException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch(IOException e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			catch(Exception e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
			finally
			{
				try
				{
					textReader.Close();
				}
				catch(Exception e)
				{	
					CCEGlobLogging.p_logMan.Write(this, e);
				}
			}

			if (bOk)
			{
				CCEBasicElement			rootElement = null;
				// The root starts as null so that the document element, if it carries a ClassName,
				// becomes the root through the ref parameter. If it has no ClassName, or no
				// element can be created for it, the root stays null and p_rootElement is set to
				// null below.
				LoadNodes(m_doc.DocumentElement, ref rootElement);

				// This also covers a root that has no child nodes in the file, which LoadNodes
				// does not pass to ExistOneChild.
				ExistOneChild(ref rootElement);

				p_rootElement = rootElement;
			}

			m_doc = null;

			return bOk;
		}

		/// <summary>
		/// Nodes with a ClassName become elements, added as the root when basicElement is null and
		/// otherwise as a child. Other nodes are set as attributes on basicElement from their
		/// text.
		/// </summary>
		private void LoadNodes(XmlNode xmlNode, ref CCEBasicElement basicElement)
		{
			if (xmlNode != null)
			{
				// The element this node's children attach to: the new element for a ClassName
				// node, otherwise null.
				CCEBasicElement			curBasicElem = null;
				XmlAttribute			classNameAttr = CCEXmlNodeHelper.GetAttributeNode(xmlNode, XMLATTR_CLASSNAME);

				if (classNameAttr != null)
				{
					// have to create elem
					if (p_elemDescManager != null)
						p_elemDescManager.CreateBasicElement(classNameAttr.Value, out curBasicElem);
					if (curBasicElem != null)
					{
						if (basicElement == null)
							basicElement = curBasicElem;
						else
							basicElement.AddChildElement(curBasicElem);
					}
				}
				else if (basicElement != null)
				{
					// attribute
					basicElement.SetAttribute(xmlNode.Name, xmlNode.InnerText);
				}

				// Children are loaded before ExistOneChild runs, so only children absent from the
				// file are created.
				if (xmlNode.HasChildNodes)
				{
					for (int i=0; i<xmlNode.ChildNodes.Count; i++)
					{
						// Passing curBasicElem by ref lets a child fill it when this node made no
						// element.
						LoadNodes(xmlNode.ChildNodes[i], ref curBasicElem);
					}
					ExistOneChild(ref curBasicElem);
				}
			}
		}

		/// <summary>
		/// For a description with p_bExistOneChild set, ensures the element has a child of each
		/// name in p_elemChildNameList and creates missing ones through p_elemDescManager. For
		/// example, if Car's description lists Engine and Wheel and the file held only a Wheel, one
		/// new Engine is added and the Wheel is left alone. Any exception is logged, not thrown.
		/// </summary>
		private void ExistOneChild(ref CCEBasicElement basicElement)
		{
			try
			{
				if (basicElement.p_elemDesc.p_bExistOneChild)
				{
					CCEBasicElement		existChild = null;
					System.Collections.ICollection		keys = basicElement.p_elemDesc.p_elemChildNameList.Keys;
					Array										arrChildNames = new object[keys.Count];
					keys.CopyTo(arrChildNames, 0);
					for (int i=0; i<arrChildNames.Length; i++)
					{
						object					childName = arrChildNames.GetValue(i);
						// A child counts as present when the name-filtered GetFirst returns one of
						// that name.
						basicElement.p_childElementList.GetFirst(out existChild, childName.ToString());
						if (existChild == null)
						{
							p_elemDescManager.CreateBasicElement(childName.ToString(), out existChild);
							if (existChild != null)
								basicElement.AddChildElement(existChild);
						}
					}
				}
			}
			catch (Exception e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}
	}

}
