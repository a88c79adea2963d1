/*
 * Reads an NMEA log file and appends one comma-separated line to an output file on each TrackData
 * call. In extended mode the line holds the date, time, longitude, latitude and speed from the
 * last GGA and VTG sentences. In simple mode it copies the second and third input lines. Errors in
 * either mode are logged and not rethrown, and each call then sleeps one second.
 */
using System;
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;
using CE.PriroTec.GPS;
using CE.PriroTec.Format;
using CE.PriroTec.Tracking;
using System.Threading;
using System.IO;
using System.Text;

namespace POIManager {
	//##################################################
	//#                     track                      #
	//##################################################

	[aAuthor("Max Sample")]
	[aClass("CGpsTracking")]
	public  class CGpsTracking : CTracking {
		private String m_sInputFilename = null;
		private String m_sOutputFilename = null;
		private Boolean m_bExtended = false;

		public CGpsTracking(String sInputFilename, String sOutputFilename, Boolean bExtended) {
			m_sInputFilename = sInputFilename;
			m_sOutputFilename = sOutputFilename;
			m_bExtended = bExtended;
		}

		protected override void TrackData() {
			if (m_bExtended)
				TrackDataExtended();
			else
				TrackDataSimple();

			// The pause follows either mode, also after a logged error.
			Thread.Sleep(1000);
		}

		/// <summary>
		/// Keeps only the last GGA and the last VTG in the file. If either is missing, the field
		/// access below throws, the catch logs it, and no line is written.
		/// </summary>
		private void TrackDataExtended() {
			CGpsNmeaGGA gga = null;
			CGpsNmeaVTG vtg = null;

			try {
				String sData;
				using (StreamReader sr = new StreamReader(m_sInputFilename, Encoding.GetEncoding(1252))) {
					CGpsNmeaBase gpsNmeaBase = null;
					while ((sData = sr.ReadLine()) != null) {
						gpsNmeaBase = CGpsNmeaFactory.CreateGpsNmea(ref sData);
						// Sentence types other than GGA and VTG, for which the factory gives null, are ignored.
						switch (gpsNmeaBase == null ? EGpsNmeaType.GNT_NONE : gpsNmeaBase.p_type) {
							case EGpsNmeaType.GNT_GGA:
								gga = (CGpsNmeaGGA)gpsNmeaBase;
								break;
							case EGpsNmeaType.GNT_VTG:
								vtg = (CGpsNmeaVTG)gpsNmeaBase;
								break;
						}
					}
				}

				// Appends, so lines from earlier calls stay. Coordinates are written with six
				// decimals and speed in km/h with two, in the formal number format.
				using (StreamWriter sw = new StreamWriter(m_sOutputFilename, true, Encoding.UTF8)) {
					String sOut = String.Format(CCEGlobFormat.format.p_numberFormatFormal, "{0},{1},{2},{3},{4}",
																										gga.p_utcTime.ToString("dd-MM-yyyy"),
																										gga.p_utcTime.ToString("HH:mm:ss"),
																										gga.p_longitude.ToDouble().ToString("0.000000", CCEGlobFormat.format.p_numberFormatFormal),
																										gga.p_latitude.ToDouble().ToString("0.000000", CCEGlobFormat.format.p_numberFormatFormal),
																										vtg.p_dSpeedKm.ToString("0.00", CCEGlobFormat.format.p_numberFormatFormal));
					sw.WriteLine(sOut);
				}
			}
			catch (Exception e) {
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}

		private void TrackDataSimple() {
			try {
				String sDate;
				String sTime;
				using (StreamReader sr = new StreamReader(m_sInputFilename, Encoding.GetEncoding(1252))) {
					// Skips the first line. If the file is shorter, the missing lines are null and
					// print as empty text, which gives a line that is only a comma.
					sr.ReadLine();
					sDate = sr.ReadLine();
					sTime = sr.ReadLine();
				}

				using (StreamWriter sw = new StreamWriter(m_sOutputFilename, true, Encoding.UTF8)) {
					String sOut = string.Format("{0},{1}", sDate, sTime);
					sw.WriteLine(sOut);
				}
			}
			catch (Exception e) {
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}
	}
}
