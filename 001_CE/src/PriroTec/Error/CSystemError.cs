namespace CE.PriroTec.Error
{
    /// <summary>
    /// Values match the Win32 codes returned by Marshal.GetLastWin32Error.
    /// </summary>
    public class CSystemError
    {
        // See error codes in error.h
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
    
        private CSystemError()
        {}
    }
}
