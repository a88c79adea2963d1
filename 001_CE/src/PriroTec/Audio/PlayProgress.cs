/*
 * Void callback type carrying one integer progress value during audio playback.
 */
namespace CE.PriroTec.Audio
{
    public delegate void PlayProgress(int nProgress);

}
