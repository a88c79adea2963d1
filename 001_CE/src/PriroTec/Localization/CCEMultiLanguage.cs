/*
 * Looks up user-facing texts by key and translates German boolean words into English.
 * CCEGlobMultiLanguage gives every caller one shared instance, created on first use. Construction
 * loads the assembly, builds a ResourceManager for the base name and captures the current culture.
 * Text resolves keys against the fixed table in GetStaticText. Keys that start with "^" are looked
 * up, other strings are returned unchanged, and unknown keys come back as themselves without the
 * caret.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace CE.PriroTec.Localization
{
    /// <summary>Support for multi language</summary>
    public class CCEMultiLanguage
    {
        #region members

        private string m_sBaseName;
        private Assembly m_assembly = null;
        private ResourceManager m_resManager = null;
        private CultureInfo m_culture = null;
        #endregion

        #region constructor

        /// <summary>Constructor</summary>
        /// <param name="sBaseName">Basename for resources</param>
        /// <param name="sAssemblyFile">File for resource loading</param>
        public CCEMultiLanguage(string sBaseName, string sAssemblyFile)
        {
            this.m_sBaseName = sBaseName;
            // Assembly.LoadFrom takes a file path, so the resources can come from an assembly
            // other than the running one.
            m_assembly = Assembly.LoadFrom(sAssemblyFile);
            LoadResource();
        }
        /// <summary>Constructor</summary>
        /// <param name="sBaseName">Basename for resources</param>
        /// <param name="assembly">assembly with resources</param>
        public CCEMultiLanguage(string sBaseName, Assembly assembly)
        {
            this.m_sBaseName = sBaseName;
            this.m_assembly = assembly;
            LoadResource();
        }

        #endregion

        /// <summary>
        /// Initialize the globalization of cultures and resources.
        /// </summary>
        private void LoadResource()
        {
            m_resManager = new ResourceManager(m_sBaseName, m_assembly);
            // The culture is read once here; later changes to CurrentCulture do not reach this
            // instance.
            m_culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Statischen Text holen
        /// </summary>
        /// <param name="sName">Name</param>
        /// <returns>Text</returns>
        public string GetStaticText(string sName)
        {
            // Compares the key exactly and case-sensitively, without its caret. A key not listed
            // is returned as passed in, e.g. "ERR_OTHER" gives "ERR_OTHER".
            if (sName == "MOBPOI_NoData")
                return "Kein aktueller POI ausgewählt";
            else if (sName == "ATTR_COUNTRY_0")
                return "";
            else if (sName == "ATTR_COUNTRY_49")
                return "Deutschland";
            else if (sName == "ERR_START_NAVI")
                return "Navigation kann nicht gestartet werden!";
            else if (sName == "APP_AbortNoDatabase")
                return "mobilePOI wird beendet, da die Datenbank nicht geöffnet werden kann.";
            return sName;
        }
        /// <summary>Liefert den Text anhand des Schlüssels</summary>
        /// <param name="sName">Schluessel</param>
        /// <returns>loaded language dependent text</returns>
        public string Text(string sName)
        {
            string s = null;
            try
            {
                // Only a leading caret marks a key: "^ERR_START_NAVI" returns the navigation error
                // text, while "ERR_START_NAVI" is returned unchanged.
                if (sName.StartsWith("^"))
                    s = GetStaticText(sName.Substring(1));
                else
                    s = sName;
            }
            catch (MissingManifestResourceException) { }
            catch (ArgumentNullException) { }
            catch (InvalidOperationException) { }
            // Reached when one of the caught exceptions left s unset. The key is wrapped as "[#" +
            // key + "#]", so a missing text stays visible on screen.
            if (s == null)
            {
                // geht nicht, daher direkt konkatenieren.
                s = "[#";
                s += sName;
                s += "#]";
            }
            return s;
        }

        /// <summary>
        /// Deutschen 'true' oder Ja ins Englische umwandeln
        /// </summary>
        /// <param name="sText">Text</param>
        /// <returns>Umgewandelten Text</returns>
        public string ToEnglish(string sText)
        {
            string sResult = null;
            // Matching is exact and case-sensitive, so callers lowercase first, as ToBoolean does;
            // "Ja" is returned unchanged.
            if (sText == "wahr")
            {
                sResult = "true";
            }
            else if (sText == "ja")
            {
                sResult = "yes";
            }
            else if (sText == "falsch")
            {
                sResult = "false";
            }
            else if (sText == "nein")
            {
                sResult = "no";
            }
            else
            {
                sResult = sText;
            }
            return sResult;
        }
    }

    /// <summary>
    /// Klasse zum globalen Zugriff auf die MultiLanguage Unterstuetzung
    /// </summary>
    public class CCEGlobMultiLanguage
    {
        /// <summary>
        /// Null until the first read of p_ml creates the default instance. Assigning p_ml replaces
        /// it for all later callers.
        /// </summary>
        private static CCEMultiLanguage m_multiLang_G = null;

        /// <summary>
        /// Liefert den sprachabhaengigen Text anhand des Schluessels
        /// </summary>
        public static CCEMultiLanguage p_ml
        {
            get
            {
                if (m_multiLang_G == null)
                    m_multiLang_G = new CCEMultiLanguage("CE.System.SystemLanguage", Assembly.GetExecutingAssembly());
                return m_multiLang_G;
            }
            set { m_multiLang_G = value; }
        }
    }
}
