/*
 * Small string helpers for native interop and lists. Fill pads a string with a repeated character,
 * and WideCharToString decodes zero-terminated two-byte character buffers filled by native calls.
 * CCEStringList is a list built on CCEArrayList whose accessors return strings.
 */
using System;
using System.Text;
using CE.PriroTec.List;

namespace CE.PriroTec.StringHelper
{
    /// <summary>
    /// Statische Klasse zum Umgang mit Strings in CE
    /// </summary>
    public sealed class CCEStringHelper
    {
        private CCEStringHelper()
        {
        }


        /// <summary>
        /// Aufuellen eines Strings auf sLenght mit cValue
        /// </summary>
        /// <param name="s">String, der zu fuellen ist</param>
        /// <param name="c">char, mit welchem aufgefuellt werden soll</param>
        /// <param name="nCount">aufzufuellende Zeichen</param>
        public static void Fill(out string s, char c, int nCount)
        {
            // Builds the string by repeated concatenation. An nCount of 0 or less yields an empty
            // string, and ('-', 3) gives "---".
            s = "";
            for (int i = 0; i < nCount; i++)
                s += c;
        }

        /// <summary>
        /// Umwandeln eines WindeChars[] in einen String
        /// </summary>
        /// <param name="arrWideChar">WindeChar[]-Array</param>
        /// <returns>String, welche den Inhalt von arrWideChar enthaelt</returns>
        public static string WideCharToString(byte[] arrWideChar)
        {
            StringBuilder str = new StringBuilder();
            // Each character is two bytes, low byte first; a zero character ends the string.
            for (int i = 0; i + 1 < arrWideChar.Length && (arrWideChar[i] | arrWideChar[i + 1]) > 0; i += 2)
            {
                // Shift binds tighter than '|', so the second byte becomes the high byte: bytes
                // 0x41, 0x00 give (char)0x0041, "A". An odd trailing byte is never read, and a
                // buffer without a zero character is decoded to its end.
                str.Append((char)(arrWideChar[i] | arrWideChar[i + 1] << 8));
            }
            return str.ToString();
        }
    }

    /// <summary>
    /// Liste zur Verwaltung von Strings
    /// </summary>
    public class CCEStringList : CCEArrayList
    {   /// <summary>
        /// Konstruktor
        /// </summary>
        public CCEStringList()
            : base("System.String")
        {
        }

        /// <summary>
        /// Liefert das erste Objekt aus der Liste
        /// </summary>
        /// <param name="attr">Das erste Objekt aus der Liste</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool GetFirst(out string attr)
        {
            object o = null;
            // Position handling is left to the base class. The object is cast to string, so a
            // non-string entry throws InvalidCastException and a null entry gives null.
            bool bResult = base.GetFirst(out o);
            attr = (string)o;
            return bResult;
        }

        /// <summary>
        /// Liefert das nächste Objekt anhand der gültigen Position
        /// </summary>
        /// <param name="attr">Das nächste Objekt aus der Liste</param>
        /// <returns>true wenn erfolgreich</returns>
        public bool GetNext(out string attr)
        {
            object o = null;
            bool bResult = base.GetNext(out o);
            attr = (string)o;
            return bResult;
        }
    }
}
