/*
 * Runs the application through AppHarness over import files, checking the path from XML import
 * into the database, through searching, category filtering and selecting a POI, to the detail
 * screen with audio notes, export on exit and settings. StartWithImport writes both import files
 * before start and can change one settings value; Query reads the database file directly. Controls
 * are found by walking the control tree, and private fields and protected click handlers are
 * reached through AppHarness, so the tests depend on those field names.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;
using Mono.Data.Sqlite;
using Xunit;

namespace POIManager.Tests
{
	public class PoiJobTests
	{
		/// <summary>
		/// The three POIs give their category in two forms, a plain CATEGORY value and a nested
		/// CATEGORY_ID with its own ID, and the second and third have no coordinates.
		/// </summary>
		const string c_sPoiImport = @"<?xml version=""1.0"" encoding=""utf-8""?>
<POIS>
  <POI><ID>1</ID><NAME>Zoo</NAME><INFO>Animals</INFO><COORD_X>16.5</COORD_X><COORD_Y>48.25</COORD_Y><CATEGORY>2</CATEGORY>
    <ADDRESS><COUNTRY>49</COUNTRY><CITY>Wien</CITY><POSTALCODE>1130</POSTALCODE><STREET>Maxingstrasse</STREET><HNUMBER>13</HNUMBER></ADDRESS></POI>
  <POI><ID>2</ID><NAME>Brandenburger Tor</NAME><INFO>Gate</INFO><CATEGORY_ID><ID>1</ID></CATEGORY_ID>
    <ADDRESS><COUNTRY>49</COUNTRY><CITY>Berlin</CITY><POSTALCODE>10117</POSTALCODE><STREET>Pariser Platz</STREET><HNUMBER>1</HNUMBER></ADDRESS></POI>
  <POI><ID>3</ID><NAME>Alte Oper</NAME><INFO>Concert hall</INFO><CATEGORY>1</CATEGORY>
    <ADDRESS><COUNTRY>49</COUNTRY><CITY>Frankfurt</CITY><POSTALCODE>60313</POSTALCODE><STREET>Opernplatz</STREET><HNUMBER>1</HNUMBER></ADDRESS></POI>
</POIS>";
		const string c_sCategoryImport = @"<?xml version=""1.0"" encoding=""utf-8""?>
<CATEGORIES><CATEGORY><ID>1</ID><NAME>Kultur</NAME><INFO>Culture</INFO></CATEGORY><CATEGORY><ID>2</ID><NAME>Tiere</NAME><INFO>Animals</INFO></CATEGORY></CATEGORIES>";

		/// <summary>An app folder with both import files and the given settings changed.</summary>
		static AppHarness StartWithImport(string sSettingFrom, string sSettingTo)
		{
			return new AppHarness(sFolder =>
			{
				// Both files must be in Data before start, because the import runs at startup.
				File.WriteAllText(Path.Combine(sFolder, "Data", "PoiImport.xml"), c_sPoiImport);
				File.WriteAllText(Path.Combine(sFolder, "Data", "CategoryImport.xml"), c_sCategoryImport);
				string sSettings = Path.Combine(sFolder, "mobilePOI.xml");
				// A null sSettingFrom keeps the settings as shipped; otherwise every occurrence of
				// that text is replaced.
				if (sSettingFrom != null)
					File.WriteAllText(sSettings, File.ReadAllText(sSettings).Replace(sSettingFrom, sSettingTo));
			});
		}

		/// <summary>
		/// Flattens a result into one string: fields are trimmed and joined by commas, and each row
		/// ends with a semicolon, so two rows of two columns read 1,2;2,1; and no rows give an
		/// empty string. A new connection per call sees what the application has committed.
		/// </summary>
		static string Query(AppHarness app, string sSql)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + app.Data("PMDB.sdf")))
			{
				conn.Open();
				string s = "";
				using (IDataReader reader = new SqliteCommand(sSql, conn).ExecuteReader())
					while (reader.Read())
						for (int i = 0; i < reader.FieldCount; i++)
							s += reader.GetValue(i).ToString().Trim() + (i + 1 < reader.FieldCount ? "," : ";");
				return s;
			}
		}

		[Fact]
		public void ImportAtStartFillsTablesAndRenamesFiles()
		{
			using (AppHarness app = StartWithImport(null, null))
			{
				// Missing coordinates become 0, and POI 2 gets category 1 from its nested
				// CATEGORY_ID just as the others get theirs from CATEGORY; the ADDRESS row carries
				// its POI's ID although the address in the file has none.
				Assert.Equal("1,Zoo,Animals,0,16.5,48.25;2,Brandenburger Tor,Gate,0,0,0;3,Alte Oper,Concert hall,0,0,0;", Query(app, "SELECT * FROM POI ORDER BY ID"));
				Assert.Equal("1,2;2,1;3,1;", Query(app, "SELECT * FROM REL_POI_CATEGORY ORDER BY POI_ID"));
				Assert.Equal("2,49,Berlin,10117,Pariser Platz,1;", Query(app, "SELECT * FROM ADDRESS WHERE ID=2"));
				Assert.Equal("1,Kultur,Culture;2,Tiere,Animals;", Query(app, "SELECT * FROM CATEGORY ORDER BY ID"));
				// After import both files carry a numeric suffix, so only the renamed files match
				// and they sort with the category file first.
				string[] files = Directory.GetFiles(Path.Combine(app.m_sFolder, "Data"), "*Import*.xml");
				Array.Sort(files);
				Assert.Equal(2, files.Length);
				Assert.Matches(@"CategoryImport_\d+\.xml$", files[0]);
				Assert.Matches(@"PoiImport_\d+\.xml$", files[1]);
			}
		}

		[Fact]
		public void SearchListsByNameFiltersByTextAndCategoryThenSelects()
		{
			using (AppHarness app = StartWithImport(null, null))
			{
				app.ClickBar(1);
				CViewSelectPoi search = Assert.IsType<CViewSelectPoi>(app.View);
				// Rows are sorted by name.
				Assert.Equal(new[] { "Alte Oper", "Brandenburger Tor", "Zoo" }, app.Rows());

				// typing in the name box filters
				TextBox nameBox = FindControl<TextBox>(search);
				nameBox.Text = "er";
				// The filter matches er anywhere in the name, so Zoo drops out.
				Assert.Equal(new[] { "Alte Oper", "Brandenburger Tor" }, app.Rows());

				// the category button opens the category list; a tap on a row selects it, a tap on the selected row sets the filter
				AppHarness.Call(FindControl<CImageButton>(search), "OnClick", EventArgs.Empty);
				Assert.IsType<CViewCategoryList>(app.View);
				Assert.Equal(new[] { "Kultur", "Tiere" }, app.Rows());
				CPMListDbControl catList = AppHarness.Field<CPMListDbControl>(app.View, "m_lstCat");
				catList.p_nSelected = 1;
				// a resize keeps the selected row centred; the rows it replaces are disposed
				CBasicListItemControl oldRow = catList.p_selItem;
				// Shrinking the list rebuilds its rows; the selected index must stay 1 and the
				// replaced row control must be disposed.
				catList.Height -= 20;
				Assert.Equal(1, catList.p_selItem.p_nIndex);
				Assert.True(oldRow.IsDisposed);
				// Clicking the already selected row sets the filter and returns to the search
				// view; with er still typed, no Tiere POI matches.
				catList.OnClickListControlItem(catList.p_selItem);
				Assert.Same(search, app.View);
				Assert.Equal("Tiere", search.p_element.GetAttribute("CATEGORY").p_sValue);
				Assert.Empty(app.Rows());

				// Cancel on the category list leaves the filter
				nameBox.Text = "";
				AppHarness.Call(FindControl<CImageButton>(search), "OnClick", EventArgs.Empty);
				// Button 0 on the category list cancels and keeps the Tiere filter, so with the
				// text cleared only Zoo is listed.
				app.ClickBar(0);
				Assert.Equal(new[] { "Zoo" }, app.Rows());

				// OK on the selected row makes it the current POI, with its address
				app.ClickBar(2);
				CViewCurrentPoi current = Assert.IsType<CViewCurrentPoi>(app.View);
				Assert.Equal("Zoo", current.p_element.GetAttribute("NAME").p_sValue);
				Assert.Equal("Maxingstrasse", current.p_element.GetAttribute("ADDRESS>STREET").p_sValue);
			}
		}

		[Fact]
		public void EmptySearchLeavesNoRowForOk()
		{
			using (AppHarness app = StartWithImport(null, null))
			{
				app.ClickBar(1);
				CViewSelectPoi search = (CViewSelectPoi)app.View;
				FindControl<TextBox>(search).Text = "nothing like this";
				Assert.Empty(app.Rows());
				app.ClickBar(2);
				// With no row to pick, OK leaves the current POI with ID -1.
				Assert.Equal(-1, ((CCEIntAttribute)((CViewCurrentPoi)app.View).p_element.GetAttribute("ID")).p_nValue);
			}
		}

		[Fact]
		public void ChosenCategoryListsFromItsFirstRowAndOneWithoutPoisListsNone()
		{
			using (AppHarness app = StartWithImport(null, null))
			{
				using (SqliteConnection conn = new SqliteConnection("Data Source=" + app.Data("PMDB.sdf")))
				{
					conn.Open();
					// Category 3 has no POIs, so filtering on it must list nothing.
					new SqliteCommand("INSERT INTO CATEGORY VALUES ('3','Leer','Empty')", conn).ExecuteNonQuery();
				}
				app.ClickBar(1);
				CViewSelectPoi search = (CViewSelectPoi)app.View;
				CPMListDbControl poiList = AppHarness.Field<CPMListDbControl>(search, "m_lstPoi");
				// Selecting index 2 first makes the reset to the first row after a category change
				// visible.
				poiList.p_nSelected = 2;
				// Selecting a row and then clicking that same row sets the filter in one step and
				// returns to the search view.
				Action<int> choose = nCategory =>
				{
					AppHarness.Call(FindControl<CImageButton>(search), "OnClick", EventArgs.Empty);
					CPMListDbControl catList = AppHarness.Field<CPMListDbControl>(app.View, "m_lstCat");
					catList.p_nSelected = nCategory;
					catList.OnClickListControlItem(catList.p_selItem);
				};
				choose(0);
				Assert.Equal(new[] { "Alte Oper", "Brandenburger Tor" }, app.Rows());
				Assert.Equal(0, poiList.p_nSelected);
				choose(2);
				Assert.Empty(app.Rows());
			}
		}

		[Fact]
		public void DetailScreenShowsPoiAndRecordsAndPlaysAudioNote()
		{
			// Cutting RECORD_TIME from 10 to 1 keeps the recording short.
			using (AppHarness app = StartWithImport("<RECORD_TIME>10<", "<RECORD_TIME>1<"))
			{
				app.ClickBar(1);
				// The second click opens the detail of the selected first row, Alte Oper with ID
				// 3, whose audio note lies under Audio/3.
				app.ClickBar(1);
				CViewDetailPoi detail = Assert.IsType<CViewDetailPoi>(app.View);
				string sShown = "";
				foreach (Control label in AllControls(detail))
					sShown += label.Text + "|";
				Assert.Contains("Alte Oper|", sShown);
				Assert.Contains("Concert hall|", sShown);
				// Newlines are shown as \n so the three-line address can be matched as one string.
				Assert.Contains("Opernplatz 1\\n60313 Frankfurt\\nDeutschland", sShown.Replace("\n", "\\n"));

				CAudioPanel audio = AppHarness.Field<CAudioPanel>(detail, "m_audioPanel");
				// Makes WinForms throw when audio callbacks touch controls from another thread; it
				// is switched off again once recording checks are done.
				Control.CheckForIllegalCrossThreadCalls = true;
				string sWave = Path.Combine(app.m_sFolder, "Data", "Audio", "3", "info.wav");
				Assert.False(AppHarness.Field<Control>(audio, "m_btnPlay").Enabled);
				AppHarness.Call(AppHarness.Field<Control>(audio, "m_btnRecord"), "OnClick", EventArgs.Empty);
				AppHarness.Pump(() => File.Exists(sWave) && AppHarness.Field<object>(audio, "m_waveIn") == null && AppHarness.Field<Control>(audio, "m_btnPlay").Enabled, 10000);
				// A 44-byte header plus 22050 data bytes for the one-second recording time.
				Assert.Equal(44 + 22050, new FileInfo(sWave).Length);

				Assert.True(AppHarness.Field<Control>(audio, "m_btnPlay").Enabled);
				AppHarness.Call(AppHarness.Field<Control>(audio, "m_btnPlay"), "OnClick", EventArgs.Empty);
				AppHarness.Pump(() => AppHarness.Field<object>(audio, "m_waveOut") != null, 5000);
				Assert.True(AppHarness.Field<ProgressBar>(audio, "m_progressBar").Visible);
				AppHarness.Call(AppHarness.Field<Control>(audio, "m_btnStop"), "OnClick", EventArgs.Empty);
				// Stop must clear m_waveOut and hide the progress bar.
				AppHarness.Pump(() => AppHarness.Field<object>(audio, "m_waveOut") == null && !AppHarness.Field<ProgressBar>(audio, "m_progressBar").Visible, 2000);

				// leaving the screen ends a recording, which lies under the POI it was made for
				File.Delete(sWave);
				AppHarness.Call(AppHarness.Field<Control>(audio, "m_btnRecord"), "OnClick", EventArgs.Empty);
				AppHarness.Pump(() => AppHarness.Field<object>(audio, "m_waveIn") != null, 5000);
				// Leaving the screen during a recording must end it and still write the file.
				app.ClickBar(0);
				Assert.Null(AppHarness.Field<object>(audio, "m_waveIn"));
				Assert.True(File.Exists(sWave));
				Control.CheckForIllegalCrossThreadCalls = false;

				// the detail screen of another POI has one button bar and one audio panel
				app.ClickBar(2);
				app.ClickBar(2);
				Assert.Same(detail, app.View);
				// The detail view object is reused, so reopening it must not add a second button
				// bar or audio panel.
				int nBars = 0, nAudio = 0;
				foreach (Control ctrl in detail.Controls)
				{
					nBars += ctrl is CPanelButtonBg ? 1 : 0;
					nAudio += ctrl is CAudioPanel ? 1 : 0;
				}
				Assert.Equal(new[] { 1, 1 }, new[] { nBars, nAudio });
			}
		}

		[Fact]
		public void ExitSavesCurrentPoiForNextStartAndExportsAll()
		{
			string sFolder;
			using (AppHarness app = StartWithImport("<EXPORT_TO_FILE>False<", "<EXPORT_TO_FILE>True<"))
			{
				sFolder = app.m_sFolder;
				app.ClickBar(1);
				// OK picks the first row, Alte Oper in Frankfurt; the name set next holds an
				// apostrophe and an ampersand that must survive SQL and XML on exit and reload.
				app.ClickBar(2);
				((CViewCurrentPoi)app.View).p_element.SetAttribute("NAME", "O'Brien & Sons");
				app.ClickBar(0);
				Assert.True(app.m_form.IsDisposed);
				string sExport = File.ReadAllText(app.Data("PoiExport.xml"));
				// Splitting on the POI start tag gives one more part than there are POIs.
				Assert.Equal(3, sExport.Split(new[] { "<POI ClassName" }, StringSplitOptions.None).Length - 1);
				// Carriage returns are removed so the check holds with either line ending.
				Assert.Contains("<CATEGORY_ID ClassName=\"CATEGORY_ID\">\n      <ID>2</ID>", sExport.Replace("\r", ""));
				Assert.Contains("<CITY>Wien</CITY>", sExport);
			}
			// The second start gets the first run's Data folder in place of its own, so it must
			// load the saved current POI with its new name and Frankfurt address.
			using (AppHarness app = new AppHarness(s => { Directory.Delete(Path.Combine(s, "Data")); Directory.Move(Path.Combine(sFolder, "Data"), Path.Combine(s, "Data")); }))
			{
				CViewCurrentPoi current = Assert.IsType<CViewCurrentPoi>(app.View);
				Assert.Equal("O'Brien & Sons", current.p_element.GetAttribute("NAME").p_sValue);
				Assert.Equal("Frankfurt", current.p_element.GetAttribute("ADDRESS>CITY").p_sValue);
			}
		}

		[Fact]
		public void EverySettingsSectionTakesEffect()
		{
			using (AppHarness app = new AppHarness(sFolder =>
			{
				string sSettings = Path.Combine(sFolder, "mobilePOI.xml");
				// One value per section is changed, and GetSetting must read each back by its
				// SECTION>KEY path.
				File.WriteAllText(sSettings, File.ReadAllText(sSettings).Replace("<NCK_EXE></NCK_EXE>", "<NCK_EXE>nck</NCK_EXE>")
					.Replace("<ENABLE>False<", "<ENABLE>True<").Replace("<EXPORT_TO_FILE>False<", "<EXPORT_TO_FILE>True<").Replace("<VOLUME>100<", "<VOLUME>50<"));
			}))
			{
				Assert.Equal("nck", app.m_form.GetSetting("NAVIGATION>NCK_EXE").p_sValue);
				Assert.True(((CCEBoolAttribute)app.m_form.GetSetting("TRACKING>ENABLE")).p_bValue);
				Assert.True(((CCEBoolAttribute)app.m_form.GetSetting("DATAEXCHANGE>EXPORT_TO_FILE")).p_bValue);
				Assert.Equal(50, ((CCEIntAttribute)app.m_form.GetSetting("AUDIO>VOLUME")).p_nValue);
			}
		}

		/// <summary>
		/// Returns the first match in depth-first order, or null when none exists.
		/// </summary>
		static T FindControl<T>(Control parent) where T : Control
		{
			foreach (Control c in AllControls(parent))
				if (c is T)
					return (T)c;
			return null;
		}

		/// <summary>
		/// Yields each control and then all its descendants before the next sibling, recursively.
		/// </summary>
		static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control k in AllControls(c))
					yield return k;
			}
		}
	}
}
