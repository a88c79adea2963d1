/*
 * Finds an attribute of an XML node by name, ignoring case and surrounding spaces.
 */
using System;
using System.Xml;

namespace CE.PriroTec.XMLHelper
{
    /// <summary>
    /// Statische Klasse zur Verwaltung von XMLNodes fuer die CE
    /// </summary>
    public sealed class CCEXmlNodeHelper
    {
        private CCEXmlNodeHelper()
        {
        }

        /// <summary>
        /// XmlNode mit Namen sAttrName retournieren.
        /// </summary>
        /// <param name="xmlNode">Parentnode</param>
        /// <param name="sAttrName">Gewuenschtes XmlAttribute</param>
        /// <returns>XmlAttribute wenn gefunden, sonst null.</returns>
        public static XmlAttribute GetAttributeNode(XmlNode xmlNode, string sAttrName)
        {
            XmlAttribute attrRes = null;
            // XmlNode.Attributes is null for nodes other than elements, and the method then
            // returns null.
            XmlAttributeCollection arrAtt = xmlNode.Attributes;
            if (arrAtt != null)
            {
                bool bDone = false;
                int i = 0;
                // Both names are trimmed and uppercased before comparing, so " id" matches an
                // attribute named "ID".
                sAttrName = sAttrName.Trim();
                sAttrName = sAttrName.ToUpper();
                // bDone ends the loop at the first match; null is returned when no name matches.
                for (i = 0; i < arrAtt.Count && !bDone; i++)
                {
                    string s = arrAtt.Item(i).Name;
                    s = s.Trim();
                    s = s.ToUpper();
                    if (s == sAttrName)
                    {
                        bDone = true;
                        attrRes = (XmlAttribute)arrAtt.Item(i);
                    }
                }
            }
            return attrRes;
        }
    }
}
