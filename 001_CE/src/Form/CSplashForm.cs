/*
 * Displays an image stretched over the whole client area, and when given a positive duration,
 * hides itself once after that many milliseconds and tells the agent. The constructor loads the
 * bitmap before it starts the timer. Dispose releases both the timer and the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace CE.Form
{
    public class CSplashForm : CBasicViewForm
    {
        private Timer m_timer = null;
        private Bitmap m_image = null;
        private ISplashFormAgent m_agent = null;

        public CSplashForm(string sImageFilename, int nDuration, ISplashFormAgent agent)
        {
            m_agent = agent;
            // A file that cannot be loaded throws out of the constructor, so no timer is created.
            InitializeBitmap(sImageFilename);
            InitializeTimer(nDuration);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_timer != null) m_timer.Dispose();
                if (m_image != null) m_image.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeBitmap(string sFilename)
        {
            m_image = new Bitmap(sFilename);
        }

        private void InitializeTimer(int nDuration)
        {
            // With zero or a negative duration there is no timer, so the form stays visible until
            // the caller hides it.
            if (nDuration > 0)
            {
                m_timer = new Timer();
                m_timer.Tick += new EventHandler(TimerEventProcessor);
                m_timer.Interval = nDuration;
                m_timer.Enabled = true;
            }
        }

        // Event handling methods

        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // The timer is disabled first so that it fires only once.
            m_timer.Enabled = false;
            Hide();
            if (m_agent != null)
                m_agent.OnSplashHide();
        }

        // Called when the window needs to paint itself.
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Any drawing error is caught, which leaves the background unpainted for that paint.
            try
            {
                if (m_image != null)
                {
                    ImageAttributes ia = new ImageAttributes();
                    // The whole source image is scaled to the client size. For example, a 240x320
                    // image on a 480x640 client is drawn at twice its size.
                    pevent.Graphics.DrawImage(m_image, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height), 0, 0, m_image.Width, m_image.Height, GraphicsUnit.Pixel, ia);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
