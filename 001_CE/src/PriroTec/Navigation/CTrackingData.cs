/*
 * Abstract class with no members, so it serves only as a base type for subclasses.
 */
using CE.PriroTec.GPS;
using CE.PriroTec.InfoAttribute;

namespace CE.PriroTec.Navigation
{
    ///<summary>Klasse CTrackingData</summary>
    [aClass("CTrackingData")]
    [aAuthor("Jan Beispiel")]
    public abstract class CTrackingData
    {
        #region Constructors
        public CTrackingData()
        {
        }
        #endregion Constructors
    }
}
