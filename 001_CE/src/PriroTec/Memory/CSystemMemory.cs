namespace CE.PriroTec.Memory
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Local heap of the Windows CE kernel (coredll).
    /// </summary>
    public class CSystemMemory
    {
        [DllImport("coredll.dll", EntryPoint = "LocalAlloc", SetLastError = true)]
        public static extern IntPtr LocalAlloc(int uFlags, int uBytes);

        [DllImport("coredll.dll", EntryPoint = "LocalFree", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);
    }
}
