/*
 * Exposes the coredll.dll MsgWaitForMultipleObjects call together with the wake-mask flags and
 * return codes used with it. A caller passes handles, a timeout and an OR-ed mask of QS_ flags,
 * then compares the unsigned result with the WAIT_ constants.
 */
namespace CE.PriroTec.Sync
{
    using System.Runtime.InteropServices;

	public class CSyncHelper
	{
        #region __things__
        
        /// <summary>
        /// Each QS_ flag is a single bit of dwWakeMask; OR-ing flags chooses which kinds of queued
        /// input end the wait.
        /// </summary>
        public const uint QS_KEY = 0x0001;
        public const uint QS_MOUSEMOVE = 0x0002;
        public const uint QS_MOUSEBUTTON = 0x0004;
        public const uint QS_POSTMESSAGE = 0x0008;
        public const uint QS_TIMER = 0x0010;
        public const uint QS_PAINT = 0x0020;
        public const uint QS_SENDMESSAGE = 0x0040;
        public const uint QS_HOTKEY = 0x0080;
        public const uint QS_ALLPOSTMESSAGE = 0x0100;
        public const uint QS_RAWINPUT = 0x0400;
        /// <summary>
        /// The composites work out to QS_MOUSE 0x0006, QS_INPUT 0x0407, QS_ALLEVENTS 0x04BF and
        /// QS_ALLINPUT 0x04FF; none of them includes QS_ALLPOSTMESSAGE.
        /// </summary>
        public const uint QS_MOUSE = (QS_MOUSEMOVE | QS_MOUSEBUTTON);
        public const uint QS_INPUT = (QS_MOUSE | QS_KEY | QS_RAWINPUT);
        public const uint QS_ALLEVENTS = (QS_INPUT | QS_POSTMESSAGE
            | QS_TIMER | QS_PAINT | QS_HOTKEY);
        public const uint QS_ALLINPUT = (QS_INPUT | QS_POSTMESSAGE | QS_TIMER
            | QS_PAINT | QS_HOTKEY | QS_SENDMESSAGE);
        
        /// <summary>
        /// A result of WAIT_OBJECT_0 + i means handle i in pHandles was signaled, and WAIT_OBJECT_0
        /// + nCount means input matching the wake mask arrived.
        /// </summary>
        public const uint STATUS_WAIT_0 = 0x00000000;
        public const uint STATUS_ABANDONED_WAIT_0 = 0x00000080;

        /// <summary>
        /// WAIT_FAILED has all bits set as a uint, so the unsigned result is compared with it
        /// directly.
        /// </summary>
        public const uint WAIT_FAILED = 0xFFFFFFFF;
        public const uint WAIT_OBJECT_0 = STATUS_WAIT_0 + 0;
        public const uint WAIT_ABANDONED = STATUS_ABANDONED_WAIT_0 + 0;
        public const uint WAIT_ABANDONED_0 = STATUS_ABANDONED_WAIT_0 + 0;
        /// <summary>
        /// Returned when dwMilliseconds passes with no handle signaled and no matching input.
        /// </summary>
        public const uint WAIT_TIMEOUT = 0x00000102;

        #endregion

        /// <summary>
        /// Private standard constructor (avoid that an instance is created). 
        /// </summary>
		private CSyncHelper()
		{
		}
        /// <summary>
        /// Synchronization 
        /// </summary>
        [DllImport("coredll.dll")]
        public extern static uint MsgWaitForMultipleObjects(
                                                            uint    nCount,
                                                            uint[]  pHandles,
                                                            bool    bWaitAll,
                                                            uint    dwMilliseconds,
                                                            uint    dwWakeMask);
    }
}
