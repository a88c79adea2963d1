/*
 * Holds the course and speed from a $GPVTG sentence. Load reads the split fields by position:
 * index 0 is the sentence id and is skipped, indices 1, 3, 5 and 7 are numbers (true course,
 * magnetic course, speed in knots, speed in km), and each following even index keeps the first
 * character of its letter field. Only the km speed is exposed.
 */
using CE.PriroTec.Format;

namespace CE.PriroTec.GPS
{
	///<summary>Klasse CGPSNmeaVTG</summary>
	[CE.PriroTec.InfoAttribute.aClass("CGpsNmeaVTG")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CGpsNmeaVTG : CGpsNmeaBase
    {
        #region Constructors
		public CGpsNmeaVTG() : base(EGpsNmeaType.GNT_VTG)
        {
        }
        #endregion Constructors

        #region Public Auxiliary Functions
        public override string GetSentenceId()
        {
            return "$GPVTG";
        }
        public override bool Load(string[] arrNmeaField)
        {
            int i=0;
            // Indices above 8, such as the empty fields left by CR and LF, hit no case and are
            // ignored.
            foreach(string s in arrNmeaField){
                switch(i){
                    case 1:
						// An empty numeric field makes Parse throw, and an empty letter field
						// makes s[0] throw; Load catches neither, so the exception reaches the
						// caller of CreateGpsNmea.
						m_dCourse = double.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    case 2:
                        m_cTrueHeading = s[0];
                        break;
                    case 3:
						m_dMagneticCourse = double.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    case 4:
                        m_cMagneticHeading = s[0];
                        break;
                    case 5:
						m_dSpeedKnots = double.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    case 6:
                        m_cUnitKnots = s[0];
                        break;
                    case 7:
						m_dSpeedKm = double.Parse(s, CCEGlobFormat.format.p_numberFormatFormal);
                        break;
                    case 8:
                        // For a last field such as "K*48" only 'K' is kept and the checksum text
                        // is dropped.
                        m_cUnitKm = s[0];
                        break;
                    }
                i++;
                }
            return true;
            }
        #endregion Public Auxiliary Function

		/// <summary>
		/// When the sentence has fewer fields, numeric values stay 0 and letter fields stay '\0'.
		/// </summary>
		private double m_dCourse = 0;				// $GPVTG
		private char m_cTrueHeading;				// $GPVTG
		private double m_dMagneticCourse = 0;		// $GPVTG
		private char m_cMagneticHeading;			// $GPVTG
		private double m_dSpeedKnots = 0;				// $GPVTG
		private char m_cUnitKnots;					// $GPVTG
		private double m_dSpeedKm = 0;					// $GPVTG
		public double p_dSpeedKm {
			get { return m_dSpeedKm; }
		}
		private char m_cUnitKm;					// $GPVTG
    }
}
