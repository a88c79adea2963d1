// Stand-in for the Windows CE device's waveform audio (coredll's waveOut*/waveIn* calls), which this
// machine does not have. No sound is made or heard: an output buffer is done once its playing time at
// the format's byte rate has passed; an input buffer fills with silence (zeros, 16-bit PCM) at that rate.
using System;
using System.Collections.Generic;

namespace CE.PriroTec.Audio
{
	public class CWave
	{
		public const short WAVE_FORMAT_PCM = 1;
		public const int WHDR_DONE = 0x00000001;

		public enum MMSYSERR : int
		{
			NOERROR = 0,
			ERROR = 1,
			BADDEVICEID = 2,
			INVALHANDLE = 5,
			INVALPARAM = 11,
		}

		public class WAVEFORMATEX
		{
			public short wFormatTag;
			public short nChannels;
			public int nSamplesPerSec;
			public int nAvgBytesPerSec;
			public short nBlockAlign;
			public short wBitsPerSample;
			public short cbSize;
		}

		public class WAVEHDR
		{
			public byte[] lpData;
			public int dwBufferLength;
			internal int m_nBytesRecorded;
			internal int m_dwFlags;
			internal Device m_device;
			internal long m_nStartTicks;
			internal long m_nEndTicks;

			public int dwBytesRecorded { get { Update(); return m_nBytesRecorded; } }
			public int dwFlags { get { Update(); return m_dwFlags; } }

			void Update()
			{
				if (m_device == null || (m_dwFlags & WHDR_DONE) != 0)
					return;
				m_device.Update(this, DateTime.UtcNow.Ticks);
			}
		}

		internal class Device
		{
			internal readonly WAVEFORMATEX m_fmt;
			internal readonly bool m_bInput;
			internal readonly List<WAVEHDR> m_queue = new List<WAVEHDR>();
			internal bool m_bRunning;
			internal long m_nNextTicks;

			internal Device(WAVEFORMATEX fmt, bool bInput)
			{
				m_fmt = fmt;
				m_bInput = bInput;
				m_bRunning = !bInput;
				m_nNextTicks = DateTime.UtcNow.Ticks;
			}

			internal void Queue(WAVEHDR hdr)
			{
				lock (this)
				{
					hdr.m_device = this;
					hdr.m_dwFlags &= ~WHDR_DONE;
					hdr.m_nBytesRecorded = 0;
					m_queue.Add(hdr);
					if (m_bRunning)
						Schedule(hdr, DateTime.UtcNow.Ticks);
				}
			}

			internal void Schedule(WAVEHDR hdr, long nNow)
			{
				hdr.m_nStartTicks = Math.Max(nNow, m_nNextTicks);
				hdr.m_nEndTicks = hdr.m_nStartTicks + (long)hdr.dwBufferLength * TimeSpan.TicksPerSecond / m_fmt.nAvgBytesPerSec;
				m_nNextTicks = hdr.m_nEndTicks;
			}

			internal void Update(WAVEHDR hdr, long nNow)
			{
				lock (this)
				{
					if (!m_bRunning || (hdr.m_dwFlags & WHDR_DONE) != 0)
						return;
					if (m_bInput)
					{
						long nBytes = nNow >= hdr.m_nEndTicks ? hdr.dwBufferLength : (nNow - hdr.m_nStartTicks) * m_fmt.nAvgBytesPerSec / TimeSpan.TicksPerSecond;
						nBytes -= nBytes % Math.Max((int)m_fmt.nBlockAlign, 1);
						hdr.m_nBytesRecorded = (int)Math.Max(0, Math.Min(nBytes, hdr.dwBufferLength));
					}
					if (nNow >= hdr.m_nEndTicks)
						Done(hdr);
				}
			}

			internal void Done(WAVEHDR hdr)
			{
				hdr.m_dwFlags |= WHDR_DONE;
				m_queue.Remove(hdr);
			}

			internal void Reset()
			{
				lock (this)
				{
					long nNow = DateTime.UtcNow.Ticks;
					foreach (WAVEHDR hdr in m_queue.ToArray())
					{
						Update(hdr, nNow);
						if ((hdr.m_dwFlags & WHDR_DONE) == 0)
							Done(hdr);
					}
					m_nNextTicks = nNow;
					m_bRunning = !m_bInput;
				}
			}
		}

		static readonly Dictionary<IntPtr, Device> s_devices = new Dictionary<IntPtr, Device>();
		static int s_nNextHandle = 1;

		static MMSYSERR Open(out IntPtr hWave, WAVEFORMATEX fmt, bool bInput)
		{
			hWave = IntPtr.Zero;
			// Non-PCM formats give INVALPARAM here, where the real waveInOpen and waveOutOpen
			// report WAVERR_BADFORMAT.
			if (fmt == null || fmt.wFormatTag != WAVE_FORMAT_PCM || fmt.nAvgBytesPerSec <= 0 || fmt.nBlockAlign <= 0)
				return MMSYSERR.INVALPARAM;
			lock (s_devices)
			{
				hWave = new IntPtr(s_nNextHandle++);
				s_devices[hWave] = new Device(fmt, bInput);
			}
			return MMSYSERR.NOERROR;
		}

		static Device Find(IntPtr hWave)
		{
			Device dev;
			lock (s_devices)
				s_devices.TryGetValue(hWave, out dev);
			return dev;
		}

		/// <summary>
		/// Closes even while buffers are still queued, marking them done first. The real
		/// waveInClose and waveOutClose refuse with WAVERR_STILLPLAYING in that case.
		/// </summary>
		static MMSYSERR Close(IntPtr hWave)
		{
			Device dev = Find(hWave);
			if (dev == null)
				return MMSYSERR.INVALHANDLE;
			dev.Reset();
			lock (s_devices)
				s_devices.Remove(hWave);
			return MMSYSERR.NOERROR;
		}

		static MMSYSERR Reset(IntPtr hWave)
		{
			Device dev = Find(hWave);
			if (dev == null)
				return MMSYSERR.INVALHANDLE;
			dev.Reset();
			return MMSYSERR.NOERROR;
		}

		static MMSYSERR Queue(IntPtr hWave, WAVEHDR hdr)
		{
			Device dev = Find(hWave);
			if (dev == null)
				return MMSYSERR.INVALHANDLE;
			// No prepared-header check is made here, while the real waveInAddBuffer and
			// waveOutWrite reject an unprepared header with WAVERR_UNPREPARED.
			if (hdr == null || hdr.lpData == null || hdr.dwBufferLength > hdr.lpData.Length)
				return MMSYSERR.INVALPARAM;
			dev.Queue(hdr);
			return MMSYSERR.NOERROR;
		}

		public static MMSYSERR waveOutOpen(out IntPtr hWaveOut, WAVEFORMATEX fmt) { return Open(out hWaveOut, fmt, false); }
		public static MMSYSERR waveOutWrite(IntPtr hWaveOut, WAVEHDR hdr) { return Queue(hWaveOut, hdr); }
		public static MMSYSERR waveOutReset(IntPtr hWaveOut) { return Reset(hWaveOut); }
		public static MMSYSERR waveOutClose(IntPtr hWaveOut) { return Close(hWaveOut); }

		/// <summary>Volume: low word left, high word right. Nothing is heard here, so it is only checked.</summary>
		public static MMSYSERR waveOutSetVolume(IntPtr hWaveOut, uint dwVolume)
		{
			return Find(hWaveOut) == null ? MMSYSERR.INVALHANDLE : MMSYSERR.NOERROR;
		}

		public static MMSYSERR waveInOpen(out IntPtr hWaveIn, WAVEFORMATEX fmt) { return Open(out hWaveIn, fmt, true); }
		public static MMSYSERR waveInAddBuffer(IntPtr hWaveIn, WAVEHDR hdr) { return Queue(hWaveIn, hdr); }
		public static MMSYSERR waveInReset(IntPtr hWaveIn) { return Reset(hWaveIn); }
		public static MMSYSERR waveInClose(IntPtr hWaveIn) { return Close(hWaveIn); }

		public static MMSYSERR waveInStart(IntPtr hWaveIn)
		{
			Device dev = Find(hWaveIn);
			if (dev == null)
				return MMSYSERR.INVALHANDLE;
			lock (dev)
			{
				if (!dev.m_bRunning)
				{
					dev.m_bRunning = true;
					long nNow = DateTime.UtcNow.Ticks;
					dev.m_nNextTicks = nNow;
					foreach (WAVEHDR hdr in dev.m_queue)
						dev.Schedule(hdr, nNow);
				}
			}
			return MMSYSERR.NOERROR;
		}
	}
}
