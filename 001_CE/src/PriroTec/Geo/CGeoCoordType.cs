/*
 * Wraps a coordinate system choice (WGS-84, Gauss-Krüger, UTM or undefined) and converts it to and
 * from text. Parsing trims and upper-cases its input and accepts a few spellings, mapping anything
 * else to Undefined. ToString gives one fixed spelling per value, and that spelling parses back to
 * the same value. The string constructor and the p_sGcType setter both go through
 * ConvertToGeoCoordType.
 */
using System;

namespace CE.PriroTec.Geo
{
    ///<summary>Class CGeoCoordType</summary>
	[CE.PriroTec.InfoAttribute.aClass("CGeoCoordType")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CGeoCoordType
    {
        #region Constructors
        /// <summary>Constructor</summary>
        public CGeoCoordType()
        {
        }
        /// <summary>Constructor</summary>
        /// <param name="gcType">GeoCoordType</param>
        public CGeoCoordType(EGeoCoordType gcType)
        {
            m_gcType = gcType;
        }
        /// <summary>Constructor</summary>
        /// <param name="sGcType">GeoCoordType</param>
        public CGeoCoordType(string sGcType)
        {
            ConvertToGeoCoordType(sGcType);
        }
        #endregion Constructors

        #region Public Types
        /// <summary>Koordinatensystem</summary>
        public enum EGeoCoordType
        {
            /// <summary>
            /// Undefined is 0, matching the field default, so an instance built without arguments
            /// is Undefined.
            /// </summary>
            Undefined = 0,
            Wgs84 = 1,
            GaussKrueger = 2,
            UTM = 3
        }
        #endregion Public Types

        #region Public Props
        private EGeoCoordType m_gcType = EGeoCoordType.Undefined;
        public EGeoCoordType p_gcType
        {
            get { return m_gcType; }
            set { m_gcType = value; }
        }
        /// <summary>Get GeoCoordType as String</summary>
        public string p_sGcType
        {
            // Reads go through ToString, so a type set as "wgs84" reads back as "WGS-84".
            get { return ToString(); }
            set { ConvertToGeoCoordType(value); }
        }
        #endregion Public Props

        #region Public Methods
        /// <summary>Convert string to eGeoCoordType</summary>
        protected void ConvertToGeoCoordType(string sGcType)
        {
            // Trim and ToUpper make matching ignore case and outer blanks, so " wgs84 " becomes
            // "WGS84" and maps to Wgs84; a null argument throws a NullReferenceException.
            string sT = sGcType.Trim().ToUpper();
            if ((sT == "WGS84") || (sT == "WGS-84")){
                m_gcType = EGeoCoordType.Wgs84;
            } else if ((sT == "GAUSS-KRÜGER") || (sT == "GAUSS-KRUEGER")){
                m_gcType = EGeoCoordType.GaussKrueger;
            } else if (sT == "UTM") {
                m_gcType = EGeoCoordType.UTM;
            } else {
                // Unknown text such as "Gauss Krueger" with a space resets the type to Undefined
                // rather than keeping the previous value.
                m_gcType = EGeoCoordType.Undefined;
            }
        }
        /// <summary>Convert to String</summary>
        public override string ToString()
        {
            switch (m_gcType){
                case EGeoCoordType.Wgs84: return "WGS-84";
                case EGeoCoordType.GaussKrueger: return "Gauss-Krüger";
                case EGeoCoordType.UTM: return "UTM";
                // Undefined gives an empty string, which parses back to Undefined.
                default: return "";
            }
        }
        #endregion Public Methods
    }
}
