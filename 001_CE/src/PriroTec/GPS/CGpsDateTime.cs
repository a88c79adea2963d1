/*
 * Turns an NMEA time field of the form hhmmss or hhmmss.sss into a DateTime by pairing it with the
 * current UTC date. The class holds no state, and its only method is the static Parse.
 */
using System;

using CE.PriroTec;
using CE.PriroTec.Logging;

namespace CE.PriroTec.GPS
{
	///<summary>Klasse CGpsDateTime</summary>
	[CE.PriroTec.InfoAttribute.aClass("CGpsDateTime")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CGpsDateTime
    {
        public CGpsDateTime()
        {
        }
        public static DateTime Parse(string sUtcTime)
        {
            DateTime dtTime = DateTime.MinValue;
            int nYear = 0;
            int nMonth = 0;
            int nDay = 0;
            int nHour = 0;
            int nMinute = 0;
            int nSecond = 0;
            int nMillisecond = 0;
            
            try{
                nHour = int.Parse(sUtcTime.Substring(0, 2));
				nMinute = int.Parse(sUtcTime.Substring(2, 2));
				nSecond = int.Parse(sUtcTime.Substring(4, 2));
                if ((sUtcTime.Length > 6) && (sUtcTime[6] == '.')) {
                    // Exactly three digits after the dot are read; "123519.25" makes Substring(7,
                    // 3) throw, so the result stays MinValue.
                    nMillisecond = int.Parse(sUtcTime.Substring(7, 3));
                }
                DateTime dtNow = DateTime.UtcNow;
                nYear = dtNow.Year;
                nMonth = dtNow.Month;
                nDay = dtNow.Day;
                dtTime = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond, nMillisecond);
            }catch(System.Exception e){
                // Any failure, including a null string or a field shorter than six characters, is
                // logged and DateTime.MinValue is returned instead of throwing.
                CCEGlobLogging.p_logMan.Write(null, e);
            }
			return dtTime;
        }

    }
}
