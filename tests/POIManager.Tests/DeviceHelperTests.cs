/*
 * Calls the crypto, device-id, process-start and wait helpers directly and checks their return
 * values and failures.
 */
using System;
using System.IO;
using System.Text;
using CE.PriroTec.Crypto;
using CE.PriroTec.Device;
using CE.PriroTec.Process;
using CE.PriroTec.Sync;
using Xunit;

namespace POIManager.Tests
{
	/// <summary>The device helpers, called as a program that references CE calls them.</summary>
	public class DeviceHelperTests
	{
		[Fact]
		public void DecryptWithSamePassphraseGivesDataBackAnotherThrows()
		{
			byte[] data = Encoding.ASCII.GetBytes("Point of interest");
			byte[] enc = CCrypto.Encrypt("secret", data);
			// The 17 ASCII bytes come back as 24 encrypted bytes.
			Assert.Equal(24, enc.Length);
			Assert.Equal(data, CCrypto.Decrypt("secret", enc));
			SystemException ex = Assert.Throws<SystemException>(() => CCrypto.Decrypt("other", enc));
			Assert.Contains("Bad Data", ex.Message);
		}

		[Fact]
		public void DeviceIdIsStableAndCustomIdIsLetters()
		{
			string sId, sAgain, sCustom;
			Assert.True(CDeviceInfo.GetDeviceId(out sId));
			CDeviceInfo.GetDeviceId(out sAgain);
			Assert.Equal(sAgain, sId);
			// The same id must be returned on every call and match a fixed layout of hex groups.
			Assert.Matches("^00000014-0008-001C-0008-[0-9A-F]{16}-[0-9A-F]{16}$", sId);
			Assert.True(CDeviceInfo.GetCustomDeviceId(out sCustom, true, 12));
			Assert.Matches("^[A-Z]{12}$", sCustom);
		}

		[Fact]
		public void CreateProcessStartsProgramAndFailsForMissingOne()
		{
			string sFile = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
			// Runs the shell, which writes "started" and echo's newline into the temp file. The
			// test then polls until that file appears.
			Assert.True(CSystemProcess.CreateProcess("/bin/sh", "-c \"echo started > " + sFile + "\""));
			AppHarness.Pump(() => File.Exists(sFile) && File.ReadAllText(sFile) == "started\n", 5000);
			// A program that does not exist yields false rather than an exception.
			Assert.False(CSystemProcess.CreateProcess("/nothere/navigator", ""));
		}

		[Fact]
		public void WaitWithoutHandlesTimesOut()
		{
			// With no handles, the call can only end by its 200 ms timeout.
			Assert.Equal(CSyncHelper.WAIT_TIMEOUT, CSyncHelper.MsgWaitForMultipleObjects(0, null, false, 200, CSyncHelper.QS_ALLINPUT));
		}
	}
}
