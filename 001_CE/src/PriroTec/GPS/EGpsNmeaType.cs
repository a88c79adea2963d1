namespace CE.PriroTec.GPS
{
    public enum EGpsNmeaType
    {
        /// <summary>
        /// GNT_NONE marks no sentence type; the others name NMEA sentences.
        /// </summary>
        GNT_NONE = 0,
        GNT_GGA = 1,
        GNT_GLL = 2,
        GNT_GSA = 3,
        GNT_GSV = 4,
        GNT_RMC = 5,
        GNT_VTG = 6
    }
}
