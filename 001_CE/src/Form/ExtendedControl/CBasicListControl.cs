/*
 * Wraps a CBasicListAreaControl with a column of image buttons on the right that move the
 * selection up or down, and keeps the selected index. Setting p_nSelected checks the index with
 * the item agent and, if the item exists, asks the area to rebuild its rows around it. The control
 * passes itself to the area as event agent, so row clicks come back to OnClickListControlItem.
 * Holding a button starts a timer that repeats the step, first after a long delay and then at a
 * short interval, until release. Size, row height and image changes all end in UpdatePosition,
 * which lays out the area and the buttons again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
    [ aClass( "CBasicListControl" )]
    [ aAuthor("John Sample")]
    public class CBasicListControl : CBasicControl, IBasicListControlEventAgent
    {
        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public CBasicListControl( IBasicListControlItemAgent itemAgent )
        {
            m_itemAgent = itemAgent;

            // The area control is built before the buttons, and the colour and font properties
            // below rely on it existing.
            this.Initialize();
        }

        /// <summary>
        /// Created on the first button press and reused after that.
        /// </summary>
        private Timer m_timerAutoScroll = null;
        private bool m_bAutoScrollDirUp = true;

        /// <summary>
        /// Milliseconds: the first repeat of a held button waits 1000, each later repeat 100.
        /// </summary>
        private int m_nTimeAutoScrollStart = 1000;
        private int m_nTimeAutoScroll = 100;
        
        /// <summary>
        /// Layout in pixels: the gap between list and buttons, the button width and height, and the
        /// vertical gap below the up button.
        /// </summary>
        private int m_nHorzSpaceScrollbar = 2;
        private int m_nScrollbarWidth = 10;
        private int m_nScrollbarHeight = 10;
        private int m_nVertSpaceButton = 3;
        
        /// <summary>
        /// The up button sits at the top and the down button at the bottom, with a second down
        /// button just below up. Both down buttons share one image and the same handlers.
        /// </summary>
        private CImageButton m_btnUp = null;
        private CImageButton m_btnDown = null;
        private CImageButton m_btnDownAbove = null;
        
        public Bitmap p_imageButtonUp
        {
            get {
                    if (m_btnUp != null)
                        return m_btnUp.p_image;
                    else
                        return null;
                }
            set
            {
                if (m_btnUp != null)
                {
                    m_btnUp.p_image = value;
                    // The bar only grows to the larger image and never shrinks; no image leaves
                    // it as it is.
                    if (value == null) return;
                    // Example: a 16 by 12 image on the default 10 by 10 bar makes the bar 16 by
                    // 12, and a later 8 by 8 image leaves it at 16 by 12.
                    m_nScrollbarWidth = Math.Max( m_nScrollbarWidth, m_btnUp.p_image.Width );
                    m_nScrollbarHeight = Math.Max( m_nScrollbarHeight, m_btnUp.p_image.Height );
                    UpdatePosition();
                }
            }
        }
        public Bitmap p_imageButtonDown
        {
            get {
                if (m_btnDown != null)
                    return m_btnDown.p_image;
                else
                    return null;
            }
            set
            {
                if (m_btnDown != null)
                {
                    m_btnDown.p_image = value;
                    // The second down button is created together with the first, so it exists
                    // whenever m_btnDown does.
                    m_btnDownAbove.p_image = value;

                    if (value == null) return;
                    m_nScrollbarWidth = Math.Max( m_nScrollbarWidth, m_btnDown.p_image.Width );
                    m_nScrollbarHeight = Math.Max( m_nScrollbarHeight, m_btnDown.p_image.Height );
                    UpdatePosition();
                }
            }
        }

        private CBasicListAreaControl m_areaControl = null;
        /// <summary>
        /// Before the area exists the height reads as 20, which is the value CreateItemControl
        /// passes to the area constructor.
        /// </summary>
        public int p_nItemHeight
        {
            get
            {
                if (m_areaControl != null)
                    return m_areaControl.p_nItemHeight;
                else
                    return 20;
            }
            set
            {
                if (m_areaControl != null)
                {
                    // The area relayouts and recentres its rows, then UpdatePosition places the
                    // area and the buttons.
                    m_areaControl.p_nItemHeight = value;
                    UpdatePosition();
                }
            }
        }

        public Color p_backColorItem { get { return m_areaControl.p_backColorItem; } set { m_areaControl.p_backColorItem = value; } }
        public Color p_backColorSelItem { get { return m_areaControl.p_backColorSelItem; } set { m_areaControl.p_backColorSelItem = value; } }
                        
        public Color p_foreColorItem { get { return m_areaControl.p_foreColorItem; } set { m_areaControl.p_foreColorItem = value; } }
        public Color p_foreColorSelItem { get { return m_areaControl.p_foreColorSelItem; } set { m_areaControl.p_foreColorSelItem = value; } }

        public Font p_fontItem { get { return m_areaControl.p_fontItem; } set { m_areaControl.p_fontItem = value; } }
        public Font p_fontSmallItem { get { return m_areaControl.p_fontSmallItem; } set { m_areaControl.p_fontSmallItem = value; } }
        
        /// <summary>
        /// Gibt das ausgewählte Elemnent an. Bei der Gleichsetzung
        /// wird das Element an der entsprechenden Stelle positioniert.
        /// </summary>
        private Int32 m_nSelected = -1;
        /// <summary>
        /// -1 means nothing is selected. The setter ignores negative indexes, indexes the agent
        /// reports as missing, and any value while there is no agent, so stepping past either end
        /// keeps the selection. For example, at 0 the up button tries -1, which is rejected, so 0
        /// stays.
        /// </summary>
        public Int32 p_nSelected
        {
            get { return m_nSelected; }
            set
            {
                if (this.m_areaControl != null)
                {
                    if (m_itemAgent != null)
                    {
                        if (value >= 0 && m_itemAgent.ExistItem( value ))
                        {
                            this.m_nSelected = value;
                            // The area rebuilds its rows with the new index in the middle, and
                            // Refresh repaints at once.
                            this.m_areaControl.MoveItemControls( m_nSelected );
                            Refresh();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The row currently drawn as selected, or null when there is no area.
        /// </summary>
        public CBasicListItemControl p_selItem { get { if (m_areaControl != null) return m_areaControl.p_selItemControl; else return null; } }
        
        private IBasicListControlItemAgent m_itemAgent = null;
        
        /// <summary>
        /// Gibt die Hintergrundfarbe an.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The area gets the same colour so the space around the rows matches the control.
                base.BackColor = value;

                if (m_areaControl != null)
                    m_areaControl.BackColor = this.BackColor;
            }
        }
        
        public override bool p_bTransparent
        {
            set
            {
                // The area is kept in step with this control's transparency setting.
                base.p_bTransparent = value;

                if (this.m_areaControl != null)
                    this.m_areaControl.p_bTransparent = value;
            }
        }

        private void Initialize()
        {
            this.CreateItemControl();

            this.CreateScrollbar();
        }

        private void CreateItemControl()
        {
            if (m_areaControl == null)
                m_areaControl = new CBasicListAreaControl( this.ClientSize.Width - m_nScrollbarWidth - m_nHorzSpaceScrollbar, this.p_nItemHeight, this, m_itemAgent );
            SetPositionItemControl();
            this.Controls.Add( m_areaControl );
        }

        private void CreateScrollbar()
        {
            m_btnUp = new CImageButton();
            m_btnDown = new CImageButton();
            m_btnDownAbove = new CImageButton();

            if (m_btnUp != null)
            {
                m_btnUp.MouseDown += new MouseEventHandler( this.OnBtnUpMouseDown );
                m_btnUp.MouseUp += new MouseEventHandler( this.OnBtnUpMouseUp );

                this.Controls.Add( m_btnUp );
            }
            if (m_btnDown != null && m_btnDownAbove != null)
            {
                m_btnDown.MouseDown += new MouseEventHandler( this.OnBtnDownMouseDown );
                m_btnDown.MouseUp += new MouseEventHandler( this.OnBtnDownMouseUp );

                this.Controls.Add( m_btnDown );

                // The second down button uses the same handlers as the first, so either one steps
                // and auto-repeats downward.
                m_btnDownAbove.MouseDown += new MouseEventHandler( this.OnBtnDownMouseDown );
                m_btnDownAbove.MouseUp += new MouseEventHandler( this.OnBtnDownMouseUp );

                this.Controls.Add( m_btnDownAbove );
            }

            // Places the buttons once for the initial client size; later resizes do it again
            // through UpdatePosition.
            SetPositionScrollbar();
        }

        private void SetPositionItemControl()
        {
            if (m_areaControl != null)
            {
                m_areaControl.Location = new Point( 0, 0 );
                // The area fills the full client height and the width left of the buttons. For
                // example, a width of 200 with a 10 pixel bar and a 2 pixel gap gives 188.
                m_areaControl.Size = new Size( this.ClientSize.Width - m_nScrollbarWidth - m_nHorzSpaceScrollbar, this.ClientSize.Height );
            }
        }

        private void SetPositionScrollbar()
        {
            if (this.m_btnUp != null)
            {
                m_btnUp.Location = new Point( this.ClientSize.Width - m_nScrollbarWidth, 0 );
                m_btnUp.Size = new Size( m_nScrollbarWidth, m_nScrollbarHeight );
            }

            if (m_btnDown != null && m_btnDownAbove != null)
            {
                // The down button sits in the bottom-right corner.
                m_btnDown.Location = new Point( this.ClientSize.Width - m_nScrollbarWidth, this.ClientSize.Height - m_nScrollbarHeight );
                m_btnDown.Size = new Size( m_nScrollbarWidth, m_nScrollbarHeight );

                // Example: with a 10 pixel high up button at y 0 and a gap of 3, the second down
                // button starts at y 13.
                m_btnDownAbove.Location = new Point( this.ClientSize.Width - m_nScrollbarWidth, m_btnUp.Location.Y + m_btnUp.Height + m_nVertSpaceButton );
                m_btnDownAbove.Size = new Size( m_nScrollbarWidth, m_nScrollbarHeight );
            }
        }

        private void UpdatePosition()
        {
            // The area is placed first, then the buttons, from the same current bar size.
            this.SetPositionItemControl();
            this.SetPositionScrollbar();
        }

        protected override void OnResize(EventArgs e)
        {
            this.UpdatePosition();
            base.OnResize( e );
        }

        protected virtual void OnBtnUpMouseDown(object sender, MouseEventArgs e)
        {
           // Steps one row up at once; the timer then repeats the step while the button is held.
           p_nSelected -= 1;
           
           // The timer tick reads this direction, so it is set before the timer starts.
           m_bAutoScrollDirUp = true;
           StartTimerAutoScroll();
        }
           
        protected virtual void OnBtnUpMouseUp(object sender, MouseEventArgs e)
        {
            StopTimerAutoScroll();
        }

        protected virtual void OnBtnDownMouseDown(object sender, MouseEventArgs e)
        {
            p_nSelected += 1;

            m_bAutoScrollDirUp = false;
            StartTimerAutoScroll();
        }
        
        protected virtual void OnBtnDownMouseUp(object sender, MouseEventArgs e)
        {
            StopTimerAutoScroll();
        }

        public virtual void OnClickListControlItem( CBasicListItemControl ctrl )
        {
            if (ctrl != null)
            {
                // A click on the row already selected is reported as a click on the selection. A
                // click on any other row makes it the new selection, which moves it to the middle.
                int nIndex = this.m_areaControl.IndexOf( ctrl );
                if (nIndex == p_nSelected)
                    OnClickListControlSelItem( ctrl );
                else
                    p_nSelected = m_areaControl.IndexOf( ctrl );
            }
        }

        /// <summary>
        /// Empty hook for subclasses, called when the selected row is clicked again.
        /// </summary>
        protected virtual void OnClickListControlSelItem(CBasicListItemControl ctrl)
        {
        }

        public void Clear()
        {
            if (m_areaControl != null)
                m_areaControl.Clear();
            // The rows are disposed but not rebuilt, so the area shows no rows until p_nSelected
            // is set again or the area is resized.
            m_nSelected = -1;
        }

        private void StartTimerAutoScroll()
        {
            // The tick handler is attached only once, when the timer is first created.
            if (m_timerAutoScroll == null)
            {
                m_timerAutoScroll = new Timer();
                m_timerAutoScroll.Tick += new EventHandler( TimerAutoScrollEventProcessor );
            }

            if (m_timerAutoScroll != null)
            {
                // Each press resets the interval to the long start delay, so a click released
                // within a second gives a single step.
                m_timerAutoScroll.Interval = m_nTimeAutoScrollStart;
                m_timerAutoScroll.Enabled = true;
            }
        }

        private void StopTimerAutoScroll()
        {
            if (m_timerAutoScroll != null)
                m_timerAutoScroll.Enabled = false;
        }

        private void TimerAutoScrollEventProcessor( Object myObject, EventArgs myEventArgs )
        {
            // After the first tick the interval drops to the short repeat time. For example,
            // holding for about 1.3 s gives the press step plus ticks at about 1.0, 1.1, 1.2 and
            // 1.3 s.
            m_timerAutoScroll.Interval = m_nTimeAutoScroll;

            if (m_bAutoScrollDirUp)
                p_nSelected -= 1;
            else
                p_nSelected += 1;

         }
    }
}
