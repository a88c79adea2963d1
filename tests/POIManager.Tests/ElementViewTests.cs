using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.Form;
using CE.Form.ExtendedControl;
using CE.Form.Menu;
using Xunit;

[assembly: AssemblyCopyright("(c) a caller")]

namespace POIManager.Tests
{
	/// <summary>The element views, dialogs and lists, used as a program that references CE uses them.</summary>
	public class ElementViewTests
	{
		/// <summary>
		/// Parses the program's description once and shares it across all tests.
		/// </summary>
		static readonly CCEElementDescXmlManager s_descManager = new CCEElementDescXmlManager(CPMDefinition.c_sPMDesc);

		/// <summary>A PM root with three POIs, built from the program's element description.</summary>
		static CCEBasicElement NewPoiTree()
		{
			CCEBasicElement root, poi;
			s_descManager.CreateBasicElement("PM", out root);
			foreach (string sName in new string[] { "Stephansdom", "Prater", "Hofburg" })
			{
				s_descManager.CreateBasicElement("POI", out poi);
				// IDs come from the child count before adding, so the three POIs get "1", "2" and
				// "3". The list test relies on these.
				poi.SetAttribute("ID", (root.p_childElementList.Count + 1).ToString());
				poi.SetAttribute("NAME", sName);
				root.AddChildElement(poi);
			}
			return root;
		}

		static CCEBasicElement Child(CCEBasicElement root, int nIndex)
		{
			return (CCEBasicElement)root.p_childElementList[nIndex];
		}

		static Form Show(Control ctrl)
		{
			Form form = new Form();
			form.Controls.Add(ctrl);
			form.Show();
			// One pump so that handles and layout exist before the asserts.
			Application.DoEvents();
			return form;
		}

		/// <summary>The data control of one attribute in an element control without view description.</summary>
		static Control DataControl(Control elemCtrl, string sAttr)
		{
			// The foreach cast assumes every child is a CBasicAttrControl. The data control is
			// Controls[1], to the right of the name in Controls[0], as the layout test checks.
			foreach (CBasicAttrControl attrCtrl in elemCtrl.Controls)
				if (attrCtrl.p_attr.p_sName == sAttr)
					return attrCtrl.Controls[1];
			throw new ArgumentException(sAttr);
		}

		class CMenuHandler : ICEBasicElementMenuHandler
		{
			public CCEElementTreeView m_view;
			public void OnMenuItemNew(object sender, EventArgs evtArg) { }
			/// <summary>
			/// Only Delete acts, and it removes whatever node is currently selected.
			/// </summary>
			public void OnMenuItemDelete(object sender, EventArgs evtArg) { m_view.RemoveSelectedNode(); }
			public void OnMenuItemProperties(object sender, EventArgs evtArg) { }
		}

		[Fact]
		public void TreeViewAddsBelowAndDeletesTheClickedNodeThroughItsContextMenu()
		{
			CCEBasicElement root = NewPoiTree();
			CMenuHandler handler = new CMenuHandler();
			CCEElementTreeView view = handler.m_view = new CCEElementTreeView(new CCEBasicElementTree(root), handler);
			view.Dock = DockStyle.Fill;
			using (Show(view))
			{
				view.ExpandAll();
				TreeNode poiNode = view.Nodes[0].Nodes[1];
				// A right-click inside the second POI's bounds must make that node the target for
				// both AddElementToNode and the context menu.
				AppHarness.Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, poiNode.Bounds.X + 2, poiNode.Bounds.Y + 2, 0));
				CCEBasicElement address;
				s_descManager.CreateBasicElement("ADDRESS", out address);
				view.AddElementToNode(address);
				Assert.Same(address, ((CCEElementTreeNode)poiNode.Nodes[0]).p_basicElement);

				// Popup is raised directly because no real menu is opened. It must fill the menu
				// with New, Delete and Properties.
				AppHarness.Call(view.ContextMenu, "OnPopup", EventArgs.Empty);
				Assert.Equal(new string[] { "New", "Delete", "Properties" },
					new string[] { view.ContextMenu.MenuItems[0].Text, view.ContextMenu.MenuItems[1].Text, view.ContextMenu.MenuItems[2].Text });
				view.ContextMenu.MenuItems[1].PerformClick();
				Assert.Equal(2, view.Nodes[0].Nodes.Count);
				// The deleted node is detached from the view, leaving two POIs.
				Assert.Null(poiNode.TreeView);
			}
		}

		[Fact]
		public void TreeFormShowsPanelOfDoubleClickedElement()
		{
			CCEBasicElement root = NewPoiTree();
			using (CBasicElementTreeForm form = new CBasicElementTreeForm(new CCEBasicElementTree(root)))
			{
				form.Show();
				CCEElementTreeView view = AppHarness.Field<CCEElementTreeView>(form, "m_treeViewElem");
				view.SelectedNode = view.Nodes[0].Nodes[2];
				// A double-click on the third POI must put a panel for that element onto the form.
				AppHarness.Call(view, "OnDoubleClick", EventArgs.Empty);
				CCEBasicElementPanel panel = AppHarness.Field<CCEBasicElementPanel>(form, "m_elemPanel");
				Assert.Same(Child(root, 2), panel.p_basicElement);
				Assert.Same(form, panel.Parent);
			}
		}

		[Fact]
		public void PanelWithoutViewDescriptionLaysOutNameValueUnitAndSavesEdits()
		{
			CCEBasicElement poi = Child(NewPoiTree(), 0);
			CCEBasicElementPanel panel = new CCEBasicElementPanel(poi);
			Control name = DataControl(panel.p_elemCtrl, "NAME"), coord = DataControl(panel.p_elemCtrl, "COORD_X");
			Assert.Equal("Stephansdom", name.Text);
			// Layout rules: values share one left edge, each value sits right of its label, rows
			// do not overlap, and the panel encloses them all.
			Assert.Equal(name.Left, coord.Left);
			Assert.True(name.Left >= name.Parent.Controls[0].Right && name.Parent.Parent == panel.p_elemCtrl);
			Assert.True(coord.Parent.Top >= name.Parent.Bottom || name.Parent.Top >= coord.Parent.Bottom);
			Assert.True(panel.Width >= name.Right && panel.Height >= coord.Parent.Bottom);

			name.Text = "Dom";
			// SaveData writes the control text back into the attribute.
			panel.SaveData();
			Assert.Equal("Dom", poi.GetAttribute("NAME").p_sValue);
		}

		[Fact]
		public void NumberOutsideItsRangeIsNotSavedAndViewColoursAreOpaque()
		{
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager("<root><element name=\"HOTEL\" root=\"true\">"
				+ "<attr name=\"STARS\" type=\"integer\" MinInclusive=\"1\" MaxInclusive=\"5\" /></element></root>");
			CCEBasicElement hotel;
			descManager.CreateBasicElement("HOTEL", out hotel);
			hotel.SetAttribute("STARS", "3");
			CCEBasicElementPanel panel = new CCEBasicElementPanel(hotel);
			// 9 lies outside MinInclusive 1 to MaxInclusive 5, so the value stays "3".
			DataControl(panel.p_elemCtrl, "STARS").Text = "9";
			panel.SaveData();
			Assert.Equal("3", hotel.GetAttribute("STARS").p_sValue);
			DataControl(panel.p_elemCtrl, "STARS").Text = "4";
			panel.SaveData();
			Assert.Equal("4", hotel.GetAttribute("STARS").p_sValue);
			// text that is no number is not saved either; an empty box makes the value undefined
			DataControl(panel.p_elemCtrl, "STARS").Text = "four";
			panel.SaveData();
			Assert.Equal("4", hotel.GetAttribute("STARS").p_sValue);
			DataControl(panel.p_elemCtrl, "STARS").Text = "";
			panel.SaveData();
			Assert.Equal("", hotel.GetAttribute("STARS").p_sValue);

			CCEAttributeViewDesc viewDesc = new CCEAttributeViewDesc();
			// Only the two trailing six-digit hex colours are checked. ToArgb includes alpha, so
			// they must come out fully opaque.
			viewDesc.p_sProperty = "true;0;0;100;16;Tahoma;9;Regular;FF0000;FFFFFF";
			Assert.Equal(Color.Red.ToArgb(), viewDesc.GetProperty(0).p_colorFG.ToArgb());
			Assert.Equal(Color.White.ToArgb(), viewDesc.GetProperty(0).p_colorBG.ToArgb());
		}

		class CTestMainForm : CCEMainForm
		{
			/// <summary>
			/// Exposes the protected view property and SwitchToPrevView. Setting the view twice
			/// must leave the first one as the previous view.
			/// </summary>
			public CBasicViewForm View { get { return p_currentView; } set { p_currentView = value; } }
			public void Back() { SwitchToPrevView(); }
		}

		[Fact]
		public void MainFormGoesBackToThePreviousViewAndStaysOnTheFirst()
		{
			using (CTestMainForm form = new CTestMainForm())
			{
				CBasicViewForm first = new CBasicViewForm(), second = new CBasicViewForm();
				form.View = first;
				form.View = second;
				form.Back();
				Assert.Same(first, form.View);
				// Going back from the first view keeps it rather than clearing it.
				form.Back();
				Assert.Same(first, form.View);
			}
		}

		[Fact]
		public void CheckBoxOfBoolAttributeHoldsItsBoxAndWholeText()
		{
			CCEElementDescXmlManager descManager = new CCEElementDescXmlManager("<root><element name=\"SIGN\" root=\"true\">"
				+ "<attr name=\"VISIBLE\" type=\"bool\" /></element></root>");
			CCEBasicElement sign;
			descManager.CreateBasicElement("SIGN", out sign);
			// A bool attribute's control must hold a check box as its first child.
			CheckBox box = (CheckBox)new CCEBasicElementControl(sign).Controls[0].Controls[0];
			using (Graphics grfx = box.CreateGraphics())
				Assert.True(box.Width >= grfx.MeasureString("VISIBLE", box.Font).Width + 13);
		}

		[Fact]
		public void ListViewShowsEveryChildAndUpdatesOrRemovesTheSelectedRow()
		{
			CCEBasicElement root = NewPoiTree();
			CBasicElementListView list = new CBasicElementListView(root);
			using (Show(list))
			{
				Assert.Equal(3, list.Items.Count);
				// Column 0 shows the ID and column 1 the NAME.
				Assert.Equal("Stephansdom", list.Items[0].SubItems[1].Text);
				list.Items[1].Selected = true;
				Assert.Same(Child(root, 1), list.p_selectedElement);

				Child(root, 1).SetAttribute("NAME", "Riesenrad");
				// UpdateSelected re-reads the changed element into its row.
				list.UpdateSelected();
				Assert.Equal("Riesenrad", list.Items[1].SubItems[1].Text);
				list.RemoveSelected();
				// Removing the second row leaves IDs 1 and 3 and clears the selection.
				Assert.Equal(new string[] { "1", "3" }, new string[] { list.Items[0].Text, list.Items[1].Text });
				Assert.Null(list.p_selectedElement);
			}
		}

		[Fact]
		public void ElementDialogSavesOnOkAndClosesWithOk()
		{
			CCEBasicElement poi = Child(NewPoiTree(), 0);
			CCEBasicElementForm dialog = new CCEBasicElementForm(poi);
			Timer timer = new Timer();
			timer.Interval = 200;
			// Ticks run inside ShowDialog's modal loop. The timer stops itself first so the edit
			// and the OK click happen once.
			timer.Tick += delegate
			{
				timer.Stop();
				DataControl(dialog.Controls[0], "NAME").Text = "Hofburg";
				foreach (Control ctrl in dialog.Controls)
					if (ctrl is CCEButton && ((CCEButton)ctrl).p_btnType == EButtonType.BT_OK)
						((CCEButton)ctrl).PerformClick();
			};
			timer.Start();
			// OK must both close the dialog with DialogResult.OK and save the edited name.
			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			Assert.Equal("Hofburg", poi.GetAttribute("NAME").p_sValue);
			// The dialog must leave room below the element control.
			Assert.True(dialog.ClientSize.Height > dialog.Controls[0].Bottom);
		}

		[Fact]
		public void AboutBoxNamesParentProductWithCallersVersionAndCopyright()
		{
			using (Form parent = new Form())
			{
				parent.Text = "CityGuide";
				// The title is "About " plus the parent's text.
				CCEFormAbout about = new CCEFormAbout(parent);
				Assert.Equal("About CityGuide", about.Text);
				Assert.Equal("CityGuide\r\nVersion " + typeof(ElementViewTests).Assembly.GetName().Version + "\r\n(c) a caller",
					AppHarness.Field<Label>(about, "m_labProduct").Text);
				Assert.NotNull(AppHarness.Field<PictureBox>(about, "m_picLogo").Image);
			}
		}

		[Fact]
		public void BlockListShowsRowsOfDefaultHeightAroundTheSelection()
		{
			CBlockListControl list = new CBlockListControl();
			list.Size = new Size(200, 150);
			using (Show(list))
			{
				foreach (string sText in new string[] { "one", "two", "three", "four" })
					list.Add(sText);
				list.p_nSelected = 1;
				// Rows default to 20 pixels, while the shown selected item must be 18 pixels high.
				Assert.Equal(20, list.p_nItemHeight);
				Assert.Equal("two", list.p_selItem.Text);
				Assert.True(list.p_selItem.Visible);
				Assert.Equal(18, list.p_selItem.Height);

				// rows shown around an earlier selection go away when a distant row is selected
				for (int i = 0; i < 20; i++)
					list.Add("more " + i);
				list.p_nSelected = 20;
				Assert.True(list.p_selItem.Visible);
				// Selecting row 20 must hide the row control that was shown around the earlier
				// selection.
				Assert.False(list.p_selItem.Parent.Controls[1].Visible);

				// a cleared list selects nothing among its new rows
				list.p_nSelected = 1;
				list.Clear();
				foreach (string sText in new string[] { "one", "two", "three" })
					list.Add(sText);
				// Clear must drop the selection, so the new rows have none.
				Assert.Null(list.p_selItem);
			}
		}

		[Fact]
		public void UserDefinedButtonIsNoOkButtonAndImageButtonPaintsItsNewSize()
		{
			CCEButton button = new CCEButton();
			// A button made without a type has no dialog result and no text.
			Assert.Equal(DialogResult.None, button.DialogResult);
			Assert.Equal("", button.Text);

			CImageButton imageButton = new CImageButton();
			using (Show(imageButton))
			{
				imageButton.Size = new Size(60, 40);
				imageButton.Refresh();
				// After a resize and Refresh, the offscreen bitmap must match the new client size.
				Assert.Equal(imageButton.ClientSize, AppHarness.Field<Bitmap>(imageButton, "m_bmpOffscreen").Size);
			}
		}

		[Fact]
		public void WrapBreaksBeforeALastWordThatDoesNotFitAndEmptyTextKeepsItsBox()
		{
			using (Bitmap bmp = new Bitmap(10, 10))
			using (Graphics grfx = Graphics.FromImage(bmp))
			{
				Font font = new Font(FontFamily.GenericSansSerif, 10);
				// The width fits "Stephansdom " plus 2 pixels, so "Prater" must wrap onto a second
				// line.
				int nWidth = (int)grfx.MeasureString("Stephansdom ", font).Width + 2;
				CWordWrap wrap = new CWordWrap(grfx, font);
				Assert.Equal(2, wrap.WrapText("Stephansdom Prater", new Size(nWidth, 100)).Split('\n').Length);
				wrap.WrapText("", new Size(200, 40));
				// Empty text leaves p_size at the size that was asked for.
				Assert.Equal(new Size(200, 40), wrap.p_size);
			}
		}

		[Fact]
		public void MenuItemListHandsOutItsMenuItems()
		{
			CCEMenuItemList items = new CCEMenuItemList();
			items.Add(new MenuItem("New"));
			items.Add(new MenuItem("Delete"));
			MenuItem first, second, end;
			items.GetFirst(out first);
			items.GetNext(out second);
			items.GetNext(out end);
			// GetNext after the last item gives null.
			Assert.Equal(new object[] { "New", "Delete", null }, new object[] { first.Text, second.Text, end });
		}
	}
}
