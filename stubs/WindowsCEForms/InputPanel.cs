// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the soft keyboard of a Windows CE device.
// This machine has a real keyboard: the panel only keeps its Enabled state and reports changes.
using System;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		bool m_bEnabled = false;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if (EnabledChanged != null)
					EnabledChanged(this, EventArgs.Empty);
			}
		}
	}
}
