/*
 * Drives the navigation buttons and GPS tracking of the running application through AppHarness
 * against a prepared folder. Start seeds the current POI, an import file holding the same POI, and
 * a GPS output file, then rewrites the settings so the GPS file path, track folder, tracking
 * switch and navigator program point at that folder. Results are read from the navigation log and
 * places file beside the test binaries, from the track file and from the database.
 */
using System;
using System.IO;
using CE.Element.Attribute;
using Mono.Data.Sqlite;
using Xunit;

namespace POIManager.Tests
{
	public class NavigationTests
	{
		/// <summary>
		/// The POI has empty coordinates, so navigation must fall back to its Hamburg address; the
		/// import copy puts the same POI into the database.
		/// </summary>
		const string c_sPoi = @"<POI ClassName=""POI""><ID>5</ID><NAME>Rathaus</NAME><INFO>Town hall</INFO><COORD_TYPE>0</COORD_TYPE><COORD_X></COORD_X><COORD_Y></COORD_Y>
  <ADDRESS ClassName=""ADDRESS""><ID>5</ID><COUNTRY>49</COUNTRY><CITY>Hamburg</CITY><POSTALCODE>20095</POSTALCODE><STREET>Rathausmarkt</STREET><HNUMBER>1</HNUMBER></ADDRESS></POI>";
		/// <summary>
		/// GetCoordinates stores the X and Y lines; in the NMEA sentences 5006.9600,N and
		/// 00840.3500,E are degrees and minutes, which gives 50.116 and 8.6725, and 010.2,K is a
		/// speed in km/h.
		/// </summary>
		const string c_sGps = "Time=14.12.2026 18:45:10\nX=13.3801\nY=52.5170\n"
			+ "$GPGGA,184510.000,5006.9600,N,00840.3500,E,1,08,0.9,112.0,M,47.0,M,,*47\n"
			+ "$GPVTG,054.7,T,034.4,M,005.5,N,010.2,K*48\n"
			+ "$GPRMC,184510.000,A,5006.9600,N,00840.3500,E,5.5,54.7,141226,,*1A\n";

		/// <summary>The current POI (in the database too), a GPS output file and tracking as given.</summary>
		static AppHarness Start(bool bTracking, string sNckExe = "")
		{
			return new AppHarness(sFolder =>
			{
				File.WriteAllText(Path.Combine(sFolder, "Data", "CurPOI.xml"), c_sPoi);
				File.WriteAllText(Path.Combine(sFolder, "Data", "PoiImport.xml"), "<POIS>" + c_sPoi + "</POIS>");
				File.WriteAllText(Path.Combine(sFolder, "gps.txt"), c_sGps);
				string sSettings = Path.Combine(sFolder, "mobilePOI.xml");
				// Each Replace targets text of the default settings file; a pattern that is absent
				// leaves that setting unchanged. bTracking is written as True or False, the form
				// the file uses.
				File.WriteAllText(sSettings, File.ReadAllText(sSettings).Replace("/tmp/NckGpsOutput.txt", Path.Combine(sFolder, "gps.txt"))
					.Replace("<FOLDER>/tmp<", "<FOLDER>" + sFolder + "<").Replace("<ENABLE>False<", "<ENABLE>" + bTracking + "<")
					.Replace("<NCK_EXE><", "<NCK_EXE>" + sNckExe + "<"));
			});
		}

		static string LastNavigation()
		{
			// Only the last line counts, because the log beside the test binaries is shared and
			// grows across clicks and tests.
			string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NckNavigation.log"));
			return lines[lines.Length - 1];
		}

		[Fact]
		public void NavigatesToCoordinatesElseToAddressElseShowsMessage()
		{
			using (AppHarness app = Start(false))
			{
				CViewCurrentPoi view = (CViewCurrentPoi)app.View;
				Assert.Equal(0, app.CountMessageBoxes(() => app.ClickBar(3)));
				// With empty coordinates the target comes from the address lookup, written with
				// six decimals.
				Assert.Equal("navigate to 9.992500 53.550598", LastNavigation());

				view.p_element.SetAttribute("COORD_X", "11.5");
				view.p_element.SetAttribute("COORD_Y", "48.25");
				Assert.Equal(0, app.CountMessageBoxes(() => app.ClickBar(3)));
				Assert.Equal("navigate to 11.500000 48.250000", LastNavigation());

				view.p_element.SetAttribute("COORD_X", "");
				view.p_element.GetAttribute("ADDRESS>CITY").p_sValue = "Atlantis";
				view.p_element.GetAttribute("ADDRESS>POSTALCODE").p_sValue = "00000";
				// An address that cannot be resolved shows exactly one message box instead of
				// navigating.
				Assert.Equal(1, app.CountMessageBoxes(() => app.ClickBar(3)));
			}
		}

		[Fact]
		public void NavigateStartsTheNavigatorNamedByNckExe()
		{
			string sScript = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
			// The script named in NCK_EXE writes a marker file when it runs, so the marker proves
			// the navigator was started; chmod makes it executable.
			File.WriteAllText(sScript, "#!/bin/sh\necho started > " + sScript + ".out\n");
			System.Diagnostics.Process.Start("chmod", "+x " + sScript).WaitForExit();
			using (AppHarness app = Start(false, sScript))
			{
				Assert.Equal(0, app.CountMessageBoxes(() => app.ClickBar(3)));
				AppHarness.Pump(() => File.Exists(sScript + ".out"), 5000);
			}
		}

		[Fact]
		public void GetCoordinatesWritesPositionAndAddress()
		{
			using (AppHarness app = Start(false))
			{
				CViewCurrentPoi view = (CViewCurrentPoi)app.View;
				Assert.Equal(0, app.CountMessageBoxes(() => app.ClickBar(4)));
				Assert.Equal(13.3801f, ((CCEFloatAttribute)view.p_element.GetAttribute("COORD_X")).p_fValue);
				Assert.Equal("Berlin", view.p_element.GetAttribute("ADDRESS>CITY").p_sValue);
				using (SqliteConnection conn = new SqliteConnection("Data Source=" + app.Data("PMDB.sdf")))
				{
					conn.Open();
					Assert.Equal(52.517, Convert.ToDouble(new SqliteCommand("SELECT COORD_Y FROM POI WHERE ID=5", conn).ExecuteScalar()), 4);
					Assert.Equal("Pariser Platz", new SqliteCommand("SELECT STREET FROM ADDRESS WHERE ID=5", conn).ExecuteScalar().ToString().Trim());
				}

				File.Delete(Path.Combine(app.m_sFolder, "gps.txt"));
				// Without the GPS file and the places file the lookup fails with one message box;
				// finally moves the places file back because other tests read it.
				File.Move(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NckPlaces.txt"), Path.Combine(app.m_sFolder, "places"));
				try { Assert.Equal(1, app.CountMessageBoxes(() => app.ClickBar(4))); }
				finally { File.Move(Path.Combine(app.m_sFolder, "places"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NckPlaces.txt")); }
			}
		}

		[Fact]
		public void TrackingAppendsLastFixEverySecondUntilExit()
		{
			string sTrack;
			using (AppHarness app = Start(true))
			{
				sTrack = Path.Combine(app.m_sFolder, "myTrack.txt");
				AppHarness.Pump(() => File.Exists(sTrack) && File.ReadAllLines(sTrack).Length >= 2, 5000);
				string[] lines = File.ReadAllLines(sTrack);
				// The expected line is the current UTC date in day-month-year form, the time from
				// the GPS sentences, the position in decimal degrees and the km/h speed, comma
				// separated.
				Assert.Equal(DateTime.UtcNow.ToString("dd-MM-yyyy") + ",18:45:10,8.672500,50.116000,10.20", lines[1]);
			}
			// After Dispose the line count must stay the same across 1.5 seconds, proving the
			// once-a-second writer stopped at exit.
			System.Threading.Thread.Sleep(1500);
			int nLines = File.ReadAllLines(sTrack).Length;
			System.Threading.Thread.Sleep(1500);
			Assert.Equal(nLines, File.ReadAllLines(sTrack).Length);
		}
	}
}
