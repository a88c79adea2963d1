using System;
using System.Collections;

using CE.PriroTec;
using CE.PriroTec.Database;
using CE.PriroTec.Logging;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Founds all descriptions for a model
	/// </summary>
	public class CCEElementDescManager : ICEElementCreator
	{
		// List of basic elements
		private CCEElementDescList m_elemDescList = null;
		/// <summary>
		/// Prototypes by class name; each is built once from its description and later requests get
		/// a copy of it.
		/// </summary>
		private CCEBasicElementSortedList m_elemList = new CCEBasicElementSortedList();

		private CCEBasicElement		m_rootElement = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CCEElementDescManager()
		{
		}

		public CCEElementDescList p_elemDescList
		{
			get {return m_elemDescList;} 
			set{m_elemDescList = value;}
		}

		public CCEBasicElement p_rootElement
		{
			get
			{
				// The root is built lazily on first read; if no description is marked root it
				// stays null and the search runs again on every read.
				if( m_rootElement == null )
					CreateRootElement();
				
				return m_rootElement;
			}
		}

		/// <summary>
		/// creates the root basic element
		/// </summary>
		/// <returns></returns>
		protected bool CreateRootElement()
		{
			// Cleared first so a failed search returns false instead of keeping an older root.
			m_rootElement = null;
			if( p_elemDescList != null )
			{
				// look for root
				bool bFound = false;

				ICollection	valueCollection = p_elemDescList.Values;
				IEnumerator myEnumerator = valueCollection.GetEnumerator();

				myEnumerator.Reset();

				// Stops at the first description marked root; any later root flags are ignored.
				while( !bFound && myEnumerator.MoveNext() )
				{
					CCEElementDesc ed = (CCEElementDesc)myEnumerator.Current;
					if( ed != null )
					{
						if( ed.p_bRoot )
						{
							m_rootElement = ed.CreateBasicElement();
							bFound = true;
						}
					}
				}

			}

			return (m_rootElement != null);
		}

		/// <summary>
		/// creates a copy of a basic element
		/// </summary>
		/// <param name="sClassName">class name of the basic element</param>
		/// <param name="basicElement">out: element</param>
		/// <returns>is true if successfull created </returns>
		public bool CreateBasicElement(string sClassName, out CCEBasicElement basicElement)
		{
			CCEBasicElement be = null;
			basicElement = null;

			if( sClassName.Length == 0 )
				return false;

			if( m_elemList != null )
			{
				// A cached prototype wins, so a description changed after the first request is not
				// seen for that class name.
				be = (CCEBasicElement)m_elemList[sClassName];
				if( p_elemDescList != null &&
					be == null )
				{
					CCEElementDesc elemDesc = (CCEElementDesc)p_elemDescList[sClassName];
					if( elemDesc != null )
					{
						be = elemDesc.CreateBasicElement();
						// A root made here replaces the root built by CreateRootElement; it is a
						// copy, so edits to the root do not reach the prototype.
						if( elemDesc.p_bRoot )
							m_rootElement = be.Copy();

						// remember this prototype
					}

					// Only successfully built prototypes are cached; an unknown class name is
					// looked up again on each call.
					if( be != null )
						m_elemList.Add(sClassName, be);
				}
			}

			// Callers always get a copy, never the cached prototype, so editing the result cannot
			// change later copies.
			if( be != null )
				basicElement = be.Copy();

			return (basicElement != null);
		}

		#region DB Methods
		/// <summary>
		/// Gets all sql create table statements for all elements in the manager
		/// </summary>
		/// <returns></returns>
		public CSqlCollection GetSqlCreateTable()
		{
			// creates a collection
			CSqlCollection sqlCollection = new CSqlCollection();

			if( sqlCollection != null &&
				p_elemDescList != null )
			{
				// Any exception ends the loop silently, so the collection may hold only the
				// statements gathered up to that point.
				try
				{
					IDictionaryEnumerator myEnumerator = p_elemDescList.GetEnumerator();

					while( myEnumerator.MoveNext() )
					{
						CCEElementDesc elemDesc = (CCEElementDesc) myEnumerator.Value;
						if( elemDesc != null )
						{
							// get the create table statement for each element
							string sql = elemDesc.GetSqlCreateTable();
							// Descriptions that give an empty statement add no entry.
							if( sql.Length > 0 )
								sqlCollection.Add(sql);
						}

					}
				}
				catch( Exception )
				{
				}
			}
	
			return sqlCollection;
		}

		/// <summary>
		/// returns the insert for one element
		/// </summary>
		/// <param name="element">element</param>
		/// <returns>sql insert statement</returns>
		public string GetSqlInsert(CCEBasicElement element)
		{
			CCEElementDesc ed = element.p_elemDesc;
			// The element must carry its own description; a null element or description throws
			// here.
			return ed.GetSqlInsert(element);
		}

		#endregion
	}
}
