/*
 * Walks a list of CCEBasicElement objects forward, optionally keeping only elements of one name or
 * one id, and finds the first element whose named attribute has a given value. The GetFirst
 * overloads store the filter in m_sFilterName or m_nFilterId, and the public GetNext reads those
 * fields to pick a filtered or plain step. A walk must therefore start with GetFirst, and a second
 * GetFirst on the same list replaces the filter for later GetNext calls. Every step goes through
 * GetNextElement, which casts what the base list returns.
 */
using CE.Element.Attribute;

namespace CE.Element.BasicElement
{
	public class CCEBasicElementList:CE.PriroTec.List.CCEArrayList
	{
		/// <summary>
		/// Filter state read by GetNext: a null name and a negative id both mean no filter. Each
		/// GetFirst sets at most one of them and resets the other.
		/// </summary>
		private string			m_sFilterName = null;
		private int				m_nFilterId = -1;

		public CCEBasicElementList():base("CE.BasicElement.CCEBasicElement")
		{
		}

		public bool GetFirst(out CCEBasicElement element)
		{
			object						searchElement = null;
			bool						bOk;

			bOk = base.GetFirst(out searchElement);
			// Clears any filter left by an earlier filtered walk, so the GetNext calls that follow
			// return every element.
			m_sFilterName = null;
			m_nFilterId = -1;
			element = (CCEBasicElement)searchElement;

			return bOk;
		}

		public bool GetFirst(out CCEBasicElement element, string sFilterName)
		{
			object						searchElement = null;
			bool						bOk;

			// The filter is stored before the first step so that later GetNext calls keep skipping
			// to elements of this name; names compare with string equality, which is ordinal and
			// case-sensitive.
			m_sFilterName = sFilterName;
			m_nFilterId = -1;
			bOk = base.GetFirst(out searchElement);
			element = (CCEBasicElement)searchElement;
			// When the filter name is null, the walk starts at the first element.
			if (element != null)
				if (m_sFilterName != null)
				{
					if (element.p_sName != m_sFilterName)
						bOk = GetNext(out element, m_sFilterName);
				}

			return bOk;
		}

		public bool GetFirst(out CCEBasicElement element, int nFilterId)
		{
			object						searchElement = null;
			bool						bOk;

			m_sFilterName = null;
			m_nFilterId = nFilterId;
			bOk = base.GetFirst(out searchElement);
			element = (CCEBasicElement)searchElement;

			// When the first element has another id, the walk skips forward to the first match.
			// Only ids of 0 or more carry into later GetNext calls: GetFirst(out e, -2) filters
			// this first step, but GetNext then sees a negative id and returns every following
			// element.
			if (element != null && element.p_nId != m_nFilterId)
				bOk = GetNext(out element, m_nFilterId);

			return bOk;
		}

		public bool GetNext(out CCEBasicElement element)
		{
			bool					bOk = false;

			// The name filter is checked before the id filter.
			if (m_sFilterName != null)
				bOk = GetNext(out element, m_sFilterName);
			else
				if (m_nFilterId >= 0)
					bOk = GetNext(out element, m_nFilterId);
				else
					bOk = GetNextElement(out element);

			return bOk;
		}

		protected bool GetNext(out CCEBasicElement element, string sFilterName)
		{
			bool		bOk = GetNextElement(out element);

			// Skips elements until one has the wanted name or the base list reports the end; false
			// means there is no further match.
			while (bOk && element.p_sName != sFilterName)
			{
				bOk = GetNextElement(out element);
			}

			return bOk;
		}

		protected bool GetNext(out CCEBasicElement element, int nFilterId)
		{
			bool		bOk = GetNextElement(out element);

			while (bOk && element.p_nId != nFilterId)
			{
				bOk = GetNextElement(out element);
			}

			return bOk;
		}

		protected bool GetNextElement(out CCEBasicElement element)
		{
			object						searchElement = null;
			bool						bOk;

			bOk = base.GetNext(out searchElement);
			element = (CCEBasicElement)searchElement;
			return bOk;
		}


		/// <summary>
		/// Returns the first element whose attribute of the same name has a value equal, by string
		/// equality, to searchAttr's value, or null if none does. It starts an unfiltered walk, so
		/// a filter set by an earlier GetFirst is dropped.
		/// </summary>
		public CCEBasicElement SearchElementInList(CCEAttribute searchAttr)
		{
			if (searchAttr == null)
				return null;
			
			bool								bSearch = false;
			CCEBasicElement						searchElement = null;

			this.GetFirst(out searchElement);
			while (!bSearch && (searchElement != null))
			{
				CCEAttribute			attr;

				// Elements without an attribute of that name are passed over, not matched.
				attr = searchElement.p_attrList.GetAt(searchAttr.p_sName);
				if (attr != null)
					bSearch = attr.p_sValue == searchAttr.p_sValue;

				if (!bSearch)
					this.GetNext(out searchElement);
			}

			if (bSearch)
				return searchElement;
			else
				return null;
		}

	}
}
