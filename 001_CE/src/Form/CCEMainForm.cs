/*
 * Base main form that shows one view at a time as its first control. Switching views records a
 * back link so SwitchToPrevView can return. On load, data is read on a worker thread that holds a
 * Monitor lock on the form. The splash shows once that thread has the lock. When the splash ends,
 * a registration check picks either the start view, which waits for the lock and so for loading to
 * finish, or exit. The soft input panel is shown with a menu this form creates and removed when
 * the panel goes off. Closing is cancelled unless ExitApplication asked for it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Threading;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;
using CE.PriroTec.Environment;

namespace CE.Form
{
	[aAuthor("Jon Sample")]
	[aClass("CCEMainForm")]
	public class CCEMainForm : System.Windows.Forms.Form, ISplashFormAgent
	{
		#region private Static Variables
		/// <summary>
		/// Cached folder of the executable, filled on first read of p_sAppFolder_S.
		/// </summary>
		private static string m_sAppFolder_S = null;
		#endregion
		
		#region private Variables
		private InputPanel	m_inputPanel	= null;
		private bool		m_bMenuCreated	= false;
		protected Thread	m_tLoadData		= null;
        private bool        m_bCloseNow     = false;
		#endregion

		#region public Properties
		public string p_sCaption
		{
			get
			{
				return "";
			}
		} 
		
		public static string p_sAppFolder_S
		{
			get
			{
                // Recomputed whenever the cache is null or empty; there is no locking around it.
                if (m_sAppFolder_S == null || m_sAppFolder_S.Length == 0)
				{
					string s			= CSystemEnv.GetExecutablePath(System.Reflection.Assembly.GetExecutingAssembly());
					FileInfo fi			= new FileInfo(s);
					m_sAppFolder_S		= fi.Directory.FullName;
				}
				return m_sAppFolder_S;
			}
		}
		#endregion

		#region public Constructors
		public CCEMainForm()
		{
			// p_sCaption returns an empty string here, so the caption starts empty.
			this.Text = p_sCaption;
			CreateInputPanel();
		}
		#endregion

		#region private Methods
		private void CreateInputPanel()
		{
			m_inputPanel					= new InputPanel();
			m_inputPanel.EnabledChanged		+= new EventHandler(this.InputPanelEnabledChanged);
		}

		private void InputPanelEnabledChanged(object sender, System.EventArgs e)
		{
			// Whenever the panel turns off, the menu this form created for it is removed.
			if (!m_inputPanel.Enabled)
			{
				DestroyMenu();
			}
		}
		
		private void CreateMenu()
		{
			// An existing menu is kept; m_bMenuCreated records that this form made the menu, so
			// DestroyMenu removes only that one.
			if (this.Menu == null)
			{
				this.Menu = new System.Windows.Forms.MainMenu();
				m_bMenuCreated = true;
			}
			m_inputPanel.Enabled = true;
		}
		#endregion

		#region public Methods
		public void ShowInputPanel()
		{
			CreateMenu();
			m_inputPanel.Enabled = true;
		}
		
		public void HideInputPanel()
		{
			try
			{
				m_inputPanel.Enabled = false;
			} catch (System.Exception e)
			{
				// Failures are logged and not passed to the caller.
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}
		
		private void DestroyMenu()
		{
			if (m_bMenuCreated)
			{
				this.Menu = null;
				this.Refresh();
			}		
		}		
		
		/// <summary>
		/// The current view is Controls[0]; if the first control is not a CBasicViewForm, the cast
		/// throws InvalidCastException.
		/// </summary>
		protected virtual CBasicViewForm p_currentView
		{
			get
			{
				CBasicViewForm vf = null;
				if (Controls.Count > 0)
				{
					vf = (CBasicViewForm)Controls[0];
				}
				return vf;
			}
			set
			{
				// The outgoing view is told and the panel hidden even when value is null; a null
				// value then leaves the old view in place.
				if (p_currentView != null)
				{
					p_currentView.OnLeaveForm();
					this.HideInputPanel();
				}
				
				if (value != null)
				{
					// Read before the controls are removed, since p_currentView is derived from
					// Controls[0].
					value.p_prevView	= p_currentView;
					
					try
					{
						// Every child control is removed, not only the old view.
						while (Controls.Count > 0)
						{
							Controls.RemoveAt(0);
						}
					} catch (System.Exception e)
					{
						CCEGlobLogging.p_logMan.Write(this, e);
					}
					
					Controls.Add(value);
					// The new view receives the view it replaced.
					value.OnEnterForm(value.p_prevView);
				}
			}
		}
		
		/// <summary>
		/// Does nothing when the current view has no p_prevView.
		/// </summary>
		protected virtual void SwitchToPrevView()
		{
			// The previous view's own back link is left unchanged, so stepping back repeatedly
			// follows the chain recorded when the views were set.
			if (p_currentView != null && p_currentView.p_prevView != null)
			{
				p_currentView.OnLeaveForm();
				
				this.HideInputPanel();
				
				CBasicViewForm oldView, newView;
				oldView = p_currentView;
				newView = p_currentView.p_prevView;
				
				try
				{
					while (Controls.Count > 0)
					{
						Controls.RemoveAt(0);
					}
				} catch (System.Exception e)
				{
					CCEGlobLogging.p_logMan.Write(this, e);
				}

				Controls.Add(newView);
				newView.OnEnterForm(oldView);
			}
		}
		#endregion

		#region private Handler
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Loading runs off the UI thread; ExecuteLoadData takes the form's lock first.
			m_tLoadData = new Thread(new ThreadStart(ExecuteLoadData));
			m_tLoadData.Start();
			// The splash shows once the load holds the lock, so the start view always waits for it.
			while (m_tLoadData.IsAlive && Monitor.TryEnter(this))
			{
				// The lock was free, so it is released at once and the UI waits 1 ms to give the
				// worker a chance to take it.
				Monitor.Exit(this);
				Thread.Sleep(1);
			}
			ShowViewSplash();
		}
		
		protected virtual void ExecuteLoadData()
		{
			// The lock is held for the whole of OnLoadData; errors are logged, and finally always
			// releases the lock so the UI is never left blocked.
			Monitor.Enter(this);
            try
            {
                OnLoadData();
            } catch (System.Exception e)
            {
				CCEGlobLogging.p_logMan.Write(this, e);
            } finally
            {
                Monitor.Exit(this);
            }
		}
		protected virtual void OnLoadData()
		{
		}
		
		protected virtual void ShowViewSplash()
		{
		}
		
		/// <summary>
		/// Called when the splash ends; the registration result decides between the start view and
		/// exiting.
		/// </summary>
		public virtual void OnSplashHide()
		{
			if (IsApplicationRegistered())
			{
				ShowViewStart();
			}
			else
			{
				OnRegistrationFailed();
			}
		}
		
		protected virtual void ShowViewStart()
		{
			// The empty locked block blocks until ExecuteLoadData has released the lock, so
			// overrides that call this base first run after loading. The lock is reentrant on the
			// same thread.
			Monitor.Enter(this);
            try
            {
            } finally
            {
                Monitor.Exit(this);
            }
		}
		
		protected virtual bool IsApplicationRegistered()
		{
			// Registered by default; override to check.
			return true;
		}
		
		protected virtual void OnRegistrationFailed()
		{
			ExitApplication();
		}
		
		public virtual void ExitApplication()
		{
            // Set before Close so OnClosing lets this close through.
            m_bCloseNow = true;
			this.Close();
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
        	// Any close not started by ExitApplication, such as the user closing the window, is
        	// cancelled.
        	e.Cancel = !m_bCloseNow;
		}
		#endregion
	}
}
