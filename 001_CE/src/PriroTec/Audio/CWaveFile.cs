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
		/// True when every queued buffer is done (played or recorded), after Stop, or when nothing is queued.
		/// </summary>
		public bool Done()
		{
			if (m_whdr != null)
				foreach (CWave.WAVEHDR hdr in m_whdr)
					if (hdr != null && (hdr.dwFlags & CWave.WHDR_DONE) == 0)
						return false;
			return true;
		}

		/// <summary>
		/// Empty here; it is virtual so a subclass can release m_hWave and the headers.
		/// </summary>
		public virtual void Dispose()
		{
		}
	}
}
