/*
 * Shows the current POI element with exit, search, detail, navigate and get-coordinate buttons,
 * and swaps the element panel for a no-data label while the element's ID is negative. Navigate
 * hands the POI's coordinates to CNckNavigation, or its address when a coordinate is invalid.
 * Get-coordinate reads the current GPS position, turns it into an address, writes both to the
 * database and then into the shown element. Exit, search and detail are passed on to the
 * IMainMenuHandler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CE.Form;
using CE.Form.ExtendedControl;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.Logging;
using CE.PriroTec.Navigation;
using CE.PriroTec.Localization;

namespace POIManager
{
    public class CViewCurrentPoi : CPMBasicView
    {
        #region Member Variables

        /// <summary>
        /// Shown instead of the element panel while no POI is set; null otherwise.
        /// </summary>
        private CMultiLineLabel m_labNoData = null;

        //from Main
        private CNckNavigation m_nckNavigation;

        #endregion

        public CViewCurrentPoi(IMainMenuHandler menuHandler, CCEBasicElement element, CPMDatabase pmDatabase, CCEElementViewDesc elemPoiViewDesc, CNckNavigation nckNavigation)
            : base(menuHandler, null, element, pmDatabase, new EButtonType[] { EButtonType.BT_EXIT, EButtonType.BT_SEARCH, EButtonType.BT_DETAIL, EButtonType.BT_NAVIGATE, EButtonType.BT_GETCOORD }, elemPoiViewDesc, (int)EPMViewId.ViewCurrentPoi)
        {
            m_nckNavigation = nckNavigation;
        }

        #region InitializeData

        protected override void InitializeData(CBasicViewForm prevView)
        {
            base.InitializeData(prevView);

            //Elementdaten prüfen
            CCEIntAttribute attr = (CCEIntAttribute)m_element.p_attrList.GetAt("ID");

            //Aktuelle Position wurde eingegeben oder nicht
            if (attr.p_nValue < 0)
            {
                //remove main panel
                if (m_panelElement != null) Controls.Remove(m_panelElement);
                // Removing the old label first keeps repeated calls from stacking labels.
                if (m_labNoData != null) Controls.Remove(m_labNoData);

                //keine POI vorhanden
                m_labNoData = new CMultiLineLabel();
                m_labNoData.ForeColor = Color.FromArgb(CPMDefinition.c_rgbText);
                m_labNoData.Font = CPMDefinition.c_fntTitle;
                m_labNoData.Size = new Size(CPMDefinition.c_nMainCtrlWidth, 50);
                m_labNoData.Text = CCEGlobMultiLanguage.p_ml.Text("^MOBPOI_NoData");
                Controls.Add(m_labNoData);
            }
            else
            {
                //no data label destroy
                if (m_labNoData != null)
                {
                    Controls.Remove(m_labNoData);
                    m_labNoData = null;
                }

                //add main panel
                if (m_panelElement != null)
                {
                    // The panel may still be present, or may have been removed by an earlier
                    // no-data pass; the check keeps it from being added twice.
                    if (Controls.Contains(m_panelElement) == false) Controls.Add(m_panelElement);
                }
            }
        }

        #endregion

        #region UpdateControlPosition

        protected override void UpdateControlPosition()
        {
            base.UpdateControlPosition();

            // The label exists only in the no-data case and is placed at the main control area's
            // top-left corner.
            if (m_labNoData != null) m_labNoData.Location = new Point(CPMDefinition.c_nMainCtrlLeft, CPMDefinition.c_nMainCtrlTop);
        }

        #endregion

        #region OnBtnExit

        protected override void OnBtnExit(object sender, EventArgs evtArg)
        {
            // Exit closes the whole application through the menu handler.
            if (m_menuHandler != null) m_menuHandler.OnMenuAppExit(sender, evtArg);
        }

        #endregion

        #region OnBtnNavigation

        protected override void OnBtnNavigation(object sender, EventArgs evtArg)
        {
            bool bNavigationStarted = false;

            try
            {
                if (m_nckNavigation != null)
                {
                    // A failed cast or attribute lookup throws into the empty catch below, leaving
                    // bNavigationStarted false.
                    CCEFloatAttribute attrCoordX = (CCEFloatAttribute)p_element.GetAttribute("COORD_X");
                    CCEFloatAttribute attrCoordY = (CCEFloatAttribute)p_element.GetAttribute("COORD_Y");

                    //Coord valid -> route to coord
                    if (attrCoordX.IsValid && attrCoordY.IsValid)
                    {
                        // Both X and Y must be valid; one invalid value sends the route to the
                        // address branch instead.
                        CCoordinate gpsCur = new CCoordinate(attrCoordX.p_fValue, attrCoordY.p_fValue);
                        bNavigationStarted = m_nckNavigation.NavigateTo(gpsCur);
                    }
                    else //Coord invalid -> route to address
                    {
                        CCountryAttribute countryAttr = (CCountryAttribute)p_element.GetAttribute("ADDRESS>COUNTRY");

                        CAddress addrCur = new CAddress(
                            countryAttr.p_nValue,
                            p_element.GetAttribute("ADDRESS>CITY").p_sValue,
                            p_element.GetAttribute("ADDRESS>POSTALCODE").p_sValue,
                            p_element.GetAttribute("ADDRESS>STREET").p_sValue,
                            p_element.GetAttribute("ADDRESS>HNUMBER").p_sValue);
                        bNavigationStarted = m_nckNavigation.NavigateTo(addrCur);
                    }
                }
            }
            catch
            {
            }

            // Shows the error for every failure: no navigation object, an exception, or NavigateTo
            // returning false.
            if (bNavigationStarted == false) MessageBox.Show(CCEGlobMultiLanguage.p_ml.Text("^ERR_START_NAVI"));
        }

        #endregion

        #region OnBtnGetCoord

        protected override void OnBtnGetCoord(object sender, EventArgs evtArg)
        {
            bool bSuccess = false;

            try
            {
                if (m_nckNavigation != null)
                {
                    //Aktuelle Koordinate holen
                    if (m_nckNavigation.EnsureNckRegistration() == true)
                    {
                        //GPS-Koordinaten holen
                        CCoordinate gpsCur = null;
                        CAddress addrCur = null;
                        // Runs only after EnsureNckRegistration returned true; otherwise nothing
                        // changes and the error message appears.
                        m_nckNavigation.GetCurrentGps(out gpsCur);

                        // Because of &&, UpdatePoi runs only after the reverse lookup succeeded,
                        // and the element below is changed only after the database update
                        // succeeded, so the screen and the database get the same values.
                        if (m_nckNavigation.WGS84ToAddress(gpsCur, out addrCur) == true &&
                            m_pmDatabase.UpdatePoi((CCEIntAttribute)p_element.GetAttribute("ID"), gpsCur, addrCur) == true)
                        {
                            CCEFloatAttribute attrCoordX = (CCEFloatAttribute)p_element.GetAttribute("COORD_X");
                            CCEFloatAttribute attrCoordY = (CCEFloatAttribute)p_element.GetAttribute("COORD_Y");
                            CCountryAttribute countryAttr = (CCountryAttribute)p_element.GetAttribute("ADDRESS>COUNTRY");
                            countryAttr.p_nValue = addrCur.p_nCountry;

                            p_element.GetAttribute("ADDRESS>CITY").p_sValue = addrCur.p_sCity;
                            p_element.GetAttribute("ADDRESS>POSTALCODE").p_sValue = addrCur.p_sPostalCode;
                            p_element.GetAttribute("ADDRESS>STREET").p_sValue = addrCur.p_sStreet;
                            p_element.GetAttribute("ADDRESS>HNUMBER").p_sValue = addrCur.p_sHousenumber;

                            attrCoordX.p_fValue = gpsCur.p_fXCoord;
                            attrCoordY.p_fValue = gpsCur.p_fYCoord;

                            // Redraws the panel from the changed attributes.
                            m_panelElement.UpdateData();
                            bSuccess = true;
                        }
                    }
                }
            }
            catch
            {
            }

            //Fehler -> Abbruch
            if (bSuccess == false) MessageBox.Show("Adresse konnte nicht ermittelt werden!");
        }

        #endregion

        #region OnBtnSearch

        protected override void OnBtnSearch(object sender, EventArgs evtArg)
        {
            // Opens the POI selection view through the menu handler.
            if (m_menuHandler != null) m_menuHandler.OnMenuShowSelectPoi(sender, evtArg);
        }

        #endregion

        #region OnBtnDetail

        protected override void OnBtnDetail(object sender, EventArgs evtArg)
        {
            if (p_element != null)
            {
                CCEIntAttribute attr = (CCEIntAttribute)p_element.GetAttribute("ID");
                // Detail opens only for a set POI, meaning an ID of 0 or more.
                if ((attr.p_nValue >= 0) && (m_menuHandler != null)) m_menuHandler.OnMenuShowDetailPoi(sender, evtArg, p_element);
            }
        }

        #endregion
    }
}
