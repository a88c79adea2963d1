/*
 * Reads an XML file into a document, walks it depth-first and turns every CATEGORY element into a
 * basic element whose attributes come from that element's descendants, storing each finished
 * category through CPMDatabase.InsertCategory. Import loads the file, clears the pending category
 * and starts the walk. LoadNodes passes an EExchangeTag down the recursion to tell a category's
 * start from its data, and InsertToDatabase writes the pending category held in m_elemCategory. A
 * category is stored when the next CATEGORY element begins, and the last one is stored by Import
 * after the walk ends.
 */
using System;
using System.IO;
using System.Xml;
using CE.Element.BasicElement;
using CE.PriroTec.Logging;

namespace POIManager
{
    [CE.PriroTec.InfoAttribute.aClass("CPMXmlCategoryImport")]
    [CE.PriroTec.InfoAttribute.aAuthor("Max Mustermann")]
    public class CPMXmlCategoryImport
    {
        #region Member Variables

        /// <summary>
        /// Holds the parsed file only while Import runs; it is set back to null once the walk is
        /// done.
        /// </summary>
        private XmlDocument m_doc = null;
        /// <summary>
        /// The category currently being filled; it stays pending until InsertToDatabase writes it.
        /// </summary>
        CCEBasicElement m_elemCategory = null;
        CCEElementDescManager m_elemDescManager = null;
        CPMDatabase m_pmDatabase = null;

        #endregion

        #region XML Exchange Tags

        private const string XMLTAG_CATEGORY = "CATEGORY";

        /// <summary>
        /// Role of a node, handed from parent to child in LoadNodes: NONE outside any category,
        /// CATEGORY for the category element itself, CATEGORY_DATA for everything below it.
        /// </summary>
        private enum EExchangeTag
        {
            DTG_NONE = 0,
            DTG_CATEGORY = 1,
            DTG_CATEGORY_DATA = 2
        }

        #endregion

        #region Ctor

        public CPMXmlCategoryImport(CCEElementDescManager elemDescManager, CPMDatabase pmDatabase)
        {
            m_elemDescManager = elemDescManager;
            m_pmDatabase = pmDatabase;
        }

        #endregion

        #region Import

        public bool Import(string sXmlFilename)
        {
            bool bReturn = false;
            XmlTextReader reader = null;

            try
            {
                m_doc = new XmlDocument();
                reader = new XmlTextReader(sXmlFilename);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                reader.XmlResolver = null;
                // Whitespace-only text is dropped, so indentation never reaches LoadNodes as extra
                // child nodes that would be written as attributes.
                reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
                reader.Read();
                m_doc.Load(reader);
            }
            catch (XmlException ex)
            {
                CCEGlobLogging.p_logMan.Write(this, ex);
            }
            catch (IOException ex)
            {
                CCEGlobLogging.p_logMan.Write(this, ex);
            }
            catch (Exception ex)
            {
                CCEGlobLogging.p_logMan.Write(this, ex);
            }
            finally
            {
                try
                {
                    reader.Close();
                }
                catch (Exception ex)
                {
                    CCEGlobLogging.p_logMan.Write(this, ex);
                }
            }

            // Clears the category left over from an earlier Import; otherwise the first CATEGORY
            // of this file would insert that element a second time.
            m_elemCategory = null;

            // If loading failed, DocumentElement is null and LoadNodes does nothing.
            LoadNodes(m_doc.DocumentElement, EExchangeTag.DTG_NONE);
            // Stores the last category, since no following CATEGORY element flushes it.
            InsertToDatabase();

            m_doc = null;
            return bReturn;
        }

        private void LoadNodes(XmlNode xmlNode, EExchangeTag excPrevTag)
        {
            if (xmlNode != null)
            {
                EExchangeTag excTag = EExchangeTag.DTG_NONE;
                string sName = xmlNode.Name.ToUpper();

                //Tag-ID?
                if (sName.Equals(CPMXmlCategoryImport.XMLTAG_CATEGORY) == true) excTag = EExchangeTag.DTG_CATEGORY;
                else
                {
                    // Example: in <CATEGORIES><CATEGORY><NAME>Food</NAME></CATEGORY></CATEGORIES>,
                    // CATEGORIES stays DTG_NONE, CATEGORY starts a category, NAME becomes
                    // DTG_CATEGORY_DATA, and nodes below NAME keep DTG_CATEGORY_DATA from their
                    // parent.
                    switch (excPrevTag)
                    {
                        case EExchangeTag.DTG_CATEGORY: excTag = EExchangeTag.DTG_CATEGORY_DATA; break;
                        default: excTag = excPrevTag; break;
                    }
                }

                switch (excTag)
                {
                    case EExchangeTag.DTG_CATEGORY:
                        {
                            // Flushes the previous category before m_elemCategory is replaced by a
                            // new element.
                            InsertToDatabase();
                            m_elemDescManager.CreateBasicElement(CPMXmlCategoryImport.XMLTAG_CATEGORY, out m_elemCategory);
                            break;
                        }
                    case EExchangeTag.DTG_CATEGORY_DATA:
                        {
                            // The attribute name is the upper-cased node name and the value is the
                            // node's inner XML, so <Name>Food</Name> sets NAME to Food.
                            m_elemCategory.SetAttribute(sName, xmlNode.InnerXml);
                            break;
                        }
                }

                if (xmlNode.HasChildNodes == true)
                {
                    for (int i = 0; i < xmlNode.ChildNodes.Count; i++) LoadNodes(xmlNode.ChildNodes[i], excTag);
                }
            }
        }

        private void InsertToDatabase()
        {
            if (m_elemCategory != null) m_pmDatabase.InsertCategory(m_elemCategory);
        }

        #endregion
    }
}
