/*
 * Void callback type with no parameters, for the end of audio recording.
 */
namespace CE.PriroTec.Audio
{
    public delegate void RecordDone();
}
