/*
 * Turns user text into a bool and accepts English and German yes/no words, translating the German
 * ones through the global language object first.
 */
using System;
using CE.PriroTec.Localization;

namespace CE.PriroTec.ConvertHelper
{
    public class CConvertHelper
    {
        private CConvertHelper()
        {
        }

        public static bool ToBoolean(string s)
        {
            bool bResult = false;
            // The input is trimmed and lowercased before translation. " Ja " becomes "ja", then
            // "yes", and gives true; "falsch" becomes "false" and goes to Convert.ToBoolean, which
            // throws FormatException for any word it does not know.
            string sLower = CCEGlobMultiLanguage.p_ml.ToEnglish(s.Trim().ToLower());
            if (sLower == "true")
                bResult = true;
            else if (sLower == "yes")
                bResult = true;
            else if (sLower == "no")
                bResult = false;
            else
                bResult = Convert.ToBoolean(sLower);
            return bResult;
        }
    }
}
