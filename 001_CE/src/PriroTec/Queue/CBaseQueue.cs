/*
 * Queue that accepts one type. The class name given to the constructor is resolved with
 * Type.GetType, and Enqueue drops any object that is neither that type nor derived from it.
 * Enqueue and Dequeue each lock SyncRoot.
 */
using System;
using System.Collections;

namespace CE.PriroTec.Queue
{
	/// <summary>
	/// Summary description for BaseQueue.
	/// </summary>
	public class CBaseQueue : System.Collections.Queue
	{
		protected string m_sClassName = null;
		protected Type	 m_typeClass = null;

		public CBaseQueue(string sClassName)
		{
			m_sClassName = sClassName;
			// An empty name, or one that Type.GetType cannot resolve (it then returns null),
			// disables the type check. The name must be non-null.
			if (m_sClassName.Length > 0)
				m_typeClass = Type.GetType(m_sClassName);
		}

		protected bool VerifyType(object obj)
		{
			if (m_typeClass != null)
				return (obj.GetType().IsSubclassOf(m_typeClass) || obj.GetType() == m_typeClass);
			return true;
		}

		public override void Enqueue(object obj)
		{
			lock (SyncRoot)
			{
				if (VerifyType(obj))
				base.Enqueue (obj);
			}
		}

		public override object Dequeue()
		{
			lock (SyncRoot)
			{
				// As in the base Queue, dequeuing from an empty queue throws
				// InvalidOperationException.
				return base.Dequeue ();
			}
		}

	}
}
