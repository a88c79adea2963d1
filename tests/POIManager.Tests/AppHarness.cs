/*
 * Boots the main form in a fresh temp folder and drives it through reflection and the WinForms
 * message loop. The constructor first copies the files that ship beside the test binaries and lets
 * the caller seed the folder. It then points the static m_sAppFolder_S of CCEMainForm at the
 * folder, creates CMainForm, and pumps messages until the first control is a CViewCurrentPoi.
 * Field and Call reach non-public members up the base-type chain, and ClickBar, Rows and
 * CountMessageBoxes build on them. Tests run one at a time because every harness sets that one
 * static field and uses the single message loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CE.Form;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace POIManager.Tests
{
	/// <summary>
	/// Starts mobilePOI as Main does, in a fresh app folder that holds what ships beside the exe.
	/// </summary>
	public class AppHarness : IDisposable
	{
		public readonly string m_sFolder;
		public readonly CMainForm m_form;

		public AppHarness() : this(null) { }

		public AppHarness(Action<string> prepare)
		{
			m_sFolder = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(m_sFolder, "Data"));
			string sBin = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string sName in new string[] { "PMBgImage.jpg", "PMSplash.jpg", "mobilePOI.xml" })
				File.Copy(Path.Combine(sBin, sName), Path.Combine(m_sFolder, sName));
			if (prepare != null)
				prepare(m_sFolder);
			// This must run before the CMainForm constructor, or the form starts with the previous
			// folder.
			typeof(CCEMainForm).GetField("m_sAppFolder_S", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, m_sFolder);

			m_form = new CMainForm();
			m_form.Show();
			// Waits up to 20 seconds for startup, failing the test through Pump's assertion.
			Pump(() => m_form.Controls.Count > 0 && m_form.Controls[0] is CViewCurrentPoi, 20000);
		}

		public string Data(string sName) { return Path.Combine(m_sFolder, "Data", sName); }

		public Control View { get { return m_form.Controls[0]; } }

		public static T Field<T>(object obj, string sName)
		{
			// GetField does not return private fields of base classes, so each type up the chain
			// is asked in turn.
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (fi != null)
					return (T)fi.GetValue(obj);
			}
			throw new MissingFieldException(sName);
		}

		public static object Call(object obj, string sName, params object[] args)
		{
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				// DeclaredOnly limits each step to one class, so the first match is the most
				// derived declaration.
				MethodInfo mi = t.GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (mi != null)
					return mi.Invoke(obj, args);
			}
			throw new MissingMethodException(sName);
		}

		/// <summary>Clicks button nButton of the current view's button bar.</summary>
		public void ClickBar(int nButton)
		{
			Control bar = Field<Control>(View, "m_panelButtonBg");
			Call(bar.Controls[nButton], "OnClick", EventArgs.Empty);
			Application.DoEvents();
		}

		/// <summary>The rows the view's list shows, read as the list reads them.</summary>
		public string[] Rows()
		{
			CE.Form.ExtendedControl.IBasicListControlItemAgent agent = (CE.Form.ExtendedControl.IBasicListControlItemAgent)View;
			System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string>();
			string[] arrText;
			object tag;
			// Asks for rows by index, starting at 0 and then rows.Count, until the agent returns a
			// null text array. Only the first column is kept.
			for (agent.GetItemText(0, out arrText, out tag); arrText != null; agent.GetItemText(rows.Count, out arrText, out tag))
				rows.Add(arrText[0]);
			return rows.ToArray();
		}

		/// <summary>Runs the action and returns how many message boxes it showed, closing each.</summary>
		public int CountMessageBoxes(Action action)
		{
			int nShown = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			// Ticks fire only while action pumps messages, as a modal message box does. Each tick
			// closes at most one form other than the main one.
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form != m_form)
					{
						nShown++;
						form.Close();
						break;
					}
			};
			timer.Start();
			action();
			timer.Stop();
			return nShown;
		}

		public static void Pump(Func<bool> done, int nTimeoutMs)
		{
			DateTime end = DateTime.Now.AddMilliseconds(nTimeoutMs);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public void Dispose()
		{
			// Exits only while the form is alive, so a test that already closed the application
			// ends cleanly.
			if (!m_form.IsDisposed)
				m_form.ExitApplication();
			Application.DoEvents();
		}
	}
}
