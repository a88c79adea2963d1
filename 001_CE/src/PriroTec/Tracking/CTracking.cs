/*
 * Base for repeated tracking work. Start sets a run flag and launches a worker thread that calls
 * TrackData over and over; Stop clears the flag, so the loop ends after the current call.
 * Subclasses supply the work by overriding TrackData, and CTrackingData is an empty abstract base
 * for the data they collect.
 */
using System;
using System.Threading;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;

namespace CE.PriroTec.Tracking
{
    #region CTrackingData
    /// <summary>
    /// Antracte Klasse zur Speicherung von Trackingdaten
    /// </summary>
    [aClass("CTrackingData")]
    [aAuthor("Max Mustermann")]
    public abstract class CTrackingData
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CTrackingData()
        {
        }
    }
    #endregion CTrackingData

    #region CTracking
    /// <summary>
    /// Klasse zur Verwaltung von Trackingdaten
    /// </summary>
    [aClass("CTracking")]
    [aAuthor("Max Mustermann")]
    public class CTracking
    {
        private Thread m_tTracking = null;
        /// <summary>
        /// Written by Start and Stop on the caller's thread and read by the worker loop; it is the
        /// only signal that ends the worker.
        /// </summary>
        private bool m_bThreadRun = false;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CTracking()
        {
        }

        /// <summary>
        /// Start Tracking
        /// </summary>
        public virtual void Start()
        {
            try
            {
                m_bThreadRun = true;
                // Each Start creates a new thread, and only the latest reference is kept in
                // m_tTracking.
                m_tTracking = new Thread(ExecuteTracking);
                m_tTracking.Start();
            }
            catch (System.Exception e1)
            {
                CCEGlobLogging.p_logMan.Write(this, e1);
            }
        }

        /// <summary>
        /// Stop Tracking
        /// </summary>
        public virtual void Stop()
        {
            try
            {
                m_bThreadRun = false;
                // The thread is not joined, so a TrackData call already running finishes after
                // Stop returns.
                m_tTracking = null;
            }
            catch (System.Exception e1)
            {
                CCEGlobLogging.p_logMan.Write(this, e1);
            }
        }

        protected virtual void ExecuteTracking()
        {
            // The loop has no delay of its own, so any pacing must come from TrackData.
            while (m_bThreadRun)
            {
                try
                {
                    TrackData();
                }
                catch (System.Exception e1)
                {
                    // An exception from one pass is logged, and the loop continues with the next
                    // pass.
                    CCEGlobLogging.p_logMan.Write(this, e1);
                }
            }
        }

        protected virtual void TrackData()
        {
        }
    }
    #endregion CTracking

}
