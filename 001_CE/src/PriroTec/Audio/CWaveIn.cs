/*
 * Records sound into byte buffers and writes it as a RIFF WAVE file. Its methods share the fields
 * m_wfmt, m_hWave and m_whdr. The calls go Preload, Start, Stop, then Save, and Dispose closes the
 * handle. Save before Preload, or after Dispose, returns ERROR because m_whdr is null.
 */
using System;
using System.IO;

using CE.PriroTec.InfoAttribute;

namespace CE.PriroTec.Audio
{
	/// <summary>
	/// Records from the waveform-audio device into buffers (PCM, 11025 Hz, 16 bit, mono) and saves
	/// them as a RIFF WAVE file.
	/// </summary>
	[aClass( "CWaveIn" )]
	public class CWaveIn : CWaveFile
	{
		/// <summary>
		/// Opens the device and queues buffers of at most nBufferSize bytes for nMilliseconds of
		/// sound.
		/// </summary>
		public CWave.MMSYSERR Preload(int nMilliseconds, int nBufferSize)
		{
			m_wfmt = new CWave.WAVEFORMATEX();
			m_wfmt.wFormatTag = CWave.WAVE_FORMAT_PCM;
			m_wfmt.nChannels = 1;
			m_wfmt.nSamplesPerSec = 11025;
			m_wfmt.wBitsPerSample = 16;
			// One channel of 16 bits gives 2 bytes per block and 11025 * 2 = 22050 bytes per
			// second.
			m_wfmt.nBlockAlign = (short)(m_wfmt.nChannels * m_wfmt.wBitsPerSample / 8);
			m_wfmt.nAvgBytesPerSec = m_wfmt.nSamplesPerSec * m_wfmt.nBlockAlign;

			CWave.MMSYSERR err = CWave.waveInOpen(out m_hWave, m_wfmt);
			if (err != CWave.MMSYSERR.NOERROR)
				return err;

			// The long product keeps long durations from overflowing. For example, 20 ms gives 441
			// bytes, which the next line cuts to 440 so that no sample is split.
			int nBytes = (int)((long)nMilliseconds * m_wfmt.nAvgBytesPerSec / 1000);
			nBytes -= nBytes % m_wfmt.nBlockAlign;
			// The buffer size is rounded down to whole blocks, with one block as the floor: 4097
			// becomes 4096, and 1, 0 or -1 become 2.
			nBufferSize = Math.Max(nBufferSize - nBufferSize % m_wfmt.nBlockAlign, m_wfmt.nBlockAlign);

			// Ceiling division: 110250 bytes in 4096-byte buffers need 27 headers, the last
			// holding 3754 bytes. A duration of 0 ms gives none.
			m_whdr = new CWave.WAVEHDR[(nBytes + nBufferSize - 1) / nBufferSize];
			// Queuing stops at the first add that fails, and that error is returned. Headers after
			// it stay null.
			for (int i = 0; i < m_whdr.Length && err == CWave.MMSYSERR.NOERROR; i++)
			{
				m_whdr[i] = new CWave.WAVEHDR();
				m_whdr[i].dwBufferLength = Math.Min(nBufferSize, nBytes - i * nBufferSize);
				m_whdr[i].lpData = new byte[m_whdr[i].dwBufferLength];
				err = CWave.waveInAddBuffer(m_hWave, m_whdr[i]);
			}
			return err;
		}

		public CWave.MMSYSERR Start()
		{
			return CWave.waveInStart(m_hWave);
		}

		public void Stop()
		{
			// Only resets the device, so the handle and buffers stay for Save.
			if (m_hWave != IntPtr.Zero)
				CWave.waveInReset(m_hWave);
		}

		/// <summary>
		/// Writes what was recorded as a RIFF WAVE file.
		/// </summary>
		public CWave.MMSYSERR Save(string sFilename)
		{
			if (m_wfmt == null || m_whdr == null)
				return CWave.MMSYSERR.ERROR;
			try
			{
				int nData = 0;
				foreach (CWave.WAVEHDR hdr in m_whdr)
					nData += hdr.dwBytesRecorded;

				using (BinaryWriter writer = new BinaryWriter(File.Create(sFilename)))
				{
					writer.Write("RIFF".ToCharArray());
					// The RIFF size counts everything after it: 4 bytes of "WAVE", the 24-byte fmt
					// chunk and the 8-byte data header, so 36 plus the samples.
					writer.Write(36 + nData);
					writer.Write("WAVEfmt ".ToCharArray());
					// The fmt chunk is 16 bytes: the short fields write 2 bytes each and the int
					// fields 4 bytes each.
					writer.Write(16);
					writer.Write(m_wfmt.wFormatTag);
					writer.Write(m_wfmt.nChannels);
					writer.Write(m_wfmt.nSamplesPerSec);
					writer.Write(m_wfmt.nAvgBytesPerSec);
					writer.Write(m_wfmt.nBlockAlign);
					writer.Write(m_wfmt.wBitsPerSample);
					writer.Write("data".ToCharArray());
					writer.Write(nData);
					foreach (CWave.WAVEHDR hdr in m_whdr)
						writer.Write(hdr.lpData, 0, hdr.dwBytesRecorded);
				}
			}
			catch (System.Exception)
			{
				return CWave.MMSYSERR.ERROR;
			}
			return CWave.MMSYSERR.NOERROR;
		}

		public override void Dispose()
		{
			if (m_hWave != IntPtr.Zero)
				CWave.waveInClose(m_hWave);
			m_hWave = IntPtr.Zero;
			m_whdr = null;
		}
	}
}
