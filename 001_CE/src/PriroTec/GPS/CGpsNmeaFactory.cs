/*
 * Turns raw NMEA text into typed sentence objects. AnalyzeType finds the first "$GP" sentence,
 * splits it into fields and classifies its id; CreateGpsNmea builds a GGA or VTG object from that
 * and loads the fields, returning null for any other id or when no sentence is found. Because
 * sNmeaLine is passed by ref and cut to the next "$GP", a caller can call repeatedly on one
 * buffer.
 */
using System;

namespace CE.PriroTec.GPS
{
    public class CGpsNmeaFactory
    {
        public static CGpsNmeaBase CreateGpsNmea(ref string sNmeaLine)
        {
            CGpsNmeaBase nmeaBase = null;
            string[] arrNmeaField = null;
            switch(AnalyzeType(ref sNmeaLine,ref arrNmeaField)){
                case EGpsNmeaType.GNT_GGA:
                    nmeaBase = new CGpsNmeaGGA();
                    break;
                case EGpsNmeaType.GNT_VTG:
                    nmeaBase = new CGpsNmeaVTG();
                    break;
                }
            // An exception thrown inside Load passes straight to the caller.
            if (nmeaBase != null)
                nmeaBase.Load(arrNmeaField);
            return nmeaBase;
        }
        private static EGpsNmeaType AnalyzeType(ref string sNmeaLine ,ref string[] arrNmeaField)
        {
            EGpsNmeaType type = EGpsNmeaType.GNT_NONE;

            sNmeaLine.TrimStart();
            int nStart = sNmeaLine.IndexOf("$GP", 0);
            // With no "$GP" in the text the line is left unchanged and the field array stays null.
            if (nStart >= 0){
                sNmeaLine = sNmeaLine.Substring(nStart);
                // Splitting on CR and LF as well leaves empty trailing fields: "...,K*48\r\n"
                // yields "K*48", "", "".
                arrNmeaField = sNmeaLine.Split(',', '\r', '\n');
                if (arrNmeaField[0].Equals("$GPGGA"))
                    type = EGpsNmeaType.GNT_GGA;
                else if (arrNmeaField[0].Equals("$GPGLL"))
                    type = EGpsNmeaType.GNT_GLL;
                else if (arrNmeaField[0].Equals("$GPGSA"))
                    type = EGpsNmeaType.GNT_GSA;
                else if (arrNmeaField[0].Equals("$GPGSV"))
                    type = EGpsNmeaType.GNT_GSV;
                else if (arrNmeaField[0].Equals("$GPRMC"))
                    type = EGpsNmeaType.GNT_RMC;
                else if (arrNmeaField[0].Equals("$GPVTG"))
                    type = EGpsNmeaType.GNT_VTG;
                nStart = sNmeaLine.IndexOf("$GP", 1);//next index
                // Searching from index 1 skips the sentence just parsed, so
                // "$GPGGA,..\r\n$GPVTG,.." leaves "$GPVTG,.." after the first call; with no
                // further sentence the buffer becomes empty.
                if (nStart > 1)
                    sNmeaLine = sNmeaLine.Substring(nStart);
                else
                    sNmeaLine = "";
            }
            return type;
        }

    }
}
