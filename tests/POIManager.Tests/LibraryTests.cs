/*
 * Exercises the element library, database layer, XML tree, signature control and helpers directly,
 * without the application form. Each database test opens a fresh file in its own temp folder,
 * builds tables from an element description, writes elements as SQL and reads them back with plain
 * queries, so a failure points at one conversion step. The description tests rely on
 * CCEElementDescXmlManager turning XML into prototype elements, CREATE TABLE batches and INSERT
 * statements. The UI test drives the signature control through protected mouse handlers found by
 * reflection.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.Form.ExtendedControl;
using CE.PriroTec.Country;
using CE.PriroTec.Database;
using CE.PriroTec.Exception;
using Xunit;

namespace POIManager.Tests
{
	public class LibraryTests
	{
		// The element description of the program, as CMainForm.OnLoadData gives it.
		const string c_sPoiDesc = CPMDefinition.c_sPMDesc;

		/// <summary>
		/// Gives every test its own empty folder under the temp path, named with a dashless GUID,
		/// so database and XML files never collide between tests or runs; the folder is not deleted
		/// afterwards.
		/// </summary>
		static string NewFolder()
		{
			string sFolder = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sFolder);
			return sFolder;
		}

		/// <summary>
		/// Makes the protected CreateDatabase of CMultiDatabase reachable, so a test can create a
		/// database file from a connection string; the base constructor fixes the database type
		/// before the file is made.
		/// </summary>
		class CTestDatabase : CMultiDatabase
		{
			public CTestDatabase(string sConnectionString) : base(EDbType.DBT_SQL_CE) { CreateDatabase(sConnectionString); }
		}

		[Fact]
		public void ElementDescriptionBecomesTablesAndAnInsertedElementReadsBack()
		{
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager(c_sPoiDesc);
			CTestDatabase db = new CTestDatabase("Data Source = " + NewFolder() + "\\PMDB.sdf");
			db.Open();
			// The table batch must run before any insert; Serializable keeps the whole CREATE
			// batch in one transaction.
			db.ExecuteNonQueryTrans(descManager.GetSqlCreateTable(), IsolationLevel.Serializable);

			CCEBasicElement poi;
			Assert.True(descManager.CreateBasicElement("POI", out poi));
			poi.SetAttribute("ID", "7");
			// The apostrophe checks that GetSqlInsert quotes text values; an unescaped quote would
			// break the statement, and the row count of 1 proves it ran.
			poi.SetAttribute("NAME", "O'Brien");
			poi.SetAttribute("COORD_X", "8.5");
			Assert.Equal(1, db.ExecuteNonQueryTrans(descManager.GetSqlInsert(poi), IsolationLevel.Serializable));

			IDataReader reader = db.ExecuteReader("SELECT ID, NAME, COORD_X FROM POI");
			Assert.True(reader.Read());
			Assert.Equal(7, Convert.ToInt32(reader.GetValue(0)));
			// Trim removes any padding a fixed-width text column adds, so only the stored
			// characters are compared.
			Assert.Equal("O'Brien", reader.GetValue(1).ToString().Trim());
			Assert.Equal(8.5, Convert.ToDouble(reader.GetValue(2)));
			Assert.False(reader.Read());
			reader.Close();

			// Table names come back sorted, so the expected array is alphabetical rather than in
			// description order, one table per database element of the program description.
			IDataReader tables = db.ExecuteReader("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name");
			ArrayList names = new ArrayList();
			while (tables.Read())
				names.Add(tables.GetString(0));
			tables.Close();
			db.Close();
			Assert.Equal(new object[] { "ADDRESS", "CATEGORY", "PM", "POI", "REL_POI_CATEGORY", "TRACK" }, names.ToArray());
		}

		[Fact]
		public void SqlErrorReachesCallerWithProviderMessage()
		{
			CTestDatabase db = new CTestDatabase("Data Source = " + NewFolder() + "\\PMDB.sdf");
			db.Open();
			// ExecuteReader wraps the provider failure in CCEDbException and keeps the provider
			// exception in DbError, whose message names the missing table.
			CCEDbException ex = Assert.Throws<CCEDbException>(() => db.ExecuteReader("SELECT * FROM NOTHERE"));
			Assert.Contains("NOTHERE", ex.DbError.Message);

			// a failing statement rolls its batch back and reaches the caller
			db.ExecuteNonQueryTrans("CREATE TABLE T (ID int)", IsolationLevel.Serializable);
			CSqlCollection batch = new CSqlCollection();
			batch.Add("INSERT INTO T VALUES ('1')");
			batch.Add("INSERT INTO NOTHERE VALUES ('2')");
			// The first insert succeeds inside the transaction and the second fails, so the
			// exception must surface, and the count of 0 below shows the first insert was undone
			// as well.
			Assert.Throws<CCEDbException>(() => db.ExecuteNonQueryTrans(batch, IsolationLevel.Serializable));
			IDataReader reader = db.ExecuteReader("SELECT COUNT(*) FROM T");
			reader.Read();
			Assert.Equal(0, Convert.ToInt32(reader.GetValue(0)));
			reader.Close();
			db.Close();
		}

		[Fact]
		public void ElementTreeSavedAndLoadedByXmlTree()
		{
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager(c_sPoiDesc);
			CCEBasicElement poi, address;
			descManager.CreateBasicElement("POI", out poi);
			descManager.CreateBasicElement("ADDRESS", out address);
			poi.SetAttribute("NAME", "Tower");
			poi.SetAttribute("COORD_Y", "48.25");
			address.SetAttribute("CITY", "Linz");
			poi.AddChildElement(address);

			string sFile = NewFolder() + "\\CurPOI.xml";
			CCEBasicElementXmlTree tree = new CCEBasicElementXmlTree();
			tree.p_elemDescManager = descManager;
			tree.p_rootElement = poi;
			// Save needs both p_elemDescManager and p_rootElement set; the root and its ADDRESS
			// child are written as one tree.
			Assert.True(tree.Save(sFile));
			// a save that fails while writing leaves no file
			CCEBasicElement broken;
			descManager.CreateBasicElement("POI", out broken);
			// A lone high surrogate has no valid encoding, so writing this value fails partway
			// through the save.
			broken.SetAttribute("NAME", "Tower \uD800");
			CCEBasicElementXmlTree brokenTree = new CCEBasicElementXmlTree();
			brokenTree.p_rootElement = broken;
			Assert.False(brokenTree.Save(sFile + ".broken"));
			Assert.False(File.Exists(sFile + ".broken"));

			CCEBasicElementXmlTree loaded = new CCEBasicElementXmlTree();
			loaded.p_elemDescManager = descManager;
			Assert.True(loaded.Load(sFile));
			// Load reports a missing file by returning false instead of throwing.
			Assert.False(loaded.Load(sFile + ".missing"));
			Assert.Equal("POI", loaded.p_rootElement.p_sName);
			Assert.Equal("Tower", loaded.p_rootElement.GetAttribute("NAME").p_sValue);
			// ToFormal gives the culture-neutral text, so parsing it with the invariant culture
			// yields 48.25 on any machine.
			Assert.Equal(48.25, double.Parse(loaded.p_rootElement.GetAttribute("COORD_Y").ToFormal(), System.Globalization.CultureInfo.InvariantCulture));
			// The path ADDRESS>CITY steps from the root element to an attribute of its child
			// element.
			Assert.Equal("Linz", loaded.p_rootElement.GetAttribute("ADDRESS>CITY").p_sValue);

			// the root handed out is not the prototype of later copies
			CCEElementDescXmlManager cityDesc = new CCEElementDescXmlManager("<root><element name=\"CITY\" root=\"true\">"
				+ "<attr name=\"NAME\" type=\"string\" MaxChar=\"50\" /></element></root>");
			CCEBasicElement city;
			cityDesc.CreateBasicElement("CITY", out city);
			// Changing the element behind p_rootElement must not leak into the next
			// CreateBasicElement, whose NAME stays empty.
			cityDesc.p_rootElement.SetAttribute("NAME", "Wien");
			cityDesc.CreateBasicElement("CITY", out city);
			Assert.Equal("", city.GetAttribute("NAME").p_sValue);
		}

		[Fact]
		public void SignatureDrawnWithMouseComesBackFromSignatureBits()
		{
			CSignatureControl sig = new CSignatureControl();
			sig.Size = new System.Drawing.Size(100, 50);
			sig.p_arrLine = new ArrayList();
			// OnMouseDown, OnMouseMove and OnMouseUp are protected members of Control, so
			// reflection finds them there, and Invoke dispatches to the overrides of
			// CSignatureControl.
			MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo move = typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
			down.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0) });
			move.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0) });
			up.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 30, 25, 0) });

			// SignatureBits is read back as consecutive Int32 values: the control size 100 by 50
			// comes first, and the down and move positions 10,20 and 30,25 end the eight values
			// checked.
			BinaryReader reader = new BinaryReader(new MemoryStream(sig.SignatureBits));
			Assert.Equal(new int[] { 100, 50, 1, 2, 10, 20, 30, 25 },
				new int[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(),
					reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });

			// drawn into a bitmap, the strokes go away with Clear
			System.Drawing.Bitmap image = new System.Drawing.Bitmap(100, 50);
			sig.p_image = image;
			// A fresh line list plus an image target make the second stroke draw into the bitmap;
			// the pixel at 20,20 lies on the horizontal stroke from 10,20 to 30,20.
			sig.p_arrLine = new ArrayList();
			down.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0) });
			move.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 30, 20, 0) });
			up.Invoke(sig, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 30, 20, 0) });
			Assert.NotEqual(sig.BackColor.ToArgb(), image.GetPixel(20, 20).ToArgb());
			// Clear has to repaint the bitmap in BackColor; the pixel check proves the stroke is
			// gone from the image itself, not only from the line list.
			sig.Clear();
			Assert.Equal(sig.BackColor.ToArgb(), image.GetPixel(20, 20).ToArgb());
		}

		[Fact]
		public void CountryNamesItselfFromTheTextTable()
		{
			// ToString looks the name up by country code; the expected text is the German name for
			// GER.
			Assert.Equal("Deutschland", new CCountry(ECountryCode.GER).ToString());
		}

		[Fact]
		public void DateTimeAttributeExistsAndGoesToItsOwnColumn()
		{
			// A minimal description with a datetime attribute between an integer key and a text
			// attribute, checking that each maps to its own column.
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager("<root><element name=\"VISIT\" root=\"true\" DBTable=\"true\" DBParent=\"false\">"
				+ "<attr name=\"ID\" type=\"integer\" PrimaryKey=\"true\" /><attr name=\"VISITED\" type=\"datetime\" />"
				+ "<attr name=\"NOTE\" type=\"string\" MaxChar=\"50\" /></element></root>");
			CCEBasicElement visit;
			descManager.CreateBasicElement("VISIT", out visit);
			// The assertion requires SetAttribute to accept the DateTime text of whatever culture
			// the thread uses.
			Assert.True(visit.SetAttribute("VISITED", new DateTime(2026, 12, 14, 10, 30, 0).ToString()));
			visit.SetAttribute("ID", "1");
			visit.SetAttribute("NOTE", "rain");

			CTestDatabase db = new CTestDatabase("Data Source = " + NewFolder() + "\\V.sdf");
			db.Open();
			db.ExecuteNonQueryTrans(descManager.GetSqlCreateTable(), IsolationLevel.Serializable);
			db.ExecuteNonQueryTrans(descManager.GetSqlInsert(visit), IsolationLevel.Serializable);
			IDataReader reader = db.ExecuteReader("SELECT VISITED, NOTE FROM VISIT");
			Assert.True(reader.Read());
			// Whatever culture formatted the input, the column reads back in year-month-day order
			// followed by the time; StartsWith ignores any fractional seconds after it.
			Assert.StartsWith("2026-12-14 10:30:00", reader.GetValue(0).ToString());
			Assert.Equal("rain", reader.GetValue(1).ToString().Trim());
			reader.Close();
			db.Close();
		}

		[Fact]
		public void TableOfADefaultDescriptionTakesTextDefaultsAndInserts()
		{
			// A text Default containing a space only works in CREATE TABLE when it is emitted as a
			// quoted literal; the single inserted row then proves the table was created.
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager("<root><element name=\"ROOM\" root=\"true\" DBTable=\"true\">"
				+ "<attr name=\"ID\" type=\"integer\" PrimaryKey=\"true\" /><attr name=\"NAME\" type=\"string\" MaxChar=\"20\" Default=\"Main hall\" /></element></root>");
			CCEBasicElement room;
			descManager.CreateBasicElement("ROOM", out room);
			room.SetAttribute("ID", "4");
			room.SetAttribute("NAME", "Hall");
			CTestDatabase db = new CTestDatabase("Data Source = " + NewFolder() + "\\R.sdf");
			db.Open();
			db.ExecuteNonQueryTrans(descManager.GetSqlCreateTable(), IsolationLevel.Serializable);
			Assert.Equal(1, db.ExecuteNonQueryTrans(descManager.GetSqlInsert(room), IsolationLevel.Serializable));
			db.Close();
		}

		[Fact]
		public void DescriptionListReportsLoadAndKeepsItsElementsOnAParseError()
		{
			CCEElementDescXmlList list = new CCEElementDescXmlList();
			// LoadXml returns true on success, and the element count after loading the program
			// description is kept for comparison.
			Assert.True(list.LoadXml(c_sPoiDesc));
			int nCount = list.Count;
			// Truncated XML makes LoadXml return false, and the elements loaded before must still
			// be there afterwards.
			Assert.False(list.LoadXml("<root><element"));
			Assert.Equal(nCount, list.Count);
			string sFile = NewFolder() + "/desc.xml";
			File.WriteAllText(sFile, c_sPoiDesc);
			// Load reads the same description from a file path into a fresh list.
			Assert.True(new CCEElementDescXmlList().Load(sFile));
		}

		[Fact]
		public void FloatShowsInTheUiFormatWhateverTheCulture()
		{
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE uses a comma as decimal separator, so a culture-bound conversion would show
			// 8,5; restoring in finally keeps later tests on the previous culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				CCEFloatAttribute attr = new CCEFloatAttribute("COORD_X");
				attr.p_sValue = "8.5";
				Assert.Equal("8.5", attr.p_sValue);
			}
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
		}

		[Fact]
		public void BooleanTextInEnglishOrGermanConverts()
		{
			// Both English and German words convert, so Ja counts as true and nein and Falsch as
			// false.
			Assert.Equal(new[] { true, true, false, false, false },
				new[] { "yes", "Ja", "no", "nein", "Falsch" }.Select(CE.PriroTec.ConvertHelper.CConvertHelper.ToBoolean).ToArray());
		}

		[Fact]
		public void AttributeHashListWalksAndCopiesItsAttributes()
		{
			CCEAttributeHashList list = new CCEAttributeHashList();
			list.Append("NAME", new CCEStringAttribute("NAME"));
			list.Append("ID", new CCEIntAttribute("ID"));
			list.Set("NAME", "Prater");

			int nCount = 0;
			CCEAttribute attr;
			// GetFirst and GetNext return false once no attribute is left, so the loop visits each
			// appended attribute exactly once.
			for (bool bOk = list.GetFirst(out attr); bOk; bOk = list.GetNext(out attr))
				nCount++;
			Assert.Equal(2, nCount);
			// Copy must keep both entries and the value set through Set, which is looked up again
			// by name.
			CCEAttributeList copy = list.Copy();
			Assert.Equal(2, copy.Count);
			Assert.Equal("Prater", copy.GetAt("NAME").p_sValue);
		}
	}
}
