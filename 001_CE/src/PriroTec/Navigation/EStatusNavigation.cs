/*
 * Navigation states: none at zero, then stopped, navigating and not available.
 */
namespace CE.PriroTec.Navigation
{
    public enum EStatusNavigation
    {
        SNA_None            = 0,
        SNA_Stopped         = 1,
        SNA_Navigating      = 2,
        SNA_NotAvailable    = 3
    }
}
