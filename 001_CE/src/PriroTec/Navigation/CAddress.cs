/*
 * Plain data holder for a postal address: a numeric country value and four strings, each readable
 * and writable through a matching property. The strings default to empty and the country to 0. The
 * full constructor and the setters store values as given, with no checks, so null can be stored.
 */
using System;

namespace CE.PriroTec.Navigation
{
	///<summary>Klasse CAddress</summary>
	[CE.PriroTec.InfoAttribute.aClass("CAddress")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CAddress
    {
        #region Public Types
        #region Constructors
        public CAddress()
        {
        }
		/// <summary>
		/// Arguments are taken in the order country, city, postal code, street, house number;
		/// swapped string arguments go undetected.
		/// </summary>
		public CAddress(int nCountry, string sCity, string sPostalCode, string sStreet, string sHousenumber)
		{
			m_nCountry = nCountry;
			m_sCity = sCity;
			m_sPostalCode = sPostalCode;
			m_sStreet = sStreet;
			m_sHousenumber = sHousenumber;
		}
        #endregion Constructors
        #endregion Public Types
        
        #region Public Props
		private int m_nCountry = 0;

		public int p_nCountry {
			get { return m_nCountry; }
			set { m_nCountry = value; }
		}
		private string m_sCity = String.Empty;

		public string p_sCity {
			get { return m_sCity; }
			set { m_sCity = value; }
		}
		private string m_sPostalCode = String.Empty;

		public string p_sPostalCode {
			get { return m_sPostalCode; }
			set { m_sPostalCode = value; }
		}
		private string m_sStreet = String.Empty;

		public string p_sStreet {
			get { return m_sStreet; }
			set { m_sStreet = value; }
		}
		private string m_sHousenumber = String.Empty;

		public string p_sHousenumber {
			get { return m_sHousenumber; }
			set { m_sHousenumber = value; }
		}
        #endregion Public Props
    }
}
