/*
 * Builds System.Drawing fonts from a text description or from an existing font; the string parser
 * turns each style token into a FontStyle through GetFontStyleFromString.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CE.PriroTec.FontHelper
{
    public class CFontHelper
    {
        private CFontHelper()
        {
        }
        public static System.Drawing.FontStyle GetFontStyleFromString(string sFontStyle)
        {
            // Matching ignores case and surrounding spaces, so " bold" gives Bold; any
            // unrecognized word gives Regular, and a null argument throws.
            string sInput = sFontStyle.Trim().ToUpper();
            if (sInput == "BOLD")
                return System.Drawing.FontStyle.Bold;
            else if (sInput == "ITALIC")
                return System.Drawing.FontStyle.Italic;
            else if (sInput == "STRIKEOUT")
                return System.Drawing.FontStyle.Strikeout;
            else if (sInput == "UNDERLINE")
                return System.Drawing.FontStyle.Underline;
            else
                return System.Drawing.FontStyle.Regular;
        }
        

        public static System.Drawing.Font CreateFont(string sFont)
        {
            System.Drawing.Font pFont = null;

            string   sName  = null;
            float    fSize  = 0.0f;
            System.Drawing.FontStyle fontStyle = FontStyle.Regular;

            try
            {
                // Expects name;size;style... with any number of styles; "Tahoma;9;Bold;Italic"
                // yields a bold italic 9-point Tahoma, because the styles are OR-ed together.
                string[] saInfo = sFont.Split(';');
                for (int i = 0; i < saInfo.Length; i++)
                {
                    if (i == 0)
                        sName = saInfo[0];
                    else if (i == 1)
                        fSize = System.Convert.ToSingle(saInfo[1]);
                    else
                    {
                        fontStyle |= CFontHelper.GetFontStyleFromString(saInfo[i]);
                    }
                }
                // A missing or non-positive size or an empty name returns null, and so does any
                // exception, such as null input or an unparsable number.
                if (sName.Length > 0 && fSize > 0.0f)
                {
                    pFont = new System.Drawing.Font(sName, fSize, fontStyle);
                }
            }
            catch
            {
            }
            return pFont;
        }


        public static System.Drawing.Font CreateFont(    System.Drawing.Font fontBasic,
                                                    string              sFontNameNew, 
                                                     float              fFontSizeNew, 
                                                     System.Drawing.FontStyle fontStyleNew)
        {
            // An empty new name or a size of zero or less keeps the base font's value, but
            // fontStyleNew always replaces the style instead of being merged with it.
            string sFontName = fontBasic.Name;
            float  fFontSize = fontBasic.Size;
            if (sFontNameNew.Length > 0)
                sFontName = sFontNameNew;
            if (fFontSizeNew > 0)
                fFontSize = fFontSizeNew;

            return new System.Drawing.Font(sFontName, fFontSize, fontStyleNew);
        }
    }
}
