/*
 * Shows the categories returned by CPMDatabase.SearchCategory in a list and lets the user pick
 * one. The list control pulls rows through ExistItem and GetItemText, which read the open data
 * reader only as far as the requested index and cache each row as a CATEGORY child of m_elemRoot.
 * OK, or a click on an item, passes the chosen element to the caller's p_selElement, and
 * OnLeaveForm closes the reader.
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
    [CE.PriroTec.InfoAttribute.aClass("CViewCategoryList")]
    [CE.PriroTec.InfoAttribute.aAuthor("Max Mustermann")]
    public class CViewCategoryList : CPMBasicView, IBasicListControlItemAgent
    {
        #region CPMBasicView - Overrides

        private CPMListDbControl m_lstCat = null;
        private CCEBasicElement m_elemRoot = null;
        private CCEElementDescManager m_elemDescManager = null;

        /// <summary>
        /// Target element supplied by the caller; OnBtnOk copies the chosen category into it.
        /// </summary>
        private CCEBasicElement m_selElement = null;
        public CCEBasicElement p_selElement { get { return m_selElement; } set { m_selElement = value; } }

        public CViewCategoryList(IMainMenuHandler menuHandler, CCEBasicElement element, CPMDatabase pmDatabase, CCEElementDescManager elemDescManager, CCEElementViewDesc elemViewDesc)
            : base(menuHandler, null, element, pmDatabase, new EButtonType[] { EButtonType.BT_CANCEL, EButtonType.BT_OK }, elemViewDesc, (int)EPMViewId.ViewCategoryList)
        {
            m_elemDescManager = elemDescManager;
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            //Filter
            m_lstCat = new CPMListDbControl(this);
            m_lstCat.p_nItemHeight = CPMDefinition.c_nItemHeightCatList;
            // Clicking an item confirms it at once through OnBtnOk.
            m_lstCat.EventClickSelItem += EventHandler_ClickSelItem;
            Controls.Add(m_lstCat);
        }

        protected override void UpdateControlPosition()
        {
            base.UpdateControlPosition();

            if (m_lstCat != null)
            {
                // The list starts 3 pixels below the element panel and its height makes its bottom
                // edge land at c_nMainCtrlHeight; a panel at Y 40 with height 60 puts the list at
                // Y 103.
                m_lstCat.Location = new Point(CPMDefinition.c_nMainCtrlLeft, m_panelElement.Location.Y + m_panelElement.Size.Height + 3);
                m_lstCat.Size = new Size(CPMDefinition.c_nMainCtrlWidth, CPMDefinition.c_nMainCtrlHeight - m_lstCat.Location.Y);
            }
        }

        protected override void InitializeData(CE.Form.CBasicViewForm prevView)
        {
            base.InitializeData(prevView);

            int nSel = 0;
            // Reuses the list's current selection index, so returning to the view keeps the
            // selection.
            if (m_lstCat != null) nSel = m_lstCat.p_nSelected;

            //Search
            SearchData(nSel);
        }

        private void SearchData(int nSel)
        {
            // A fresh root is created below, so rows cached from an earlier search are dropped and
            // reloaded from the new reader.
            m_dataReader = null;

            //Create Root-Element
            m_elemDescManager.CreateBasicElement("CAT_LIST", out m_elemRoot);

            //Search-Data start
            if (m_pmDatabase != null)
            {
                // Only opens the reader; rows are read later by ExistItem. Without a database the
                // reader stays null and the list stays empty.
                m_dataReader = m_pmDatabase.SearchCategory();

                //Selection
                if (nSel >= 0) m_lstCat.p_nSelected = nSel;
                else
                {
                    // A negative index is replaced by 0.
                    m_lstCat.p_nSelected = 0;
                }
            }
        }

        #endregion

        #region IBasicListControlItemAgent Member

        /// <summary>
        /// Reports whether row nIndex exists, reading more rows first when needed. Example: with 3
        /// rows cached, a request for index 5 reads until 6 rows are cached or the reader runs out,
        /// then returns whether 5 is below the count.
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
                    m_elemDescManager.CreateBasicElement("CATEGORY", out elemItem);
                    if (elemItem != null)
                    {
                        int nFieldCount = m_dataReader.FieldCount;
                        // Every column becomes an attribute named after the column, holding the
                        // trimmed string of its value.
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

            // ExistItem loads the row if needed; past the end both outputs stay null.
            if (ExistItem(nIndex) == false) return;

            CCEBasicElement elemItem = (CCEBasicElement)m_elemRoot.p_childElementList[nIndex];
            if (elemItem != null)
            {
                this.FillArrText(elemItem, out arrText);
                // The element itself becomes the item's tag, which OnBtnOk reads back through
                // p_selItem.
                objTag = elemItem;
            }

            return;
        }

        /// <summary>
        /// Fills the two display lines from NAME and INFO; if either read throws, the exception is
        /// swallowed and arrText keeps whatever was set before it.
        /// </summary>
        private void FillArrText(CCEBasicElement elemCat, out string[] arrText)
        {
            arrText = null;
            if (elemCat == null) return;

            try
            {
                arrText = new string[2];

                arrText[0] = elemCat.p_attrList.GetAt("NAME").p_sValue;
                arrText[1] = elemCat.p_attrList.GetAt("INFO").p_sValue;
            }
            catch
            {
            }
        }

        #endregion

        #region EventHandler ClickSelItem

        private void EventHandler_ClickSelItem(CBasicListItemControl ctrl)
        {
            OnBtnOk(null, null);
        }

        #endregion

        #region EventHandler OnBtnOk

        protected override void OnBtnOk(object sender, EventArgs evtArg)
        {
            // Copies only when an item is selected and a target was given; base.OnBtnOk runs in
            // every case.
            if ((m_lstCat.p_selItem != null) && (m_selElement != null))
            {
                CCEBasicElement elem = (CCEBasicElement)m_lstCat.p_selItem.p_tag;
                if (elem != null) m_selElement.SetAttribute(elem);
            }

            base.OnBtnOk(sender, evtArg);
        }

        #endregion

        #region EventHandler OnLeaveForm

        /// <summary>
        /// Close on a null reader throws, and the empty catch absorbs that too, so this also works
        /// when no search has run.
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
