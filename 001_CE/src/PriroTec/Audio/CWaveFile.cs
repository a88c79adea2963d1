using System;

using CE.PriroTec.InfoAttribute;

namespace CE.PriroTec.Audio
{
    [aClass( "CWaveFile" )]
    [aAuthor( "Sample Author" )]
	public class CWaveFile : IDisposable
	{
		protected IntPtr     m_hWave = System.IntPtr.Zero;
		protected CWave.WAVEFORMATEX m_wfmt = null;
		protected CWave.WAVEHDR[] m_whdr = null;

		public CWaveFile()
		{
		}

		/// <summary>
		/// Empty here; it is virtual so a subclass can release m_hWave and the headers.
		/// </summary>
		public virtual void Dispose()
		{
		}
	}
}
