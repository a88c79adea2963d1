/*
 * Lists POIs that match the category and name filters in the shown element and lets the user
 * choose one or open its detail. StartSearch opens a new CPMDatabase.SearchPoi reader, and
 * ExistItem and GetItemText pull rows from it only up to the index the list asks for, caching each
 * as a POI child of m_elemRoot. Choosing a category goes through the menu handler, which fills
 * m_selCategory by reference; InitializeData copies it into the element before the search runs
 * again. OK copies the chosen POI and its address into the element given by SetSelElement.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CE.Form.ExtendedControl;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.Navigation;
using CE.PriroTec.Localization;

namespace POIManager
{
    [CE.PriroTec.InfoAttribute.aClass("CViewSelectPoi")]
    [CE.PriroTec.InfoAttribute.aAuthor("Max Mustermann")]
    public class CViewSelectPoi : CPMBasicView, IBasicListControlItemAgent
    {
        #region CPMBasicView - Overrides

        private CPMListDbControl m_lstPoi = null;
        private CCEElementDescManager m_elemDescManager = null;
        private CCEBasicElement m_elemRoot = null;
        /// <summary>
        /// Caller's element, set through SetSelElement; OK writes the chosen POI into it.
        /// </summary>
        private CCEBasicElement m_selElement = null;
        /// <summary>
        /// Filled by the category list through the ref argument in OnButtonClick and read on each
        /// later InitializeData.
        /// </summary>
        private CCEBasicElement m_selCategory = null;

        public CViewSelectPoi(IMainMenuHandler menuHandler, CCEBasicElement element, CPMDatabase pmDatabase, CCEElementDescManager elemDescManager, CCEElementViewDesc elemViewDesc)
            : base(menuHandler, null, element, pmDatabase, new EButtonType[] { EButtonType.BT_BACK, EButtonType.BT_DETAIL, EButtonType.BT_OK }, elemViewDesc, (int)EPMViewId.ViewSelectPoi)
        {
            m_elemDescManager = elemDescManager;
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            //Item-List
            m_lstPoi = new CPMListDbControl(this);
            m_lstPoi.p_nItemHeight = CPMDefinition.c_nItemHeightPoiList;
            m_lstPoi.EventClickSelItem += EventHandler_ClickSelItem;
            Controls.Add(m_lstPoi);
        }

        protected override void UpdateControlPosition()
        {
            base.UpdateControlPosition();

            if (m_lstPoi != null)
            {
                m_lstPoi.Location = new Point(CPMDefinition.c_nMainCtrlLeft, m_panelElement.Location.Y + m_panelElement.Size.Height + 3);
                m_lstPoi.Size = new Size(CPMDefinition.c_nMainCtrlWidth, CPMDefinition.c_nMainCtrlHeight - m_lstPoi.Location.Y);
            }
        }

        protected override void InitializeData(CE.Form.CBasicViewForm prevView)
        {
            //Übernahme der neuen Kategorie in das Element
            CCEBasicElement elemInfo = this.p_element;
            // Passes m_selCategory with the four names shown; this runs before StartSearch below
            // reads CATEGORY_ID from the same element.
            if (m_selCategory != null)
                elemInfo.SetAttribute(m_selCategory, new string[] {
                    "CATEGORY_ID",
                    "ID",
                    "CATEGORY",
                    "NAME" });

            base.InitializeData(prevView);

            int nSel = 0;
            // Keeps the current selection when the view is shown again.
            if (m_lstPoi != null) nSel = m_lstPoi.p_nSelected;

            //wird zurückgeschaltet über den Store-Filter
            EPMViewId id = (EPMViewId)prevView.p_nId;
            switch (id)
            {
                case EPMViewId.ViewCategoryList:
                    {
                        // Coming back from the category list with OK or Cancel starts the new list
                        // at the first item.
                        if (prevView.p_vlState == CE.Form.EViewLeavingState.Cancel || prevView.p_vlState == CE.Form.EViewLeavingState.Ok) nSel = 0;
                        break;
                    }
            }

            //Search
            StartSearch(nSel);
        }

        public override void OnButtonClick(object sender, System.EventArgs evtArg, CBasicAttrControl attrControl)
        {
            if (attrControl.p_attr.p_sName == "CATEGORY")
            {
                CCEAttribute attrCatId = attrControl.GetAttribute();
                // The handler gets both the category attribute and m_selCategory by reference, so
                // it can replace the field that the next InitializeData reads.
                if (m_menuHandler != null) m_menuHandler.OnMenuShowCategoryList(sender, evtArg, ref attrCatId, ref m_selCategory);
            }
        }

        public override void OnTextChanged(object sender, System.EventArgs evtArg, CBasicAttrControl attrControl)
        {
            // Each change of NAME runs the search again from the first item.
            if (attrControl.p_attr.p_sName == "NAME") StartSearch(0);
        }

        private void StartSearch(int nSel)
        {
            //"Datenbankspeicherung vor Suche
            SaveData();

            //DataReader-schliessen
            try
            {
                // Closing a null reader throws into the empty catch, so the first search follows
                // the same path.
                m_dataReader.Close();
            }
            catch (Exception)
            {
            }
            m_dataReader = null;
            // The control and m_elemRoot are both emptied, so rows cached from the old reader are
            // not shown again.
            if (m_lstPoi != null) m_lstPoi.Clear();

            m_elemDescManager.CreateBasicElement("POI_LIST", out m_elemRoot);

            //Start Search
            if (m_pmDatabase != null)
            {
                CCEIntAttribute attrCatId = (CCEIntAttribute)p_element.p_attrList.GetAt("CATEGORY_ID");
                CCEAttribute attrPoiName = p_element.p_attrList.GetAt("NAME");

                // Filters by the element's CATEGORY_ID and NAME; rows are read only later, by
                // ExistItem.
                m_dataReader = m_pmDatabase.SearchPoi(attrCatId, attrPoiName);
                if (nSel >= 0) m_lstPoi.p_nSelected = nSel;
                else
                {
                    m_lstPoi.p_nSelected = 0;
                }
            }
        }

        #endregion

        #region IBasicListControlItemAgent Member

        /// <summary>
        /// Reads rows until index nIndex is cached or the reader is exhausted; a row that does not
        /// become an element is still consumed.
        /// </summary>
        public bool ExistItem(int nIndex)
        {
            bool bReturn = false;

            if ((nIndex < 0) || (m_elemRoot == null)) return false;
            if ((nIndex >= m_elemRoot.p_childElementList.Count) && (m_dataReader != null))
            {
                //Wenn weitere Items nötig sind (maximal nur die, die angezeigt werden müssen)
                while ((nIndex >= m_elemRoot.p_childElementList.Count) && (m_dataReader.Read() == true))
                {
                    CCEBasicElement elemItem = null;
                    m_elemDescManager.CreateBasicElement("POI", out elemItem);
                    if (elemItem != null)
                    {
                        int nFieldCount = m_dataReader.FieldCount;
                        // Column names become attribute names, and values become trimmed strings.
                        for (int i = 0; i < nFieldCount; i++) elemItem.SetAttribute(m_dataReader.GetName(i).ToString(), m_dataReader.GetValue(i).ToString().Trim());
                        m_elemRoot.AddChildElement(elemItem);
                    }
                }
            }
            bReturn = (nIndex < m_elemRoot.p_childElementList.Count);

            return bReturn;
        }

        public void GetItemText(int nIndex, out string[] arrText, out object objTag)
        {
            arrText = null;
            objTag = null;

            if (ExistItem(nIndex) == false) return;

            CCEBasicElement elemItem = (CCEBasicElement)m_elemRoot.p_childElementList[nIndex];
            if (elemItem != null)
            {
                this.FillArrText(elemItem, out arrText);
                objTag = elemItem;
            }

            return;
        }

        /// <summary>
        /// Takes NAME and INFO as the two display lines; exceptions are not caught here and pass to
        /// the caller.
        /// </summary>
        private void FillArrText(CCEBasicElement elemPoi, out string[] arrText)
        {
            arrText = null;
            if (elemPoi == null) return;

            arrText = new string[2];
            arrText[0] = elemPoi.p_attrList.GetAt("NAME").p_sValue;
            arrText[1] = elemPoi.p_attrList.GetAt("INFO").p_sValue;
        }

        #endregion

        #region EventHandler OnBtnOk

        protected override void OnBtnOk(object sender, EventArgs evtArg)
        {
            // With no selected item or no target element this throws into the empty catch,
            // skipping both copies while base.OnBtnOk still runs. The address is loaded after the
            // POI's attributes were copied, so the copied ID decides which address is read.
            try
            {
                //Übernahme des aktuell ausgewählten Elements
                m_selElement.SetAttribute((CCEBasicElement)m_lstPoi.p_selItem.p_tag);

                //Übernahme des aktuell ausgewählten Address
                this.SetAddressData(m_selElement);
            }
            catch
            {
            }

            base.OnBtnOk(sender, evtArg);
        }

        #endregion

        #region EventHandler ClickSelItem

        private void EventHandler_ClickSelItem(CBasicListItemControl ctrl)
        {
            OnBtnOk(null, null);
        }

        #endregion

        #region SelElement

        /// <summary>
        /// Only the reference is stored; the caller holds the same object, so the changes OK makes
        /// are visible to it.
        /// </summary>
        public void SetSelElement(ref CCEBasicElement selElement)
        {
            m_selElement = selElement;
        }

        #endregion

        #region SetAddressData

        private void SetAddressData(CCEBasicElement element)
        {
            if (element == null) return;

            //Address-Subelement auslesen/erstellen
            CCEBasicElement elemAddress = null;
            // Reuses the first existing ADDRESS child or creates one, so there is always a child
            // to fill.
            element.p_childElementList.GetFirst(out elemAddress, "ADDRESS");
            if (elemAddress == null)
            {
                m_elemDescManager.CreateBasicElement("ADDRESS", out elemAddress);
                element.AddChildElement(elemAddress);
            }

            //Daten aus der Address-Table übernehmen
            bool bFound = false;
            CCEIntAttribute attr = (CCEIntAttribute)element.GetAttribute("ID");
            if (attr != null)
            {
                // Only the first row is used, and the reader is closed whether or not a row was
                // found.
                IDataReader dr = m_pmDatabase.SearchAddress(attr);
                if ((dr != null) && (dr.Read() == true))
                {
                    int nFieldCount = dr.FieldCount;
                    for (int i = 0; i < nFieldCount; i++) elemAddress.SetAttribute(dr.GetName(i).ToString(), dr.GetValue(i).ToString().Trim());
                    dr.Close();
                    bFound = true;
                }
                else if (dr != null)
                    dr.Close();
            }

            if (bFound == false)
            {
                // With no row or no ID, the address child is reset to defaults, so an existing
                // child does not keep its earlier values.
                elemAddress.SetDefaultValue();
            }
        }

        #endregion

        #region EventHandler OnBtnDetail

        protected override void OnBtnDetail(object sender, EventArgs evtArg)
        {
            try
            {
                // Failures, such as no selected item, are swallowed and the detail view is not
                // opened.
                CCEBasicElement elem = (CCEBasicElement)m_lstPoi.p_selItem.p_tag;

                //Address-Daten auslesen
                this.SetAddressData(elem);

                //Detailansicht
                if (m_menuHandler != null) m_menuHandler.OnMenuShowDetailPoi(sender, evtArg, elem);
            }
            catch
            {
            }
        }

        #endregion

        #region EventHandler OnLeaveForm

        /// <summary>
        /// Releases the reader when the view is left; a null reader throws into the empty catch.
        /// </summary>
        public override void OnLeaveForm()
        {
            //DataReader-schliessen
            try
            {
                m_dataReader.Close();
            }
            catch (Exception)
            {
            }
            m_dataReader = null;
        }

        #endregion
    }
}
