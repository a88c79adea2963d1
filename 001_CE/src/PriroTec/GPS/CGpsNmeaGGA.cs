using System;

using CE.PriroTec;
using CE.PriroTec.Format;
using CE.PriroTec.Mathematics;

namespace CE.PriroTec.GPS
{
	///<summary>Klasse CGpsNmeaGGA</summary>
	[CE.PriroTec.InfoAttribute.aClass("CGpsNmeaGGA")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CGpsNmeaGGA : CGpsNmeaBase
    {
        #region Constructors
        public CGpsNmeaGGA() : base(EGpsNmeaType.GNT_GGA)
        {
        }
        #endregion Constructors

        #region Public Auxiliary Functions
        public override string GetSentenceId()
        {
            return "$GPGGA";
        }
        /// <summary>
        /// Fields are picked by position. For example,
        /// "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M" gives 8 satellites, HDOP 0.9 and
        /// altitude 545.4. Fields after 9 are ignored, and the result is always true.
        /// </summary>
        public override bool Load(string[] arrNmeaField)
        {
            int i=0;
            foreach(string s in arrNmeaField){
                switch(i){
                    case 1://UTC of position
                        m_utcTime = CGpsDateTime.Parse(s);
                        break;
                    case 2://Latitude
						m_latitude = CGpsDegree.Parse(s);
                        break;
                    case 3://N or S (North or South)
                        // An empty field makes s[0] or the number parsers throw. Nothing here
                        // catches it, so it reaches the caller of Load.
                        m_NSIndicator = s[0];
                        break;
                    case 4://Longitude
						m_longitude = CGpsDegree.Parse(s);
                        break;
                    case 5://E or W (East or West)
                        m_EWIndicator = s[0];
                        break;
                    case 6://GPS Quality Indicator (not evaluated)
                        break;
                    case 7://Number of satellites in use, 00 - 12
                        m_nSatellite = int.Parse(s);
                        break;
                    case 8://Horizontal dilution of position
                        m_fHDOP = float.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    case 9://Antenna altitude above/below mean-sea-level (geoid) in
                        m_fAltitude = float.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    }
                i++;
                }
            return true;
        }
        #endregion Public Auxiliary Function

        private DateTime m_utcTime;				// $GPGGA
		public DateTime p_utcTime
		{
			get { return m_utcTime; }
		}
		private CGpsDegree m_latitude;				// $GPGGA - Latitude
		public CGpsDegree p_latitude
		{
			get { return m_latitude; }
		}
		/// <summary>
		/// The hemisphere letter is stored separately. p_latitude and p_longitude do not apply it.
		/// </summary>
		private char m_NSIndicator;		// $GPGGA - N or S (North or South)
		private CGpsDegree m_longitude;				// $GPGGA - Longitude
		public CGpsDegree p_longitude
		{
			get { return m_longitude; }
		}
		private char m_EWIndicator=' ';		// $GPGGA - E or W (East or West)
		private int m_nSatellite = 0;			// $GPGGA
		/// <summary>
		/// NaN marks HDOP and altitude as not loaded.
		/// </summary>
		private float m_fHDOP = Single.NaN;			// $GPGGA		// Horizontal Dilution of Precision (DOP);
															// relative accuracy of horizontal position
		private float m_fAltitude = Single.NaN;		// $GPGGA		// Antenna Altitude above/below MSL = 
															// Mean Sea Level (geoid)
    }
}
