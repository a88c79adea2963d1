/*
 * Void callback type carrying one integer progress value during audio recording.
 */
namespace CE.PriroTec.Audio
{
    public delegate void RecordProgress(int nProgress);
}
