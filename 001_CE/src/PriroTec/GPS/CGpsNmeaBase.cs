/*
 * Abstract base for parsed NMEA sentences: each subclass fixes its sentence type through the
 * constructor and fills itself from split fields in Load, while a settable checksum string starts
 * empty.
 */
using CE.PriroTec.Format;

namespace CE.PriroTec.GPS
{
	///<summary>Klasse CGpsNmeaBase</summary>
    public abstract class CGpsNmeaBase
    {
        #region Constructors
        public CGpsNmeaBase(EGpsNmeaType type)
        {
            m_type = type;
        }
        #endregion Constructors

        #region Public Auxiliary Functions
		// - abstract
		public abstract string GetSentenceId();
        /// <summary>
        /// Field 0 is the sentence id; the factory passes the whole split array.
        /// </summary>
        public abstract bool Load(string[] arrNmeaField);
        public string CheckSum
        {
            get { return m_sCheckSum; }
            set { m_sCheckSum = value; }
        }
        public EGpsNmeaType p_type
        {
            get { return m_type; }
        }
        private string m_sCheckSum = "";
        private EGpsNmeaType m_type = EGpsNmeaType.GNT_NONE;
        #endregion Public Auxiliary Function
    }
}
