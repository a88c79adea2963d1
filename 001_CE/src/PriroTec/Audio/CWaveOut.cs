using System;
using System.IO;

using CE.PriroTec.InfoAttribute;

namespace CE.PriroTec.Audio
{
	/// <summary>
	/// Plays a RIFF WAVE file: its data is queued on the waveform-audio device in buffers.
	/// </summary>
	[aClass( "CWaveOut" )]
	public class CWaveOut : CWaveFile
	{
		private int m_nDataLength = 0;

		/// <summary>
		/// nBufferSize of 0 or less takes one second of sound a buffer. The volume words are the
		/// left and right channel, 0xffff the loudest.
		/// </summary>
		public CWave.MMSYSERR Play(string sFilename, int nBufferSize, ushort nVolLeft, ushort nVolRight)
		{
			byte[] data;
			try
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(sFilename)))
					data = ReadWave(reader, out m_wfmt);
			}
			catch (System.Exception)
			{
				return CWave.MMSYSERR.INVALPARAM;
			}

			CWave.MMSYSERR err = CWave.waveOutOpen(out m_hWave, m_wfmt);
			if (err != CWave.MMSYSERR.NOERROR)
				return err;
			CWave.waveOutSetVolume(m_hWave, ((uint)nVolRight << 16) | nVolLeft);

			m_nDataLength = data.Length;
			if (nBufferSize <= 0)
				nBufferSize = m_wfmt.nAvgBytesPerSec;
			nBufferSize = Math.Max(nBufferSize - nBufferSize % m_wfmt.nBlockAlign, m_wfmt.nBlockAlign);

			m_whdr = new CWave.WAVEHDR[(data.Length + nBufferSize - 1) / nBufferSize];
			for (int i = 0; i < m_whdr.Length && err == CWave.MMSYSERR.NOERROR; i++)
			{
				m_whdr[i] = new CWave.WAVEHDR();
				m_whdr[i].dwBufferLength = Math.Min(nBufferSize, data.Length - i * nBufferSize);
				m_whdr[i].lpData = new byte[m_whdr[i].dwBufferLength];
				Array.Copy(data, i * nBufferSize, m_whdr[i].lpData, 0, m_whdr[i].dwBufferLength);
				err = CWave.waveOutWrite(m_hWave, m_whdr[i]);
			}
			return err;
		}

		/// <summary>
		/// Reads the format and the data chunk of a RIFF WAVE file.
		/// </summary>
		private static byte[] ReadWave(BinaryReader reader, out CWave.WAVEFORMATEX wfmt)
		{
			wfmt = null;
			if (new string(reader.ReadChars(4)) != "RIFF")
				throw new InvalidDataException("no RIFF file");
			reader.ReadInt32();
			if (new string(reader.ReadChars(4)) != "WAVE")
				throw new InvalidDataException("no WAVE file");
			while (true)
			{
				string sChunk = new string(reader.ReadChars(4));
				int nSize = reader.ReadInt32();
				if (sChunk == "fmt ")
				{
					wfmt = new CWave.WAVEFORMATEX();
					wfmt.wFormatTag = reader.ReadInt16();
					wfmt.nChannels = reader.ReadInt16();
					wfmt.nSamplesPerSec = reader.ReadInt32();
					wfmt.nAvgBytesPerSec = reader.ReadInt32();
					wfmt.nBlockAlign = reader.ReadInt16();
					wfmt.wBitsPerSample = reader.ReadInt16();
					reader.ReadBytes(nSize - 16 + (nSize & 1));
				}
				else if (sChunk == "data" && wfmt != null)
					return reader.ReadBytes(nSize);
				else
					reader.ReadBytes(nSize + (nSize & 1));
			}
		}

		/// <summary>
		/// Playing time of the file in milliseconds.
		/// </summary>
		public UInt32 Milliseconds()
		{
			if (m_wfmt == null || m_wfmt.nAvgBytesPerSec <= 0)
				return 0;
			return (UInt32)((long)m_nDataLength * 1000 / m_wfmt.nAvgBytesPerSec);
		}

		public void Stop()
		{
			if (m_hWave != IntPtr.Zero)
				CWave.waveOutReset(m_hWave);
		}

		public override void Dispose()
		{
			if (m_hWave != IntPtr.Zero)
				CWave.waveOutClose(m_hWave);
			m_hWave = IntPtr.Zero;
			m_whdr = null;
		}
	}
}
