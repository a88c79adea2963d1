/*
 * Provides a panel with play, stop and record buttons and a progress bar for the wave file named
 * by p_sFilename. Play and record each run on a new worker thread. That thread creates a CWaveOut
 * or CWaveIn, polls it until it is done, then disposes it and clears the field. A non-null field
 * marks an operation as running. The worker makes every control change through Invoke, and the
 * EAudioMode setter decides which buttons are enabled. A Windows Forms timer moves the bar forward
 * in fixed steps and does not read the device position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using CE.PriroTec.InfoAttribute;
using CE.Form.ExtendedControl;
using CE.Form;
using CE.PriroTec.Logging;
using System.IO;
using System.Resources;
using CE.PriroTec.Audio;

namespace POIManager {
	[aAuthor("Max Sample")]
	[aClass("CAudioPanel")]
	public class CAudioPanel : CBasicViewForm {
		#region members

		/// <summary>
		/// Setting the mode recomputes the button states, so each mode change shows on the buttons
		/// at once. The workers set it only inside Invoke.
		/// </summary>
		private EAudioMode p_audioMode {
			get {
				return m_audioMode;
			}
			set {
				m_audioMode = value;
				EnableButton();
			}
		}

		public Point p_pointOrigin {
			get {
				return m_pointOrigin;
			}
			set {
				m_pointOrigin = value;
			}
		}

		public Size p_sizeFull {
			get {
				return m_sizeFull;
			}
			set {
				m_sizeFull = value;
			}
		}

		private EAudioMode m_audioMode = EAudioMode.none;
		private Point m_pointOrigin = Point.Empty;
		private Size m_sizeFull = Size.Empty;

		private System.Windows.Forms.Timer m_timer = null;
		private CImageButton m_btnPlay = null;
		private CImageButton m_btnStop = null;
		private CImageButton m_btnRecord = null;
		private ProgressBar m_progressBar = null;

		private CWaveOut m_waveOut = null;
		private CWaveIn m_waveIn = null;

		private string m_sFilename = null;
		public string p_sFilename {
			get {
				return m_sFilename;
			}
			set {
				m_sFilename = value;
				EnableButton();
			}
		}

		private int m_nPlayBufferSize = 0;
		public int p_nPlayBufferSize {
			get {
				return m_nPlayBufferSize;
			}
			set {
				m_nPlayBufferSize = value;
			}
		}

		private const ushort MAX_VOLUME = 0xffff;

		private ushort m_nVolLeft = 0;
		private ushort m_nVolRight = 0;

		private int m_nVolLeftPerc = 0;
		public int p_nVolLeftPerc {
			get {
				return m_nVolLeftPerc;
			}
			set {
				m_nVolLeftPerc = value;
				// Integer division happens first, so 65535 / 100 gives 655. That makes 100 percent
				// 65500 and 50 percent 32750, and the result is used by the next PlayWaveFile
				// call.
				m_nVolLeft = (ushort)(MAX_VOLUME / 100 * m_nVolLeftPerc);
			}
		}

		private int m_nVolRightPerc = 0;
		public int p_nVolRightPerc {
			get {
				return m_nVolRightPerc;
			}
			set {
				m_nVolRightPerc = value;
				m_nVolRight = (ushort)(MAX_VOLUME / 100 * m_nVolRightPerc);
			}
		}

		/// <summary>
		/// Recording length in seconds. RecordWaveFile passes it times 1000 to Preload and sets the
		/// bar maximum to it times 100.
		/// </summary>
		private int m_nRecordTime = 0;
		public int p_nRecordTime {
			get {
				return m_nRecordTime;
			}
			set {
				m_nRecordTime = value;
			}
		}

		#endregion members

		#region methods

		/// <summary>
		/// CreateControls must run before EnableButton, because EnableButton dereferences all three
		/// buttons.
		/// </summary>
		public CAudioPanel() : base(false) {
			CreateControls();
			EnableButton();
		}

		#region create controls

		protected virtual void CreateControls() {
			CreateAudioControls();
		}

		private void CreateAudioControls() {
			ResourceManager resMan = null;
			try {
				resMan = new ResourceManager(typeof(CMainForm));
			} catch (Exception) {
			}

			m_progressBar = new ProgressBar();
			m_progressBar.Minimum = 0;
			m_progressBar.Maximum = 100;
			m_progressBar.Value = 1;
			m_progressBar.Visible = false;
			m_progressBar.Size = new Size(50, 15);
			this.Controls.Add(m_progressBar);

			m_btnPlay = new CImageButton();
			m_btnPlay.Click += new EventHandler(OnBtnPlay);
			m_btnPlay.p_image = (Bitmap)resMan.GetObject("AudioPlay.Image");
			m_btnPlay.p_imageDisabled = (Bitmap)resMan.GetObject("AudioPlaySW.Image");
			m_btnPlay.BackColor = Color.FromArgb(unchecked((int)0x78c29bd3));
			m_btnPlay.Size = new Size(CPMDefinition.c_nButtonWidth, CPMDefinition.c_nButtonHeight);
			this.Controls.Add(m_btnPlay);

			m_btnStop = new CImageButton();
			m_btnStop.Click += new EventHandler(OnBtnStop);
			m_btnStop.p_image = (Bitmap)resMan.GetObject("AudioStop.Image");
			m_btnStop.p_imageDisabled = (Bitmap)resMan.GetObject("AudioStopSW.Image");
			m_btnStop.BackColor = Color.FromArgb(unchecked((int)0x78c29bd3));
			m_btnStop.Size = new Size(CPMDefinition.c_nButtonWidth, CPMDefinition.c_nButtonHeight);
			this.Controls.Add(m_btnStop);

			m_btnRecord = new CImageButton();
			m_btnRecord.Click += new EventHandler(OnBtnRecord);
			m_btnRecord.p_image = (Bitmap)resMan.GetObject("AudioRecord.Image");
			m_btnRecord.p_imageDisabled = (Bitmap)resMan.GetObject("AudioRecordSW.Image");
			m_btnRecord.BackColor = Color.FromArgb(unchecked((int)0x78c29bd3));
			m_btnRecord.Size = new Size(CPMDefinition.c_nButtonWidth, CPMDefinition.c_nButtonHeight);
			this.Controls.Add(m_btnRecord);
		}

		/// <summary>
		/// Places the buttons left to right on one row, each followed by the spacing, and puts the
		/// progress bar after the last one. It runs on every resize.
		/// </summary>
		protected virtual void UpdateControlPosition() {
			int xPos = CPMDefinition.c_nButtonXPos;
			if (m_btnPlay != null) {
				m_btnPlay.Location = new Point(xPos, CPMDefinition.c_nButtonYPos);
				xPos += m_btnPlay.Width + CPMDefinition.c_nButtonHSpace;
			}
			if (m_btnStop != null) {
				m_btnStop.Location = new Point(xPos, CPMDefinition.c_nButtonYPos);
				xPos += m_btnStop.Width + CPMDefinition.c_nButtonHSpace;
			}
			if (m_btnRecord != null) {
				m_btnRecord.Location = new Point(xPos, CPMDefinition.c_nButtonYPos);
				xPos += m_btnRecord.Width + CPMDefinition.c_nButtonHSpace;
			}
			if (m_progressBar != null)
				m_progressBar.Location = new Point(xPos, CPMDefinition.c_nButtonYPos);
		}

		#endregion create controls

		#region event handler

		/// <summary>
		/// A new thread starts only when no playback object exists. The bar is reset here on the UI
		/// thread, while the worker sets the mode and the maximum.
		/// </summary>
		protected virtual void OnBtnPlay(object sender, EventArgs evtArg) {
			if (m_waveOut == null) {
				Thread thread = new Thread(new ThreadStart(PlayWaveFile));
				thread.Start();
				m_progressBar.Value = 1;
				m_progressBar.Visible = true;
			}
		}

		/// <summary>
		/// Playback is stopped first, and recording is stopped only when nothing is playing. The
		/// lock on the CWaveIn matches the one in the recording loop, so Stop and Done never run at
		/// the same time.
		/// </summary>
		protected virtual void OnBtnStop(object sender, EventArgs evtArg) {
			if (m_waveOut != null)
				m_waveOut.Stop();
			else if (m_waveIn != null)
				lock (m_waveIn) {
					m_waveIn.Stop();
				}
		}

		protected virtual void OnBtnRecord(object sender, EventArgs evtArg) {
			if (m_waveIn == null) {
				Thread thread = new Thread(new ThreadStart(RecordWaveFile));
				thread.Start();
				m_progressBar.Value = 1;
				m_progressBar.Visible = true;
			}
		}

		protected virtual void OnBtnPause(object sender, EventArgs evtArg) {
		}

		protected virtual void OnPlayProgress(int nProgress) {
			m_progressBar.Value = nProgress;
		}

		protected override void OnResize(EventArgs eventargs) {
			UpdateControlPosition();

			base.OnResize(eventargs);
		}

		#endregion event handler

		#region wave handling

		/// <summary>
		/// Runs on a worker thread and plays m_sFilename with the stored buffer size and volumes,
		/// then waits for the device to report done. If the file is missing, nothing plays, but the
		/// finally block still resets the bar and the mode.
		/// </summary>
		private void PlayWaveFile() {
			try {
				// The buttons, the bar and its timer belong to the UI thread, so this thread hands
				// every change of them to it.
				Invoke((MethodInvoker)delegate { p_audioMode = EAudioMode.play; });
				if (File.Exists(m_sFilename)) {
					m_waveOut = new CWaveOut();
					if (m_waveOut.Play(m_sFilename, p_nPlayBufferSize, m_nVolLeft, m_nVolRight) != CWave.MMSYSERR.NOERROR)
						CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "FAILURE: Failed to play sound [{0}]", m_sFilename);
					UInt32 nMilliseconds = m_waveOut.Milliseconds();
					Invoke((MethodInvoker)delegate {
						InitializeTimer(100);
						// The timer adds 10 per 100 ms tick, so a 3000 ms clip gets maximum 300
						// and fills in 30 ticks, about its length.
						m_progressBar.Maximum = (int)(nMilliseconds / 10);
					});
					Int32 nSleep = 5;
					Int32 nSchlaufe = 0;
					// Limits the wait to the clip length divided by the 5 ms sleep. For example,
					// 2000 ms gives 400 loops, so a missed end is logged and the loop stops.
					Int32 nAnzahl = (Int32)(m_waveOut.Milliseconds() / nSleep);
					CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "milliseconds:{0}", m_waveOut.Milliseconds());
					while (m_waveOut.Done() != true) {
						Thread.Sleep(nSleep);
						Application.DoEvents();
						nSchlaufe++;
						if (nSchlaufe > nAnzahl) {
							CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "FAILURE: Failed to detecte end of sound");
							break;
						}
					}
				}
			}
			finally {
				// Clearing m_waveOut lets OnBtnPlay start again and lets StopAudio return.
				if (m_waveOut != null) {
					m_waveOut.Stop();
					m_waveOut.Dispose();
					m_waveOut = null;
				}
				Invoke((MethodInvoker)delegate {
					m_progressBar.Visible = false;
					p_audioMode = EAudioMode.none;
				});
			}
		}

		/// <summary>
		/// Runs on a worker thread: preloads buffers for the record time, starts recording, polls
		/// Done under the lock shared with OnBtnStop, then saves. Preload, start and save failures
		/// are only logged.
		/// </summary>
		private void RecordWaveFile() {
			try {
				Invoke((MethodInvoker)delegate { p_audioMode = EAudioMode.record; });

				m_waveIn = new CWaveIn();
				if (m_waveIn.Preload(p_nRecordTime * 1000, 256 * 1024) != CWave.MMSYSERR.NOERROR)
					CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "FAILURE: Failed to preload buffers");

				if (m_waveIn.Start() != CWave.MMSYSERR.NOERROR)
					CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "FAILURE: Failed to start recording");

				Invoke((MethodInvoker)delegate {
					InitializeTimer(100);
					// Five seconds gives maximum 500, which the bar reaches after 50 ticks of 100
					// ms, that is, five seconds.
					m_progressBar.Maximum = p_nRecordTime * 100;
				});

				Int32 nSleep = 5;
				Boolean bDone = false;
				while (bDone == false) {
					Thread.Sleep(nSleep);
					Application.DoEvents();
					lock (m_waveIn) {
						bDone = m_waveIn.Done();
					}
				}

				// Saving happens whether recording ended by itself or through OnBtnStop.
				if (m_waveIn.Save(m_sFilename) != CWave.MMSYSERR.NOERROR)
					CCEGlobLogging.p_logMan.Write(this, (int)ELogFile.logFileDefault, "FAILURE: Failed to save file");
			}
			finally {
				if (m_waveIn != null) {
					m_waveIn.Dispose();
					m_waveIn = null;
				}
				Invoke((MethodInvoker)delegate {
					m_progressBar.Visible = false;
					p_audioMode = EAudioMode.none;
				});
			}
		}

		#endregion wave handling

		/// <summary>
		/// Play needs an existing file and no recording. Stop is enabled while playing, paused or
		/// recording, and Record while neither playing nor recording. This method touches controls,
		/// so it must run on the UI thread.
		/// </summary>
		private void EnableButton() {
			Boolean bEnable = File.Exists(m_sFilename);

			m_btnPlay.Enabled = bEnable && (p_audioMode != EAudioMode.record);
			m_btnStop.Enabled = (p_audioMode == EAudioMode.play) || (p_audioMode == EAudioMode.pause) || (p_audioMode == EAudioMode.record);
			m_btnRecord.Enabled = (p_audioMode != EAudioMode.play) && (p_audioMode != EAudioMode.record);
		}

		protected virtual void OnRecordProgress(int nProgress) {
			m_progressBar.Value = nProgress;
		}

		protected virtual void OnRecordDone() {
		}

		/// <summary>
		/// Each call creates a new timer. An interval of zero or less creates none.
		/// </summary>
		private void InitializeTimer(Int32 nInterval) {
			if (nInterval > 0) {
				m_timer = new System.Windows.Forms.Timer();
				m_timer.Tick += new EventHandler(TimerEventProcessor);
				m_timer.Interval = nInterval;
				m_timer.Enabled = true;
			}
		}

		/// <summary>
		/// Adds 10 per tick and clamps at Maximum, where the timer turns itself off. For example,
		/// at 295 of 300 the bar is set to 300.
		/// </summary>
		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs) {
			if (m_progressBar.Value + 10 <= m_progressBar.Maximum)
				m_progressBar.Value += 10;
			else {
				m_progressBar.Value = m_progressBar.Maximum;
				m_timer.Enabled = false;
			}
		}

		#region overload methods

		protected override void OnLostFocus(EventArgs e) {
		}

		#endregion overload methods

		/// <summary>
		/// Asks for a stop, then blocks until the worker clears its object. DoEvents keeps the UI
		/// thread handling messages, which the worker's Invoke calls in its finally block need in
		/// order to complete.
		/// </summary>
		public void StopAudio() {
			OnBtnStop(this, null);
			while (m_waveOut != null || m_waveIn != null) {
				Thread.Sleep(100);
				Application.DoEvents();
			}
		}

		#endregion methods

		private enum EAudioMode : int {
			none,
			play,
			pause,
			record,
		}
	}
}
