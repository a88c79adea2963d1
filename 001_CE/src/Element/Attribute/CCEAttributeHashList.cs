/*
 * Attribute collection keyed by name, built on CCEHashList. It adds typed walks, lookup by name,
 * setting a value by name, and copying into a CCEAttributeList.
 */
using System;

using CE.PriroTec.Mathematics;
using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeHashList.
	/// </summary>
	public class CCEAttributeHashList : CCEHashList
	{
		public CCEAttributeHashList() : base( "CE.Attribute.CCEAttribute" )
		{
		}

		public bool GetFirst( out CCEAttribute attr )
		{
			object value = null;
			// Restarts the list's single shared enumerator, so calling GetFirst inside another
			// walk ends that walk.
			bool bRet = base.GetFirst( out value );
			attr = (CCEAttribute)value;
			return bRet;
		}

		public bool GetNext( out CCEAttribute attr )
		{
			object value = null;
			bool bRet = base.GetNext( out value );
			attr = (CCEAttribute)value;
			return bRet;
		}

		public virtual CCEAttribute GetAt( string sName )
		{
			// The Hashtable indexer gives null for a missing name, which Set reports as false.
			CCEAttribute attr = (CCEAttribute)this[sName];
			return attr;
		}

		public bool Set( string sName, string sValue )
		{
			bool bRet = false;
			CCEAttribute attr = GetAt( sName );
			if( attr != null )
			{
				attr.p_sValue = sValue;
				bRet = true;
			}
			return bRet;
		}

		public CCEAttributeList Copy()
		{
			CCEAttributeList copy = new CCEAttributeList();
			if ( copy == null ) return null;

			CCEAttribute attr = null;
			// The walk stops at the first null value. The copy follows hash order rather than
			// insertion order, and it drops the keys.
			for( bool bOk = GetFirst( out attr ); bOk != false; bOk = GetNext( out attr ) )
			{
				if ( attr != null ) copy.Add( attr.Copy() );
			}
			return copy;
		}
	}
}
