/*
 * Wraps a country code and turns it into display text by building a "^ATTR_COUNTRY_<number>" key
 * and looking it up in the global language table.
 */
using CE.PriroTec.Localization;

namespace CE.PriroTec.Country
{
    /// <summary>
    /// Laenderklasse
    /// </summary>
    public class CCountry
    {
        /// <summary>Landescode</summary>
        public ECountryCode p_code
        {
            get { return m_code; }
            set { m_code = value; }
        }
        /// <summary>
        /// An instance made without arguments holds ECountryCode.Unknown until p_code is set.
        /// </summary>
        private ECountryCode m_code = ECountryCode.Unknown;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CCountry()
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="code">Laender Code</param>
        public CCountry(ECountryCode code)
        {
            this.m_code = code;
        }

        /// <summary>
        /// Textrepraesentation der Laenderklasse
        /// </summary>
        /// <returns>Land als Text</returns>
        public override string ToString()
        {
            // The key uses the enum's numeric value. A code whose value is 49 yields
            // "Deutschland", 0 yields an empty string, and any other value yields the key without
            // its caret, such as "ATTR_COUNTRY_7".
            return CCEGlobMultiLanguage.p_ml.Text(string.Format("^ATTR_COUNTRY_{0}", (int)m_code));
        }
    }
}
