/*
 * Reads the Windows CE hardware device id through the KernelIoControl HAL call and turns it into
 * text. GetDeviceId sizes an unmanaged buffer and retries once with the size found in that buffer.
 * It then hands the filled buffer to OutputBufferToString, which formats the DEVICE_ID header and
 * its two byte ranges as hex. GetCustomDeviceId filters that text, can map digits to letters, and
 * pads or cuts the result to a requested length. When no id can be read, the default id constant
 * stands in, so the returned bool is the only sign of failure.
 */
namespace CE.PriroTec.Device
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using CE.PriroTec.Error;
    using CE.PriroTec.InfoAttribute;
    using CE.PriroTec.Logging;
    using CE.PriroTec.Memory;

    [aAuthor("Jane Roe"), aClass("CDeviceInfo")]
    public class CDeviceInfo
    {
        /// <summary>
        /// Static initializers run in textual order, so these fields must stay above
        /// IOCTL_HAL_GET_DEVICEID; otherwise that initializer would see them as zero.
        /// </summary>
        private static int FILE_DEVICE_HAL = 0x00000101;
        private static int FILE_ANY_ACCESS = 0;
        private static int METHOD_BUFFERED = 0;

        private const string m_sDefaultDeviceId_S = "GJEZTSDJNBWUXNSUXHUIHJWUZISX";

        /// <summary>
        /// Works out to 0x01010054: 0x101 &lt;&lt; 16 is 0x01010000, the access and method terms
        /// are zero, and 84 is 0x54.
        /// </summary>
        private static int IOCTL_HAL_GET_DEVICEID = (FILE_DEVICE_HAL << 16) | (FILE_ANY_ACCESS << 14) | 84 | METHOD_BUFFERED;

        /// <summary>
        /// Layout of the buffer's header: a total size, then the offset and length of the preset id
        /// bytes and of the platform id bytes, all counted from the buffer start. It is read field
        /// by field at byte offsets 0 to 16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEVICE_ID
        {
            public int dwSize;

            public int dwPresetIDOffset;
            public int dwPresetIDBytes;

            public int dwPlatformIDOffset;
            public int dwPlatformIDBytes;
        }

        [DllImport("coredll.dll", EntryPoint = "KernelIoControl", SetLastError = true)]
        private static extern bool KernelIoControl(int nIoControlCode, IntPtr pInputBuffer, int nSizeInputBuffer, IntPtr pOutputBuffer, int nSizeOutputBuffer, ref int nBytesReturned);

        public CDeviceInfo()
        {
        }

        public static bool GetDeviceId(out string sDeviceId)
        {
            bool bOk = false;

            // A first guess at the size. On ERROR_INSUFFICIENT_BUFFER, the first int of the buffer
            // is taken as the needed size and the call is made once more, without logging a second
            // failure.
            int nSizeBuf = 256;

            IntPtr pOutputBuffer = CSystemMemory.LocalAlloc(0, nSizeBuf);
            sDeviceId = "";

            int nBytes = 0;
            try
            {
                bOk = KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0,
                                      pOutputBuffer, nSizeBuf, ref nBytes);

                if (!bOk)
                {
                    int nErr = Marshal.GetLastWin32Error();
                    CCEGlobLogging.p_logMan.Write(null, 105, "KernelIoControl (1) error [{0}]", nErr);
                    switch (nErr)
                    {
                        case CSystemError.ERROR_INSUFFICIENT_BUFFER:
                            nSizeBuf = (int)Marshal.ReadInt32(pOutputBuffer);
                            pOutputBuffer = CSystemMemory.LocalFree(pOutputBuffer);
                            pOutputBuffer = CSystemMemory.LocalAlloc(0, nSizeBuf);

                            bOk = KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0,
                                                  pOutputBuffer, nSizeBuf, ref nBytes);
                            break;
                    }
                }

                if (bOk)
                    OutputBufferToString(pOutputBuffer, out sDeviceId);
            }
            catch (MissingMethodException eMet)
            {
                CCEGlobLogging.p_logMan.Write(null, eMet);
            }
            catch
            {
            }
            // A failed call, an exception or an empty format result all become the default id, so
            // sDeviceId is never empty, while bOk still reports only the kernel call.
            if (sDeviceId.Length == 0)
                sDeviceId = m_sDefaultDeviceId_S;

            try
            {
                pOutputBuffer = CSystemMemory.LocalFree(pOutputBuffer);
            }
            catch
            {
            }
            return bOk;
        }

        private static void OutputBufferToString(IntPtr pOutputBuffer, out string sBuffer)
        {
            sBuffer = "";
            try
            {
                DEVICE_ID did = new DEVICE_ID();
                StringBuilder sb = new StringBuilder();

                did.dwSize = Marshal.ReadInt32(pOutputBuffer, 0 * 4);
                did.dwPresetIDOffset = Marshal.ReadInt32(pOutputBuffer, 1 * 4);
                did.dwPresetIDBytes = Marshal.ReadInt32(pOutputBuffer, 2 * 4);
                did.dwPlatformIDOffset = Marshal.ReadInt32(pOutputBuffer, 3 * 4);
                did.dwPlatformIDBytes = Marshal.ReadInt32(pOutputBuffer, 4 * 4);

                // The header shows the two offsets and two lengths but not dwSize; offsets 20 and
                // 36 with lengths 16 and 8 give 00000014-0010-0024-0008-.
                sb.Append(string.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
                                        did.dwPresetIDOffset, did.dwPresetIDBytes,
                                        did.dwPlatformIDOffset, did.dwPlatformIDBytes));

                // A zero or negative length writes 00 instead, so neither id section is ever
                // empty.
                if (did.dwPresetIDBytes > 0)
                {
                    // The loop stops at dwSize as well as at offset plus length, so a range
                    // reaching past the reported size is cut short.
                    for (int nPos = did.dwPresetIDOffset; nPos < did.dwSize && nPos < (did.dwPresetIDOffset + did.dwPresetIDBytes); nPos++)
                    {
                        byte bValue = Marshal.ReadByte(pOutputBuffer, nPos);
                        sb.Append(string.Format("{0:X2}", bValue));
                    }
                }
                else
                    sb.Append("00");
                sb.Append("-");

                if (did.dwPlatformIDBytes > 0)
                {
                    for (int nPos = did.dwPlatformIDOffset; nPos < did.dwSize && nPos < (did.dwPlatformIDOffset + did.dwPlatformIDBytes); nPos++)
                    {
                        byte bValue = Marshal.ReadByte(pOutputBuffer, nPos);
                        sb.Append(string.Format("{0:X2}", bValue));
                    }
                }
                else
                    sb.Append("00");

                sBuffer = sb.ToString();
            }
            catch
            {
            }
        }

        public static bool GetCustomDeviceId(out string sDeviceId, bool bLettersOnly, int nCountDigit)
        {
            bool bOk = true;
            string sId = null;

            StringBuilder sb = new StringBuilder(Math.Max(nCountDigit, 16));

            sDeviceId = "";
            bOk = GetDeviceId(out sId);
            sId = sId.ToUpper();
            for (int nIdx = 0; nIdx < sId.Length; nIdx++)
            {
                if (Char.IsWhiteSpace(sId[nIdx]) == false)
                {
                    switch (sId[nIdx])
                    {
                        // Zeros, the letter O and dashes are dropped, so a header part
                        // 00000014-0010 contributes only 141.
                        case '0': continue; // no '0'
                        case 'O': continue; // no 'O'
                        case '-': continue; // remove this char
                    }

                    char cId = sId[nIdx];

                    // If letters only, adjust digits at letter position
                    if (bLettersOnly == true)
                    {
                        // A digit d becomes 'F' plus d, so '1' turns into 'G' and '4' into 'J'.
                        if (sId[nIdx] < 'A' || sId[nIdx] > 'Z')
                        {
                            int nLetter = (int)'F' + ((int)sId[nIdx] - (int)'0');
                            cId = (char)nLetter;
                        }
                    }

                    sb.Append(cId);
                }
            }

            // A value of zero or less keeps every collected character. Otherwise a short result is
            // padded from the start of the default id (6 collected with nCountDigit 10 adds 4
            // characters) and a long one is cut. A shortfall longer than the default id makes
            // Substring throw, and nothing catches it.
            if (nCountDigit > 0)
            {
                if (sb.Length < nCountDigit)
                    // append default id
                    sb.Append(m_sDefaultDeviceId_S.Substring(0, (nCountDigit - sb.Length)));
                else
                    // cut
                    sb.Length = nCountDigit;
            }

            sDeviceId = sb.ToString();

            return bOk;
        }
    }
}
