/*
 * Holds only a protected navigation status, starting at SNA_None, for subclasses to read and
 * change; it has no other members.
 */
using CE.PriroTec.GPS;

namespace CE.PriroTec.Navigation
{
	///<summary>Klasse CNavigation</summary>
	[CE.PriroTec.InfoAttribute.aClass("CNavigation")]
    [CE.PriroTec.InfoAttribute.aAuthor("Jan Beispiel")]
    public class CNavigation
    {
        protected EStatusNavigation m_status = EStatusNavigation.SNA_None;
        #region Constructors
        public CNavigation()
        {
        }
        #endregion Constructors
    }
}
