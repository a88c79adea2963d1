/*
 * Checks the first start of the application and the wave recording and playback classes. The start
 * test expects the no-POI screen, a button bar inside the client area, all tables created, and
 * CurPOI.xml written by ExitApplication. The audio tests record to a temporary wave file and play
 * it back, checking its length and early stopping.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using CE.Form.ExtendedControl;
using CE.PriroTec.Audio;
using Mono.Data.Sqlite;
using Xunit;

namespace POIManager.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsCurrentPoiScreenAndCreatesDatabase()
		{
			using (AppHarness app = new AppHarness())
			{
				CViewCurrentPoi view = Assert.IsType<CViewCurrentPoi>(app.View);
				CPanelButtonBg bar = AppHarness.Field<CPanelButtonBg>(view, "m_panelButtonBg");
				Assert.Equal(5, bar.Controls.Count);
				// The bar must lie fully inside the form's client area.
				Assert.True(bar.Bottom <= app.m_form.ClientSize.Height && bar.Right <= app.m_form.ClientSize.Width);
				CMultiLineLabel noData = AppHarness.Field<CMultiLineLabel>(view, "m_labNoData");
				Assert.Equal("Kein aktueller POI ausgewählt", noData.Text);
				Assert.True(noData.Height > 0);

				List<string> tables = new List<string>();
				using (SqliteConnection conn = new SqliteConnection("Data Source=" + app.Data("PMDB.sdf")))
				{
					conn.Open();
					SqliteCommand cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name", conn);
					using (IDataReader reader = cmd.ExecuteReader())
						while (reader.Read())
							tables.Add(reader.GetString(0));
				}
				Assert.Equal(new[] { "ADDRESS", "CATEGORY", "PM", "POI", "REL_POI_CATEGORY", "TRACK" }, tables.ToArray());

				app.m_form.ExitApplication();
				Assert.True(File.Exists(app.Data("CurPOI.xml")));
			}
		}

		[Fact]
		public void RecordingSavedAndPlayedBackHasRecordedLength()
		{
			string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
			CWaveIn waveIn = new CWaveIn();
			// Preload sets a 600 ms recording, the length Milliseconds reports on playback below.
			Assert.Equal(CWave.MMSYSERR.NOERROR, waveIn.Preload(600, 4096));
			Assert.Equal(CWave.MMSYSERR.NOERROR, waveIn.Start());
			// Pump waits until Done returns true or 5 seconds pass.
			AppHarness.Pump(waveIn.Done, 5000);
			Assert.Equal(CWave.MMSYSERR.NOERROR, waveIn.Save(sFile));
			waveIn.Dispose();

			CWaveOut waveOut = new CWaveOut();
			DateTime start = DateTime.Now;
			Assert.Equal(CWave.MMSYSERR.NOERROR, waveOut.Play(sFile, 0, 0xffff, 0xffff));
			Assert.Equal(600u, waveOut.Milliseconds());
			Assert.False(waveOut.Done());
			AppHarness.Pump(waveOut.Done, 5000);
			// Playback must last close to the full 600 ms; 550 leaves room for timing slack.
			Assert.True((DateTime.Now - start).TotalMilliseconds >= 550);
			waveOut.Dispose();
		}

		[Fact]
		public void StopEndsPlayingAndRecordingEarly()
		{
			string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
			CWaveIn waveIn = new CWaveIn();
			waveIn.Preload(5000, 256 * 1024);
			waveIn.Start();
			Thread.Sleep(300);
			// Stop ends the 5-second recording after about 300 ms, and Done must be true at once.
			waveIn.Stop();
			Assert.True(waveIn.Done());
			waveIn.Save(sFile);
			waveIn.Dispose();

			CWaveOut waveOut = new CWaveOut();
			waveOut.Play(sFile, 1024, 0xffff, 0xffff);
			// The saved file holds only the part recorded before Stop, so its length lands between
			// 250 and 1000 ms.
			Assert.InRange(waveOut.Milliseconds(), 250u, 1000u);
			waveOut.Stop();
			Assert.True(waveOut.Done());
			waveOut.Dispose();
		}
	}
}
