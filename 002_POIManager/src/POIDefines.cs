/*
 * Shared declarations for the POI views: the list click delegate, the view IDs, and the interfaces
 * through which views read settings and ask the main menu to switch views or exit.
 */
using System;

namespace POIManager
{
    #region Delegates

    public delegate void ClickSelItem(CE.Form.ExtendedControl.CBasicListItemControl ctrl);

    #endregion

    #region Enums

    /// <summary>
    /// Each view passes its value to the base view constructor, and CViewSelectPoi reads
    /// prevView.p_nId back as this enum to tell which view it came from.
    /// </summary>
    public enum EPMViewId
    {
        ViewCurrentPoi = 0,
        ViewSelectPoi = 1,
        ViewDetailPoi = 2,
        ViewCategoryList = 3
    }

    #endregion

    #region Interfaces

    public interface IMainSetting
    {
        /// <summary>
        /// Looked up by names such as AUDIO&gt;VOLUME; CViewDetailPoi casts the result to
        /// CCEIntAttribute.
        /// </summary>
        CE.Element.Attribute.CCEAttribute GetSetting(string sName);
    }

    public interface IMainMenuHandler
    {
        void OnMenuAppExit(object sender, System.EventArgs evtArg);
        void OnMenuOk(object sender, System.EventArgs evtArg);
        void OnMenuClose(object sender, System.EventArgs evtArg);
        void OnMenuExit(object sender, System.EventArgs evtArg);
        void OnMenuCancel(object sender, System.EventArgs evtArg);
        void OnMenuContinue(object sender, System.EventArgs evtArg);
        void OnMenuBack(object sender, System.EventArgs evtArg);
        void OnMenuShowCurrentPoi(object sender, System.EventArgs evtArg);
        void OnMenuShowSelectPoi(object sender, System.EventArgs evtArg);
        void OnMenuShowDetailPoi(object sender, System.EventArgs evtArg, CE.Element.BasicElement.CCEBasicElement element);
        /// <summary>
        /// Both parameters are ref so the handler can hand back the chosen category; CViewSelectPoi
        /// passes its m_selCategory field here.
        /// </summary>
        void OnMenuShowCategoryList(object sender, System.EventArgs evtArg, ref CE.Element.Attribute.CCEAttribute attrCatId, ref CE.Element.BasicElement.CCEBasicElement selCategory);
    }

    #endregion
}
