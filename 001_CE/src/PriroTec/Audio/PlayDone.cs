/*
 * Void callback type with no parameters, for the end of audio playback.
 */
namespace CE.PriroTec.Audio
{
    public delegate void PlayDone();

}
