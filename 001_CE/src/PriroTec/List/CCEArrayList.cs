using System;
using System.Collections;

/*
 * ArrayList Adapter
 * 
 * Diese Klasse geht davon aus, dass alle Objekte, die in der
 * Liste hinzugefuegt werden, vom selben Typ sind.
 * 
 * Jede Liste, die von dieser Klasse abgeleitet wird, muss
 * im Konstruktor den Typ dem Konstruktor der Basisklasse 
 * uebergeben. 
 * z.B. "CE.Vector.Double" 
 */

namespace CE.PriroTec.List
{
	/// <summary>
	/// Summary description for CCEArrayList.
	/// </summary>
    public class CCEArrayList : ArrayList
    {
        #region Class Members

		// --------------------------------------------
		// CLASS MEMBERS:
		// --------------------------------------------
		// m_type --> TYPE: beschreibt die Klasse des Objekts (englisch: type)
		// --------------------------------------------
		protected string m_sClassName = null;
		/// <summary>
		/// Stays null when the class name is empty or Type.GetType cannot resolve it, and then
		/// every object is accepted.
		/// </summary>
		protected Type m_typeClass = null;
		protected IEnumerator m_enumElement = null;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sClassName">Type of the Class or SubClass</param>
        public CCEArrayList(string sClassName) 
        {
            // Classnamen speichern:
            m_sClassName = sClassName; 
            // Type bestimmen: (Wichtig: "namespace" vor der Klasse notwendig!)
            if(m_sClassName.Length > 0)
		        m_typeClass = Type.GetType(m_sClassName);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CCEArrayList()
        {
        }

        #endregion

        #region Additional internal and external Methods
		
        /// <summary>
        /// Verifies if the type of the given object is valid for the list.
        /// </summary>
		protected bool VerifyType(Object obj)
		{
			// Null is always accepted, so a list may hold nulls whatever its type.
			if(obj == null)
				return true;
			if(m_typeClass != null) 
                return (obj.GetType().IsSubclassOf(m_typeClass) || obj.GetType() == m_typeClass);
			return true;
		}

        /// <summary>
        /// ueberladene Methode von ArrayList.
        /// </summary>
		public override int Add(Object value)
		{
			// A rejected object is not added, and -1 is returned instead of throwing.
			if(VerifyType(value))
				return base.Add(value);
			return -1;
		}

        /// <summary>
        /// ueberladene Methode von ArrayList.
        /// </summary>
        public override void Insert(int nIndex, Object value)
        {
            if(VerifyType(value)) 
		    {
                // A bad index is swallowed, so a failed insert is silent.
                try
                {
                    base.Insert(nIndex, value);
                }
                catch{}
		    }
		}

        /// <summary>
        /// Returns the object at specified index position or null if an error occurs.
        /// </summary>
        /// <param name="nIndex">index position</param>
        public virtual Object GetAt(int nIndex) 
        {
            try
            {
                // An index out of range gives null, the same as a stored null entry.
                return this[nIndex];
            }
            catch{}
            
            return null;
        }

        /// <summary>
        /// Setzt das aktuelle Objekt an der angegebenen Position oder fuegt sie ans Ende der Listes an
        /// </summary>
        public virtual bool SetAt(int nIndex, Object value) 
        {
            bool bResult = false;

            if(VerifyType(value))
            {
                try
                {
                    // A position beyond the end is reached by padding the list with nulls. For
                    // example, SetAt(5, x) on a 2-element list adds nulls at 2, 3 and 4, then
                    // stores x at 5.
                    if(IsIndexInRange(nIndex, true))
                    {
                        this[nIndex] = value;
                        bResult = true;
                    }
                }
                catch{}
            }

            return bResult;
        }

        /// <summary>
        /// Determine weather the index of an item is in the range of arraylist.
        /// </summary>
        protected bool IsIndexInRange(int nIndex, bool bExtend) 
        {
            bool bResult = false;
            // A negative index is never in range. With bExtend false, an index past the end still
            // returns true, because the else branch sets the result anyway.
            if(nIndex >= 0 && nIndex < this.Count) 
                bResult = true;
            else 
            {
                try 
                {
                    if(bExtend) 
                    {
                        // Padding uses Add(null), which always passes VerifyType because null is
                        // accepted.
                        for(int i = this.Count; i <= nIndex; i++)
                            this.Add(null);
                    }
                    bResult = true;
                }
                catch{}
            }
            return bResult ;
        }

        /// <summary>
        /// Getting the first element in the list. Returns null if no element exists.
        /// </summary>
        /// <param name="value">Object of the list!</param>
        public bool GetFirst(out Object value)
        {
            // The enumerator is stored in the list itself, so only one walk can be in progress per
            // list. Starting a new walk, even a nested one, restarts it.
            m_enumElement = this.GetEnumerator();
            return GetNext(out value);
        }

        public bool GetNext(out Object value)
        {
            value = null;
            try 
            {
                if(m_enumElement != null) 
                {
                    // Changing the list during a walk makes MoveNext throw. The catch below then
                    // ends the walk.
                    if(m_enumElement.MoveNext()) 
                    {
                        // Compatibility concerning NetCF (generic functions not allowed):
                        if(VerifyType(m_enumElement.Current))
                            value = m_enumElement.Current;
                    }
                    else
                        m_enumElement = null;
                }
            }
            catch 
            {
                m_enumElement = null;
            }
            // A null entry or an entry of the wrong type returns false, the same as the end of the
            // list, so callers looping until null stop there.
            return (value != null);
        }

		#endregion

    }
}
