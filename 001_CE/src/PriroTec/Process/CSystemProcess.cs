/*
 * Starts another program through the Windows CE CreateProcess export in coredll.dll and releases
 * the handles it returns. The public two-argument CreateProcess wraps the ten-argument extern of
 * the same name; the two are told apart only by their parameter lists.
 */
namespace CE.PriroTec.Process
{

    using System;
    using System.Runtime.InteropServices;
    using CE.PriroTec.InfoAttribute;
    using CE.PriroTec.Logging;

    [aAuthor("Jane Roe"), aClass("CSystemProcess")]
    public class CSystemProcess
    {

        [DllImport("Coredll.dll", SetLastError=true)]
        internal extern static bool CreateProcess(   string lpszImageName, 
                                            string lpszCmdLine, 
                                            IntPtr lpsaProcess, 
                                            IntPtr lpsaThread, 
                                            bool fInheritHandles, 
                                            int fdwCreate, 
                                            IntPtr lpvEnvironment, 
                                            IntPtr lpszCurDir, 
                                            IntPtr lpsiStartInfo, 
                                            ref PROCESS_INFORMATION lppiProcInfo);

        [DllImport("Coredll.dll")]
        internal extern static bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Receives the handles and ids that the extern writes through its ref parameter; the
        /// handles are held as int and cast to IntPtr before they are closed.
        /// </summary>
        internal struct PROCESS_INFORMATION
        {
            internal int hProcess ;
            internal int hThread ;
            internal int dwProcessId ;
            internal int dwThreadId ;
        }

        
        public CSystemProcess()
        { 
        }

        /// <summary>
        /// Starts sFilename with flags 0 and no security attributes, working directory or start
        /// info. Only success is returned, and the process and thread handles are closed. On failure
        /// the Win32 error is logged and false is returned.
        /// </summary>
        public static bool CreateProcess(string sFilename, string sCmdLine)
        {
            bool        bOk = false;
            
            // Passed by ref for the call to fill; its values are used only after a successful
            // call.
            PROCESS_INFORMATION pi = new PROCESS_INFORMATION();

            bOk = CreateProcess(   sFilename,
                                  sCmdLine,
                                  IntPtr.Zero,
                                  IntPtr.Zero,
                                  false,
                                  0,
                                  IntPtr.Zero,
                                  IntPtr.Zero,
                                  IntPtr.Zero,
                                  ref pi);
            if (bOk == false)
            {
                // Must be read before any other P/Invoke with SetLastError=true, which would
                // overwrite it; the error is logged under 100.
                int nErr = Marshal.GetLastWin32Error();
                CCEGlobLogging.p_logMan.Write(null, 100, "CreateProcess failed - Error:{0}", nErr);
            }
            else
            {
                // Closing the handles does not end the new process; it only drops this caller's
                // references, which would otherwise stay open.
                CloseHandle((IntPtr)pi.hProcess);
                CloseHandle((IntPtr)pi.hThread);
            }
            return bOk;
        }
 	}
}
