/*
 * Button whose type decides its caption and, for OK and Cancel, its DialogResult. Captions come
 * from the multi-language text lookup with a "^BTN_" key once, at construction. BT_USERDEFINED
 * gets neither caption nor result. BT_OK and every type without its own case fall to the default,
 * which sets the OK caption and DialogResult.OK. The focus-cue flag and tooltip text are only
 * stored here.
 */
using System.Windows.Forms;
using CE.PriroTec.Localization;

namespace CE.Form.ExtendedControl
{
	public class CCEButton : System.Windows.Forms.Button
	{
		#region private Variables
		/// <summary>
		/// Protected so derived buttons can read it; each constructor overwrites the default before
		/// Initialize.
		/// </summary>
		protected EButtonType	m_btnType			= EButtonType.BT_OK;
		private bool			m_bShowFocusCues	= true;
		private string			m_sToolTipText		= null;
		#endregion

		#region public Constructor
		public CCEButton()
		{
			// A user-defined button gets no caption and no DialogResult.
			m_btnType = EButtonType.BT_USERDEFINED;
			Initialize();
		}
		
		public CCEButton(EButtonType btnType)
		{
			m_btnType = btnType;
			Initialize();
		}
		#endregion

		#region public Properties
		public bool	p_bShowFocusCues
		{
			get
			{
				return m_bShowFocusCues;
			}
			set
			{
				m_bShowFocusCues = value;
			}
		}

		public EButtonType p_btnType
		{
			get
			{
				return m_btnType;
			}
		}

		public string p_sToolTipText
		{
			get 
			{
				return m_sToolTipText;
			}
			set
			{
				m_sToolTipText = value;
			}
		}
		#endregion

		#region private Methods
		/// <summary>
		/// Reads m_btnType, so the type must be set first; only Cancel and the default branch set
		/// DialogResult.
		/// </summary>
		protected void Initialize()
		{
			switch(m_btnType)
			{
				case EButtonType.BT_CANCEL:
				{
					// The caption is looked up once here, so a later change of language does not
					// alter it.
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Cancel");
					this.DialogResult = DialogResult.Cancel;
					break;
				}
				case EButtonType.BT_HELP:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Help");
					break;
				}
				case EButtonType.BT_CLOSE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Close");
					break;
				}
				case EButtonType.BT_EXIT:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Exit");
					break;
				}
				case EButtonType.BT_CONTINUE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Continue"); 
					break;
				}
				case EButtonType.BT_BACK:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Back"); 
					break;
				}
				case EButtonType.BT_DETAIL:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Detail"); 
					break;
				}
				case EButtonType.BT_ADD:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Add"); 
					break;
				}
				case EButtonType.BT_SEARCH:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Search");
					break;
				}
				case EButtonType.BT_NEW:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_New");
					break;
				}
				case EButtonType.BT_NAVIGATE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Navigate");
					break;
				}
				case EButtonType.BT_REMOVE:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Remove");
					break;
				}
				case EButtonType.BT_USERDEFINED:
				{
					// Leaves Text empty.
					break;
				}
				// Covers BT_OK and any unlisted type.
				default:
				{
					this.Text = CCEGlobMultiLanguage.p_ml.Text("^BTN_Ok");
					this.DialogResult = DialogResult.OK;
					break;
				}
			}
		}
		#endregion
	}
}
