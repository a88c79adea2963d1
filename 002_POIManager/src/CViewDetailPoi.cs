/*
 * Shows one POI's details with a back button and an audio panel for playing or recording a sound
 * file kept per POI. CreateAudioControl builds the panel and applies buffer size, volume and
 * record time from IMainSetting. OnEnterForm points the panel at a file in a folder named after
 * the POI's ID, and OnBtnBack stops the audio before leaving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CE.Form;
using CE.Form.ExtendedControl;
using CE.Element.Attribute;
using CE.Element.BasicElement;
using CE.PriroTec.Navigation;
using CE.PriroTec.Localization;
using CE.PriroTec.Logging;

namespace POIManager
{
    [CE.PriroTec.InfoAttribute.aClass("CViewDetailPoi")]
    [CE.PriroTec.InfoAttribute.aAuthor("Max Mustermann")]
    public class CViewDetailPoi : CPMBasicView
    {
        #region CPMBasicView-Overrides

        protected CAudioPanel m_audioPanel = null;

        public CViewDetailPoi(IMainMenuHandler menuHandler, IMainSetting mainSetting, CCEBasicElement element, CPMDatabase pmDatabase, CCEElementViewDesc elemPoiViewDesc)
            : base(menuHandler, mainSetting, element, pmDatabase, new EButtonType[] { EButtonType.BT_BACK }, elemPoiViewDesc, (int)EPMViewId.ViewDetailPoi)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            CreateAudioControl();
        }

        private void CreateAudioControl()
        {
            // This also runs again when the view gets another element, so the old panel goes first.
            if (m_audioPanel != null) m_audioPanel.Dispose();
            m_audioPanel = new CAudioPanel();
            m_audioPanel.BackColor = Color.FromArgb(CPMDefinition.c_rgbButtonBg);
            m_audioPanel.p_pointOrigin = new Point(CPMDefinition.c_nAudioPanelX, CPMDefinition.c_nAudioPanelY);
            m_audioPanel.p_sizeFull = new Size(CPMDefinition.c_nAudioPanelWidth, CPMDefinition.c_nAudioPanelHeight);
            try
            {
                // A missing setting or a failed cast is logged, and the panel is still added with
                // the values set before the failure.
                CCEIntAttribute bufferSize = (CCEIntAttribute)m_mainSetting.GetSetting("AUDIO>PLAY_BUFFERSIZE");
                m_audioPanel.p_nPlayBufferSize = bufferSize.p_nValue;

                CCEIntAttribute volSetting = (CCEIntAttribute)m_mainSetting.GetSetting("AUDIO>VOLUME");
                // One volume setting is used for both channels.
                m_audioPanel.p_nVolLeftPerc = (ushort)volSetting.p_nValue;
                m_audioPanel.p_nVolRightPerc = (ushort)volSetting.p_nValue;

                CCEIntAttribute recordTime = (CCEIntAttribute)m_mainSetting.GetSetting("AUDIO>RECORD_TIME");
                m_audioPanel.p_nRecordTime = (ushort)recordTime.p_nValue;
            }
            catch (Exception ex)
            {
                CCEGlobLogging.p_logMan.Write(this, ex);
            }

            Controls.Add(m_audioPanel);
        }

        protected override void UpdateControlPosition()
        {
            base.UpdateControlPosition();

            SetPosAudioPanel();
        }

        protected void SetPosAudioPanel()
        {
            if (this.m_audioPanel != null)
            {
                // Reapplies the fixed position and size on every layout pass.
                m_audioPanel.Location = new Point(CPMDefinition.c_nAudioPanelX, CPMDefinition.c_nAudioPanelY);
                m_audioPanel.Size = new Size(CPMDefinition.c_nAudioPanelWidth, CPMDefinition.c_nAudioPanelHeight);
            }
        }

        public override void OnEnterForm(CBasicViewForm prevView)
        {
            base.OnEnterForm(prevView);

            if (m_audioPanel != null)
            {
                // The ID as text names the POI's own media folder.
                CCEAttribute attrId = p_element.GetAttribute("ID");

                //Media-Dir sicherstellen
                string sMediaDir = String.Format("{0}\\{1}\\{2}", CCEMainForm.p_sAppFolder_S, CPMDefinition.c_sAudioFolder, attrId.p_sValue);
                // For ID 17 this gives <app folder>\<audio folder>\17\<default file name>.
                string sMediaFile = String.Format("{0}\\{1}", sMediaDir, CPMDefinition.c_sAudioDefaultFilename);

                // CreateDirectory also creates missing parent folders, so the whole path exists
                // before the panel gets the file name.
                if (!Directory.Exists(sMediaDir)) Directory.CreateDirectory(sMediaDir);
                m_audioPanel.p_sFilename = sMediaFile;
            }
        }

        protected override void OnBtnBack(object sender, EventArgs evtArg)
        {
            // Stops playback or recording before the view is left, so the audio does not keep
            // running afterwards.
            m_audioPanel.StopAudio();

            base.OnBtnBack(sender, evtArg);
        }

        #endregion
    }
}
