/*
 * Starts tracking with a CTrackingData argument and stops it again.
 */
namespace CE.PriroTec.Navigation
{
    public interface ITracking
    {
        void StartTracking(CTrackingData trackingData);
        void StopTracking();
    }
}
