/*
 * Controls an external navigation program through native calls in WMsgCom.dll and through files.
 * The program is started as a process from p_sFilename, and this application then registers with
 * it for messages. Registration is retried for up to a minute, with one relaunch after ten
 * seconds. Address and coordinate lookups are asynchronous on the native side: a request call is
 * followed by polling the matching result call once a second for up to 30 seconds. A destination
 * can also be handed over as a text file before launch, and current GPS data are read from the
 * file named by p_sGpsOutputFilename.
 */
using System;
using System.Runtime.InteropServices;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;
using CE.PriroTec.Process;
using CE.PriroTec.StringHelper;
using CE.PriroTec.Format;
using CE.PriroTec.Country;

namespace CE.PriroTec.Navigation
{
    /// <summary>
    /// Klasse zur Nutzung der Navigation
    /// </summary>
    [aClass("CNckNavigation")]
    [aAuthor("Max Mustermann")]
    public class CNckNavigation : CNavigation
    {
        /// <summary>
        /// Externe Methoden
        /// </summary>
        #region extern
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckNavigateToAddress(string sCountry, string sCity, string sPostalCode, string sStreet, string sHousenumber);
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckNavigateToWgs84(ref float fLongitude, ref float fLatitude);
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckRegisterNavigation();
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckIsRegistered();
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckResetRegistered();
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckQuitNavigation();
        /// <summary>
        /// The two request imports marshal strings as Unicode. The result imports fill byte buffers
        /// supplied by the caller, which are decoded as two-byte characters.
        /// </summary>
        [DllImport("WMsgCom.dll", SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern bool NckAddressToWGS84(string sCountry, string sCity, string sPostalCode, string sStreet, string sHousenumber);
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckResultForAddressToCoord(ref float pfLongitude, ref float pfLatitude);
        [DllImport("WMsgCom.dll", SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern bool NckWGS84ToAddress(ref float fLongitude, ref float fLatitude);
        /// <summary>
        /// Callers allocate each of these buffers with 256 bytes, so each returned field holds at
        /// most 128 characters.
        /// </summary>
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckResultForCoordToAddress(byte[] sCountry, byte[] sCity, byte[] sPostalCode, byte[] sStreet, byte[] sHousenumber);
        [DllImport("WMsgCom.dll", SetLastError = false)]
        private static extern bool NckTestFunction(ref float pfValue, byte[] psText);
        #endregion extern

        /// <summary>
        /// Pfad zur exe Datei
        /// </summary>
        public string p_sFilename
        {
            get { return m_sFilename; }
            set { m_sFilename = value; }
        }

        /// <summary>
        /// Pfad zur Ausgabedatei für aktuelle Gps Daten
        /// </summary>
        public string p_sGpsOutputFilename
        {
            get { return m_sGpsOutputFilename; }
            set { m_sGpsOutputFilename = value; }
        }

        /// <summary>
        /// An empty path makes Run return false without starting anything.
        /// </summary>
        private string m_sFilename = string.Empty;
        private string m_sGpsOutputFilename = string.Empty;


        /// <summary>
        /// Konstruktor
        /// </summary>
        public CNckNavigation()
            : base()
        {
        }

        /// <summary>
        /// Methode zum starten der Navigation
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool Run()
        {
            bool bResult = false;
            // Arguments are always empty, and the return value is whatever
            // CSystemProcess.CreateProcess reports.
            if (p_sFilename.Length > 0)
                bResult = CSystemProcess.CreateProcess(p_sFilename, "");
            return bResult;
        }

        /// <summary>
        /// Methode, um die Navigation zu gewünschten Koordinaten zu starten
        /// </summary>
        /// <param name="coord">Koordinaten</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool NavigateTo(CCoordinate coord)
        {
            bool bResult = false;
            // Clearing the old registration forces a fresh handshake with the program started
            // below. bResult is overwritten at every step, so only the last call decides the
            // return value.
            bResult = NckResetRegistered();
            // The launch result is ignored; RegisterNavigation relaunches once if registration has
            // not succeeded after 10 seconds.
            Run();
            bResult = RegisterNavigation();
            // Checked again rather than trusting RegisterNavigation's result, which is false when
            // registration timed out or the native entry point was missing.
            if (IsRegistered())
            {
                float x = coord.p_fXCoord;
                float y = coord.p_fYCoord;
                // The values are copied into locals because the import takes them by ref; X goes
                // in as longitude and Y as latitude.
                bResult = NckNavigateToWgs84(ref x, ref y);
            }
            return bResult;
        }

        /// <summary>
        /// Methode, um die Navigation zu einer gewünschten Adresse zu starten
        /// </summary>
        /// <param name="address">Adresse</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool NavigateTo(CAddress address)
        {
            bool bResult = false;
            bResult = NckResetRegistered();
            Run();
            bResult = RegisterNavigation();
            if (IsRegistered())
            {
                CCoordinate coordDest = null;
                // AddressToWGS84 calls EnsureNckRegistration again, which returns at once because
                // registration was just confirmed, and then waits up to 30 seconds for the
                // geocode.
                bResult = AddressToWGS84(address, out coordDest);
                if (bResult)
                {
                    float x = coordDest.p_fXCoord;
                    float y = coordDest.p_fYCoord;
                    // Only reached with a coordinate the native side reported; a failed lookup
                    // returns false without navigating.
                    bResult = NckNavigateToWgs84(ref x, ref y);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Methode, um die Navigation zu einer gewünschten Adresse zu starten
        /// </summary>
        /// <param name="address">Adresse</param>
        /// <param name="sDestFilename">Dateiname der Destinationsdatei</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool NavigateTo(CAddress address, string sDestFilename)
        {
            bool bResult = false;
            // No registration happens here. The address file is written first and the program is
            // launched only if that worked, so a failed write returns false and starts nothing.
            if (WriteDestinationFile(address, sDestFilename))
                bResult = Run();
            return bResult;
        }

        /// <summary>
        /// Registriert das eigene Programm für Navigationsmitteilungen
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool RegisterNavigation()
        {
            bool bResult = false;
            try
            {
                bool bContinue = false;
                bool bRun = false;
                // TickCount counts milliseconds, so the thresholds below are 10 s and 60 s.
                int nTickCountStart = System.Environment.TickCount;
                int nTickCountDiff = 0;
                // Each pass requests registration, waits one second and checks. Example with no
                // reply: the check at about 10 s launches the program once. If that launch fails
                // the loop ends at once; otherwise it runs until about 60 s and returns false.
                while (!bContinue && !bResult)
                {
                    // The request's own return value is ignored; only NckIsRegistered decides
                    // success.
                    NckRegisterNavigation();
                    System.Threading.Thread.Sleep(1000);
                    nTickCountDiff = System.Environment.TickCount - nTickCountStart;
                    bResult = NckIsRegistered();
                    // bRun makes the relaunch happen only once; after that, the else branch ends
                    // the loop at the 60-second mark.
                    if (nTickCountDiff >= 10000 && !bRun)
                    {
                        bRun = true;
                        bContinue = !Run();
                    }
                    else if (nTickCountDiff >= 60000)
                        bContinue = true;
                }
            }
            catch (MissingMethodException e1)
            {
                // MissingMethodException, raised when the native entry point cannot be found, is
                // logged and reported as not registered instead of being rethrown.
                CCEGlobLogging.p_logMan.Write(null, e1);
            }
            return bResult;
        }

        /// <summary>
        /// Prüft auf Registrierung
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool IsRegistered()
        {
            bool bResult = false;
            try
            {
                bResult = NckIsRegistered();
            }
            catch (MissingMethodException e1)
            {
                CCEGlobLogging.p_logMan.Write(null, e1);
            }
            return bResult;
        }

        /// <summary>
        /// Registrierung wenn noetig ausfuehren.
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool EnsureNckRegistration()
        {
            bool bResult = false;
            // Skips the registration loop, which can take up to 60 seconds, when the application
            // is already registered.
            if (IsRegistered())
                bResult = true;
            else
                bResult = RegisterNavigation();
            return bResult;
        }

        /// <summary>
        /// Schliesst die Navigationesoftware
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool QuitNavigation()
        {
            bool bResult = false;
            try
            {
                // Asks the native side to close the program. Also returns false when the entry
                // point cannot be found.
                bResult = NckQuitNavigation();
            }
            catch (MissingMethodException e1)
            {
                CCEGlobLogging.p_logMan.Write(null, e1);
            }
            return bResult;
        }

        /// <summary>
        /// Schreibt eine Zieladresse für die Navigation in eine Datei
        /// </summary>
        /// <param name="address">Zieladresse</param>
        /// <param name="sDestFilename">Dateiname der Destinationsdatei</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool WriteDestinationFile(CAddress address, string sDestFilename)
        {
            bool bResult = false;
            try
            {
                // Overwrites any existing file, since append is false, and writes Windows-1252
                // text, so characters outside that code page are replaced.
                using (System.IO.StreamWriter wr = new System.IO.StreamWriter(sDestFilename, false, System.Text.Encoding.GetEncoding(1252)))
                {
                    // The file is an INI-style section. Fields are written only when non-empty,
                    // and the country is never written. Example: city "Berlin" with an empty
                    // postal code gives "[Destination_Address]" and "City=Berlin", followed by
                    // Street and Hno lines if those are set.
                    wr.WriteLine("[Destination_Address]");
                    if (address.p_sCity.Length > 0)
                        wr.WriteLine("City={0}", address.p_sCity);
                    if (address.p_sPostalCode.Length > 0)
                        wr.WriteLine("ZipCode={0}", address.p_sPostalCode);
                    if (address.p_sStreet.Length > 0)
                        wr.WriteLine("Street={0}", address.p_sStreet);
                    if (address.p_sHousenumber.Length > 0)
                        wr.WriteLine("Hno={0}", address.p_sHousenumber);
                    // Set inside the using block. Any exception, including one from a null address
                    // field, skips it, and the method returns false.
                    bResult = true;
                }
            }
            catch (System.Exception )
            {
            }
            return bResult;
        }

        /// <summary>
        /// Koordinaten abfragen
        /// </summary>
        /// <param name="address">Adresse</param>
        /// <param name="coord">out, Koordinaten</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool AddressToWGS84(CAddress address, out CCoordinate coord)
        {
            bool bResult = false;
            // NaN marks "no coordinate". coord is always assigned and holds NaN values when
            // registration fails or the request is refused.
            float x = float.NaN, y = float.NaN;
            if (EnsureNckRegistration())
            {
                // The country is sent as the three-letter code from ConvertCountry, which is empty
                // for anything but GER. This call only starts the lookup.
                bResult = NckAddressToWGS84(ConvertCountry(address.p_nCountry), address.p_sCity, address.p_sPostalCode, address.p_sStreet, address.p_sHousenumber);
                if (bResult)
                {
                    bool bDone = false;
                    // The deadline is 30 seconds ahead; the loop polls once a second until the
                    // result call returns true or the deadline passes.
                    int nTickCountMax = System.Environment.TickCount + 30000;
                    while (!bDone)
                    {
                        System.Threading.Thread.Sleep(1000);
                        bDone = NckResultForAddressToCoord(ref x, ref y);
                        // The deadline is checked after the poll, so a result that arrives on the
                        // pass crossing the deadline is still reported as a failure.
                        if (nTickCountMax < System.Environment.TickCount)
                        {
                            bDone = true;
                            bResult = false;
                        }
                    }
                }
            }
            coord = new CCoordinate(x, y);
            return bResult;
        }

        /// <summary>
        /// Adresse nach Koordinaten abfragen
        /// </summary>
        /// <param name="coord">Koordinaten</param>
        /// <param name="address">Adresse</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool WGS84ToAddress(CCoordinate coord, out CAddress address)
        {
            bool bResult = false;
            // Buffers for the native side to fill with two-byte characters; 256 bytes allow 128
            // characters per field.
            byte[] arrCountry = new byte[256];
            byte[] arrCity = new byte[256];
            byte[] arrPostalCode = new byte[256];
            byte[] arrStreet = new byte[256];
            byte[] arrHousenumber = new byte[256];
            if (EnsureNckRegistration())
            {
                float x = coord.p_fXCoord;
                float y = coord.p_fYCoord;
                bResult = NckWGS84ToAddress(ref x, ref y);
                if (bResult)
                {
                    bool bDone = false;
                    int nTickCountMax = System.Environment.TickCount + 30000;
                    while (!bDone)
                    {
                        System.Threading.Thread.Sleep(1000);
                        bDone = NckResultForCoordToAddress(arrCountry, arrCity, arrPostalCode, arrStreet, arrHousenumber);
                        if (nTickCountMax < System.Environment.TickCount)
                        {
                            bDone = true;
                            bResult = false;
                        }
                    }
                }
            }
            // address is always a new object, but its fields are filled only on success, so on
            // failure callers get an empty CAddress.
            address = new CAddress();
            if (bResult)
            {
                // The country comes back as text and is mapped to the enum: "DEU" to GER, anything
                // else to Unknown.
                address.p_nCountry = ConvertCountry(CCEStringHelper.WideCharToString(arrCountry));
                address.p_sCity = CCEStringHelper.WideCharToString(arrCity);
                address.p_sPostalCode = CCEStringHelper.WideCharToString(arrPostalCode);
                address.p_sStreet = CCEStringHelper.WideCharToString(arrStreet);
                address.p_sHousenumber = CCEStringHelper.WideCharToString(arrHousenumber);
            }
            return bResult;
        }

        /// <summary>
        /// Aktuelle Gps Koordinaten aus Datei lesen
        /// </summary>
        /// <param name="coord">out, Koordinaten</param>
        public void GetCurrentGps(out CCoordinate coord)
        {
            // On any failure the coordinate stays as created or partly filled. If the Y line fails
            // after X was parsed, X keeps its value.
            coord = new CCoordinate();
            try
            {
                string sLinePositionX;
                string sLinePositionY;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(p_sGpsOutputFilename, System.Text.Encoding.GetEncoding(1252)))
                {
                    // The file layout is fixed: an unused time line, then an "X=" line and a "Y="
                    // line.
                    string sLineTime = sr.ReadLine();
                    sLinePositionX = sr.ReadLine();
                    sLinePositionY = sr.ReadLine();
                    string[] arrX = sLinePositionX.Split('=');
                    // Takes the text after the first '=' and accepts a decimal comma. For example,
                    // "X=8,25" becomes "8.25" and parses to 8.25 with the UI format's "."
                    // separator.
                    coord.p_fXCoord = Convert.ToSingle(arrX[1].Replace(',', '.'), CCEGlobFormat.format.p_numberFormatUI);
                    string[] arrY = sLinePositionY.Split('=');
                    coord.p_fYCoord = Convert.ToSingle(arrY[1].Replace(',', '.'), CCEGlobFormat.format.p_numberFormatUI);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Umwandlung des ECountryCode Enums in einen String
        /// </summary>
        /// <param name="nCountry">Wert des Enums</param>
        /// <returns>String, der den Laender Code enthaelt</returns>
        private string ConvertCountry(int nCountry)
        {
            // Only GER maps to a code; every other value, Unknown included, gives an empty string.
            switch (nCountry)
            {
                // Deutschland
                case (int)ECountryCode.GER:
                    return "DEU";
            }
            return "";
        }

        /// <summary>
        /// Umwandlung eines CountryString in den ECountryCode Enum
        /// </summary>
        /// <param name="sCountry">Laender Code als String</param>
        /// <returns>Nummer von ECountryCode</returns>
        private int ConvertCountry(string sCountry)
        {
            // Case and surrounding spaces are ignored, so " deu" also maps to GER.
            string sc = sCountry.ToUpper().Trim();
            if (sc == "DEU")
                return (int)ECountryCode.GER;
            else
                return (int)ECountryCode.Unknown;
        }

        /// <summary>
        /// Testen ob eine Funktion der Navigationsschnittstelle zur Verfügung steht.
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool TestFunction(ref float fValue, ref string sText)
        {
            // A 256-byte buffer holds a reply of up to 128 two-byte characters. fValue is passed
            // by ref, so the native side can change it.
            byte[] arrText = new byte[256];
            bool bres = NckTestFunction(ref fValue, arrText);
            sText = CCEStringHelper.WideCharToString(arrText);
            return bres;
        }
    }
}
