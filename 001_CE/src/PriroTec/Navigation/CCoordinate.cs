/*
 * Holds an x and y coordinate as floats with public getters and setters; both start as NaN when
 * the parameterless constructor is used.
 */
using System;

namespace CE.PriroTec.Navigation
{
	///<summary>Klasse CCoordinate</summary>
	[CE.PriroTec.InfoAttribute.aClass("CCoordinate")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CCoordinate
    {
        #region Public Types
        #region Constructors
        public CCoordinate()
        {
        }
		public CCoordinate(float fXCoord, float fYCoord)
		{
			m_fXCoord = fXCoord;
			m_fYCoord = fYCoord;
		}
        #endregion Constructors
        #endregion Public Types
        
        #region Public Props
		/// <summary>
		/// NaN is unequal even to itself, so test for an unset value with float.IsNaN, not ==.
		/// </summary>
		private float m_fXCoord = Single.NaN;

		public float p_fXCoord {
			get { return m_fXCoord; }
			set { m_fXCoord = value; }
		}
		private float m_fYCoord = Single.NaN;

		public float p_fYCoord {
			get { return m_fYCoord; }
			set { m_fYCoord = value; }
		}
        #endregion Public Props
    }
}
