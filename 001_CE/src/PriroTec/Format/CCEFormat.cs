/*
 * Supplies the number formats used to parse and print decimal values, with "." as the decimal
 * separator and no currency group separator, whatever the device culture. CCEGlobFormat holds one
 * shared instance, created before that class is first used.
 */
using System.Globalization;

namespace CE.PriroTec.Format
{
    /// <summary>
    /// Klasse zur Formatinitialisierung
    /// </summary>
    public class CCEFormat
    {
        /// <summary>
        /// The constructor fills both fields and the setters can replace them; the two formats
        /// start with identical settings.
        /// </summary>
        private NumberFormatInfo m_numberFormatUI = null;
        private NumberFormatInfo m_numberFormatFormal = null;

        /// <summary>
        /// Konstruktor der Klasse CCEFormat
        /// </summary>
        public CCEFormat()
        {
            // Each initializer builds its own NumberFormatInfo, so changing one format never
            // affects the other.
            InitializeNumberFormatUI();
            InitializeNumberFormatFormal();
        }

        /// <summary>
        /// BezugsNumberFormatinfo
        /// </summary>
        public NumberFormatInfo p_numberFormatUI
        {
            get { return m_numberFormatUI; }
            set { m_numberFormatUI = value; }
        }

        private void InitializeNumberFormatUI()
        {
            m_numberFormatUI = new NumberFormatInfo();
            if (m_numberFormatUI != null)
            {
                // With this separator "8.5" parses as 8.5 in any device language. Callers that
                // accept commas, such as GetCurrentGps, swap ',' for '.' first.
                m_numberFormatUI.NumberDecimalSeparator = ".";
                m_numberFormatUI.CurrencyGroupSeparator = "";
            }
        }

        /// <summary>
        /// BezugsNumberFormatinfo
        /// </summary>
        public NumberFormatInfo p_numberFormatFormal
        {
            get { return m_numberFormatFormal; }
            set { m_numberFormatFormal = value; }
        }

        private void InitializeNumberFormatFormal()
        {
            m_numberFormatFormal = new NumberFormatInfo();
            if (m_numberFormatFormal != null)
            {
                m_numberFormatFormal.NumberDecimalSeparator = ".";
                m_numberFormatFormal.CurrencyGroupSeparator = "";
            }
        }
    }

    /// <summary>
    /// Klasse zum globalen zugriff auf die Formatinformationen
    /// </summary>
    public class CCEGlobFormat
    {
        /// <summary>
        /// This is a public static field, so any code can replace the shared instance and change
        /// formatting for every later caller.
        /// </summary>
        public static CCEFormat format = new CCEFormat();
    }
}
