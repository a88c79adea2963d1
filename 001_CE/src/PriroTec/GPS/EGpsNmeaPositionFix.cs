namespace CE.PriroTec.GPS
{
    public enum EGpsNmeaPositionFix
    {
        /// <summary>
        /// Values follow the fix quality digit of an NMEA GGA sentence.
        /// </summary>
        GNPF_Invalid    = 0,
        GNPF_ValidSPS   = 1,
        GNPF_ValidDGPS  = 2,
        GNPF_ValidPPS   = 3
    }
}
