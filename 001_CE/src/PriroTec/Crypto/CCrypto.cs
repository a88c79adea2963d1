/*
 * Encrypts and decrypts byte arrays with a key derived from a passphrase, using the Windows CE
 * CryptoAPI through P/Invoke. Each public method opens a temporary provider context and gets a key
 * from GetCryptoKey, built from an MD5 hash of the passphrase. It then runs one final CryptEncrypt
 * or CryptDecrypt call and releases the key and context in a finally block. Any API call that
 * returns false goes through Failed, which throws a SystemException carrying the Windows error
 * code and its system message. Decrypt only recovers the data when given the same passphrase that
 * Encrypt used.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CE.PriroTec.Crypto
{
    public class CCrypto
    {
        private CCrypto()
        {
        }

        /// <summary>
        /// WindowsCE Encryption Algorithm
        /// </summary>
        /// <param name="passphrase">key</param>
        /// <param name="data">data</param>
        /// <returns>data encrypted with key</returns>
        public static byte[] Encrypt(string passphrase, byte[] data)
        {
            byte[] isoData = null;

            // Both handles start at zero so the finally block can tell which ones were acquired
            // and release only those.
            IntPtr hProv = IntPtr.Zero;
            IntPtr hKey = IntPtr.Zero;

            try
            {
                // CRYPT_VERIFYCONTEXT opens the provider without a persisted key container, which
                // is enough because the key is derived again from the passphrase on every call.
                if (!WinApi.CryptAcquireContext(ref hProv, null, WinApi.MS_DEF_PROV, WinApi.PROV_RSA_FULL, WinApi.CRYPT_VERIFYCONTEXT))
                    Failed("CryptAcquireContext");

                hKey = GetCryptoKey(hProv, passphrase);

                // first call to CryptEncrypt to retrieve required size of buffer
                uint dwBufLen = (uint)data.Length;
                uint dwDataLen = (uint)data.Length;
                // With a null buffer this call only reports the size the ciphertext needs,
                // returned in dwBufLen. For a block cipher with final padding that is the input
                // rounded up to the next whole block, always adding padding: with RC2's 8-byte
                // blocks, 10 bytes need 16 and 16 bytes need 24.
                if (!WinApi.CryptEncrypt(hKey, IntPtr.Zero, true, 0, null, ref dwBufLen, dwDataLen))
                    Failed("CryptEncrypt");

                // allocate buffer to hold return data
                isoData = new byte[dwBufLen];

                // copy data to buffer
                Buffer.BlockCopy(data, 0, isoData, 0, data.Length);

                // save buffer
                dwBufLen = (uint)data.Length;
                // The buffer is now larger than the plaintext. Each local feeds the parameter of
                // the opposite name: dwBufLen carries the plaintext length into pdwDataLen, and
                // dwDataLen carries the full capacity into dwBufLen.
                dwDataLen = (uint)isoData.Length;

                // Encrypt data
                if (!WinApi.CryptEncrypt(hKey, IntPtr.Zero, true, 0, isoData, ref dwBufLen, dwDataLen))
                    Failed("CryptEncrypt");
            }
            finally
            {
                // Runs whether or not Failed threw, and destroys the key before releasing the
                // context that created it.
                if (hKey != IntPtr.Zero) WinApi.CryptDestroyKey(hKey);
                if (hProv != IntPtr.Zero) WinApi.CryptReleaseContext(hProv, 0);
            }

            // The returned array has exactly the size reported by the first call, so its length is
            // the ciphertext length.
            return isoData;
        }

        /// <summary>
        /// Decrypt data.
        /// </summary>
        /// <param name="passphrase">key</param>
        /// <param name="data">data</param>
        /// <returns>data decrypted with key</returns>
        public static byte[] Decrypt(string passphrase, byte[] data)
        {
            // Decryption works in place, so working on a copy leaves the caller's array unchanged.
            byte[] bytes = (data.Clone() as byte[]);
            byte[] tmp = null;
            IntPtr hProv = IntPtr.Zero;
            IntPtr hKey = IntPtr.Zero;

            try
            {
                if (!WinApi.CryptAcquireContext(ref hProv, null, WinApi.MS_DEF_PROV, WinApi.PROV_RSA_FULL, WinApi.CRYPT_VERIFYCONTEXT))
                    Failed("CryptAcquireContext");
                hKey = GetCryptoKey(hProv, passphrase);

                uint dwDataLen = (uint)bytes.Length;

                // On success the padding is removed and dwDataLen shrinks to the plaintext length.
                // For example, 16 bytes of ciphertext holding 10 bytes of data leave dwDataLen at
                // 10.
                if (!WinApi.CryptDecrypt(hKey, IntPtr.Zero, true, 0, bytes, ref dwDataLen))
                    Failed("CryptDecrypt");

                // Only the first dwDataLen bytes are plaintext; the rest of the working copy still
                // holds padding bytes, so they are cut off here.
                tmp = new byte[dwDataLen];
                Buffer.BlockCopy(bytes, 0, tmp, 0, (int)dwDataLen);

            }
            finally
            {
                if (hKey != IntPtr.Zero) WinApi.CryptDestroyKey(hKey);
                if (hProv != IntPtr.Zero) WinApi.CryptReleaseContext(hProv, 0);
            }

            return tmp;
        }

        /// <summary>
        /// Create Crypto Key via Hash.
        /// </summary>
        /// <param name="hProv">crypto provider</param>
        /// <param name="passphrase">passphrase</param>
        /// <returns>crypto key</returns>
        private static IntPtr GetCryptoKey(IntPtr hProv, string passphrase)
        {
            // The hash handle is local and always destroyed below. The key handle goes back to the
            // caller, which must destroy it with CryptDestroyKey.
            IntPtr hHash = IntPtr.Zero;
            IntPtr hKey = IntPtr.Zero;

            try
            {
                if (!WinApi.CryptCreateHash(hProv, WinApi.CALG_MD5, IntPtr.Zero, 0, ref hHash))
                    Failed("CryptCreateHash");

                // Encoding.ASCII replaces every non-ASCII character with '?', so passphrases that
                // differ only in such characters produce the same key.
                byte[] passBytes = Encoding.ASCII.GetBytes(passphrase);

                if (!WinApi.CryptHashData(hHash, passBytes, (uint)passBytes.Length, 0))
                    Failed("CryptHashData");

                // Derives an RC2 key from the MD5 digest, with flags value 1 equal to
                // CRYPT_EXPORTABLE. Encrypt and Decrypt both come through here, so their keys
                // match for the same passphrase.
                if (!WinApi.CryptDeriveKey(hProv, WinApi.CALG_RC2, hHash, 1, ref hKey))
                    Failed("CryptDeriveKey");
            }
            finally
            {
                // If CryptDeriveKey fails, Failed throws, this still frees the hash, and no key is
                // returned.
                if (hHash != IntPtr.Zero) WinApi.CryptDestroyHash(hHash);
            }
            return hKey;
        }


        /// <summary>
        /// Raises an Exception that includes message from GetLastError().
        /// </summary>
        /// <param name="command">called command</param>
        private static void Failed(string command)
        {
            // The error code is read first, before another API call here can overwrite it.
            uint err = WinApi.GetLastError();
            StringBuilder buffer = new StringBuilder(500);

            try
            {
                // Writes the system text for the error into the 500-character buffer; source,
                // language and arguments are left empty.
                WinApi.FormatMessage(WinApi.FORMAT_MESSAGE_FROM_SYSTEM, null, err, 0, buffer, 500, null);
            }
            catch
            {
                // If the message lookup itself throws, the exception text shows this placeholder
                // instead.
                buffer.Append("N/A.");
            }

            // Always throws. For example, an error code of 255 appears as "Last error - 0xff."
            // under the name of the failing call.
            throw new SystemException(string.Format("{0} failed.\r\nLast error - 0x{1:x}.\r\nError message - {2}",
                command, err, buffer.ToString()));
        }

        /// <summary>
        /// P/Invoke imports.
        /// </summary>
        private class WinApi
        {
            /// <summary>
            /// Both crypto and kernel functions resolve from coredll.dll, the Windows CE system
            /// library named by the constants below.
            /// </summary>
            [DllImport(CryptDll)]
            public static extern bool CryptAcquireContext(ref IntPtr phProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);
            [DllImport(CryptDll)]
            public static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);
            [DllImport(CryptDll)]
            public static extern bool CryptDeriveKey(IntPtr hProv, uint Algid, IntPtr hBaseData, uint dwFlags, ref IntPtr phKey);
            [DllImport(CryptDll)]
            public static extern bool CryptCreateHash(IntPtr hProv, uint Algid, IntPtr hKey, uint dwFlags, ref IntPtr phHash);
            [DllImport(CryptDll)]
            public static extern bool CryptHashData(IntPtr hHash, byte[] pbData, uint dwDataLen, uint dwFlags);
            [DllImport(CryptDll)]
            public static extern bool CryptEncrypt(
                     IntPtr hKey, IntPtr hHash, bool Final, uint dwFlags, byte[] pbData,
                     ref uint pdwDataLen, uint dwBufLen);
            [DllImport(CryptDll)]
            public static extern bool CryptDecrypt(
                IntPtr hKey, IntPtr hHash, bool Final, uint dwFlags, byte[] pbData,
                ref uint pdwDataLen);
            [DllImport(CryptDll)]
            public static extern bool CryptDestroyHash(IntPtr hHash);
            [DllImport(CryptDll)]
            public static extern bool CryptDestroyKey(IntPtr hKey);
            [DllImport(KernelDll)]
            public static extern uint GetLastError();
            [DllImport(KernelDll)]
            public static extern uint FormatMessage(uint dwFlags, string lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, uint nSize, string[] Arguments);

            /// <summary>
            /// Algorithm identifiers are built from class, type and sub-id bits: CALG_MD5 is
            /// 4&lt;&lt;13 | 0 | 3 = 0x8003, and CALG_RC2 is 3&lt;&lt;13 | 3&lt;&lt;9 | 2 = 0x6602.
            /// </summary>
            public static readonly uint CALG_MD5 = (ALG_CLASS_HASH | ALG_TYPE_ANY | ALG_SID_MD5);
            public static readonly uint CALG_DES = (ALG_CLASS_DATA_ENCRYPT | ALG_TYPE_BLOCK | ALG_SID_DES);
            public static readonly uint CALG_RC2 = (ALG_CLASS_DATA_ENCRYPT | ALG_TYPE_BLOCK | ALG_SID_RC2);
            public static readonly uint CALG_RC4 = (ALG_CLASS_DATA_ENCRYPT | ALG_TYPE_STREAM | ALG_SID_RC4);

            /// <summary>
            /// These are const and folded in at compile time, so the static readonly fields above
            /// can use them even though they are declared earlier.
            /// </summary>
            private const uint ALG_CLASS_HASH = (4 << 13);
            private const uint ALG_TYPE_ANY = 0;
            private const uint ALG_CLASS_DATA_ENCRYPT = (3 << 13);
            private const uint ALG_TYPE_STREAM = (4 << 9);
            private const uint ALG_TYPE_BLOCK = (3 << 9);
            private const uint ALG_SID_DES = 1;
            private const uint ALG_SID_RC4 = 1;
            private const uint ALG_SID_RC2 = 2;
            private const uint ALG_SID_MD5 = 3;

            /// <summary>CSP Name</summary>
            public const string MS_DEF_PROV = "Microsoft Base Cryptographic Provider v1.0";

            /// <summary>CSP Type</summary>
            public const uint PROV_RSA_FULL = 1;

            /// <summary>Verify context</summary>
            public const uint CRYPT_VERIFYCONTEXT = 0xF0000000;

            /// <summary>Exportable Key</summary>
            public const uint CRYPT_EXPORTABLE = 1;

            /// <summary>Crypto Lib</summary>
            private const string CryptDll = "coredll.dll";

            /// <summary>Kernel Lib</summary>
            private const string KernelDll = "coredll.dll";

            /// <summary>
            /// Tells FormatMessage to take the message text from the system table for the given
            /// error code.
            /// </summary>
            public const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        }
    }
}
