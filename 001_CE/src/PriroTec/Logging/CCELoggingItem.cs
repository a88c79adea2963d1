/*
 * Keeps log records and sends them to one swappable logger through a shared manager. Callers pass
 * an object plus an id and format text, or an exception, to CCELoggingManager.Write. It builds a
 * CCELoggingItem, takes the class name from the object's aClass attribute, and hands the item to
 * p_log. The logger is opened only when needed and, while p_bFlush is true, closed again after
 * each item. Every exception is swallowed, so a failed log call never reaches the caller.
 */
using System;

namespace CE.PriroTec.Logging
{
    /// <summary>
    /// One logging item
    /// </summary>
    public class CCELoggingItem
    {
        #region Constructors
        public CCELoggingItem()
        {
        }
        public CCELoggingItem(string sAppl, string sModule, string sClass, string sMethode, int nId, string sText)
        {
            m_sAppl = sAppl;
            m_sModule = sModule;
            m_sClass = sClass;
            m_sMethode = sMethode;

            m_nId = nId;
            m_sText = sText;
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Set when the item is built, not when it is written; callers can overwrite it through
        /// p_timeStamp.
        /// </summary>
        private DateTime m_timeStamp = DateTime.Now;

        private string m_sText = "";
        private int m_nId = 0;

        private string m_sAppl = "";
        private string m_sModule = "";
        private string m_sClass = "";
        private string m_sMethode = "";
        #endregion

        #region Public Properties
        public System.DateTime p_timeStamp
        {
            get { return m_timeStamp; }
            set { m_timeStamp = value; }
        }

        public string p_sText
        {
            get { return m_sText; }
            set { m_sText = value; }
        }
        public int p_nId
        {
            get { return m_nId; }
            set { m_nId = value; }
        }

        public string p_sAppl
        {
            get { return m_sAppl; }
            set { m_sAppl = value; }
        }
        public string p_sModule
        {
            get { return m_sModule; }
            set { m_sModule = value; }
        }
        public string p_sClass
        {
            get { return m_sClass; }
            set { m_sClass = value; }
        }
        public string p_sMethode
        {
            get { return m_sMethode; }
            set { m_sMethode = value; }
        }

        #endregion

        #region Public Methods
        override public string ToString()
        {
            // Joins the fields with single spaces, timestamp first in the current culture's
            // default format; empty fields leave doubled spaces, so the line cannot reliably be
            // split back into fields.
            return string.Format("{0} {1} {2} {3} {4} {5} {6}", this.p_timeStamp.ToString(), p_sAppl, p_sModule, p_sClass, p_sMethode, p_nId, p_sText);
        }
        #endregion
    }

    /// <summary>
    /// Resembles a task manager. Switches between the different logger instances and makes some
    /// preparation, such as open or close
    /// </summary>
    public class CCELoggingManager
    {
        #region Constructors
        public CCELoggingManager()
        {
        }
        /// <summary>
        /// Makes sure a logger left open is closed when the manager is collected.
        /// </summary>
        ~CCELoggingManager()
        {
            Close();
        }
        #endregion

        #region Private Member
        CCEBaseLogging m_log = null;
        /// <summary>
        /// Guards against opening or closing twice; it is set only after the logger call succeeds,
        /// so a throwing Open leaves it false and the next Write tries again.
        /// </summary>
        bool m_bIsOpen = false;
        /// <summary>
        /// True by default, so each item is written in its own open/write/close cycle.
        /// </summary>
        bool m_bFlush = true;
        #endregion

        #region Public Properties
        public CCEBaseLogging p_log
        {
            get { return m_log; }
            set { m_log = value; }
        }

        public bool p_bIsOpen
        {
            get { return m_bIsOpen; }
            set { m_bIsOpen = value; }
        }

        public bool p_bFlush
        {
            get { return m_bFlush; }
            set { m_bFlush = value; }
        }

        #endregion

        #region Protected Methods
        protected virtual void Open()
        {
            if (m_log == null) return;
            try
            {
                if (!m_bIsOpen)
                {
                    m_log.Open();
                    m_bIsOpen = true;
                }
            }
            catch
            { }
        }
        protected virtual void Close()
        {
            if (m_log == null) return;
            try
            {
                if (m_bIsOpen)
                {
                    m_log.Close();
                    m_bIsOpen = false;
                }
            }
            catch
            { }
        }
        protected virtual void Write(CCELoggingItem logItem)
        {
            if (m_log == null) return;
            try
            {
                // If the logger's Open throws, that exception is swallowed inside Open and the
                // write is still attempted.
                Open();	// only if needed; 
                m_log.Write(logItem);
                if (p_bFlush) Close();
            }
            catch
            { }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A format string that does not match args makes string.Format throw, and the whole item
        /// is silently dropped; a null obj still logs, with an empty class name.
        /// </summary>
        public virtual void Write(object obj, int nId, string sFormat, params object[] args)
        {
            try
            {
                CCELoggingItem logItem = new CCELoggingItem();
                this.FillObjectInformation(obj, logItem);
                logItem.p_nId = nId;
                logItem.p_sText = string.Format(sFormat, args);
                Write(logItem);
            }
            catch
            { }
        }

        public virtual void Write(object obj, System.Exception e)
        {
            try
            {
                CCELoggingItem logItem = new CCELoggingItem();
                this.FillObjectInformation(obj, logItem);
                // Type.ToString gives the namespace-qualified type name, for example
                // CE.PriroTec.Mathematics.CGpsDegree. A null obj throws here, so nothing is logged
                // for it.
                logItem.p_sModule = string.Format("{0}", obj.GetType());
                logItem.p_sText = e.Message;
                Write(logItem);
            }
            catch
            { }
        }

        protected virtual void FillObjectInformation(object obj, CCELoggingItem logItem)
        {
            if (logItem == null || obj == null) return;
            System.Attribute[] attrs = System.Attribute.GetCustomAttributes(obj.GetType());
            foreach (System.Attribute attr in attrs)
            {
                // If a type carries several aClass attributes, the last one returned wins.
                if (attr is CE.PriroTec.InfoAttribute.aClass)
                {
                    CE.PriroTec.InfoAttribute.aClass a = (CE.PriroTec.InfoAttribute.aClass)attr;
                    if (a != null) logItem.p_sClass = a.GetName();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Global logging facility. Can be used to run the logging manager object. 
    /// </summary>
    public class CCEGlobLogging
    {
        /// <summary>
        /// Global logging manager
        /// </summary>
        public static CCELoggingManager p_logMan
        {
            get { return m_logMan; }
        }
        /// <summary>
        /// One shared instance; its p_log starts null, so writes do nothing until a logger is
        /// assigned.
        /// </summary>
        private static CCELoggingManager m_logMan = new CCELoggingManager();
    }
}
