using System;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Format;

namespace CE.PriroTec.Mathematics
{
	/// <summary>
	/// Summary description for CGpsDegree.
	/// </summary>
    [aClass("CGpsDegree")]
    [aAuthor("Sample Author")]
    public class CGpsDegree
    {
        #region Constructors

        public CGpsDegree()
        {
            m_nDegree = 0;
            m_dMinutes = 0.0;
        }

        public CGpsDegree(int nDegree, double dMinutes)
        {
            m_nDegree = nDegree;
            m_dMinutes = dMinutes;
        }

        #endregion

        #region Private Member
        private int m_nDegree = 0;
        private double m_dMinutes = 0;
        #endregion

        #region Public Properties
        public int p_Degree
        {
            get { return m_nDegree; }
            set { m_nDegree = value; }
        }

        public double p_Minutes
        {
            get { return m_dMinutes; }
            set { m_dMinutes = value; }
        }
	    #endregion
		
		#region Public Methods
		public static CGpsDegree Parse(string s)
		{
			CGpsDegree newObj = null;
			
			string[] list = s.Split('.');
			// Text without exactly one '.' returns null instead of throwing.
			if (list.Length == 2)
			{
				// Degrees are every digit before the last two integer digits: for "4807.038",
				// list[0] is "4807", so sDegree is "48" and sMinutes is "07.038". With fewer than
				// three integer digits, Substring or int.Parse throws.
				string sDegree = s.Substring(0, list[0].Length - 2);
				string sMinutes = s.Substring(sDegree.Length);

				newObj = new CGpsDegree();
				newObj.m_nDegree = int.Parse(sDegree);
				newObj.m_dMinutes = double.Parse(sMinutes, CCEGlobFormat.format.p_numberFormatFormal);
			}
			return newObj;
		}

		public double ToDouble()
		{
			// Minutes become a fraction of a degree: 48 + 7.038 / 60 = 48.1173.
			double d = m_nDegree + m_dMinutes / 60.0;
			return d;
		}
		#endregion
	}
}
