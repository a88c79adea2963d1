/*
 * Ordered attribute list built on CCEArrayList. It adds typed first/next walks, lookup and value
 * setting by name or by position, and element-by-element copying.
 */
using System;

using CE.PriroTec.Mathematics;
using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeList.
	/// </summary>
	public class CCEAttributeList : CCEArrayList
	{
		public CCEAttributeList() : base( "CE.Attribute.CCEAttribute" )
		{
		}

		public bool GetFirst( out CCEAttribute attr )
		{
			object value = null;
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
			bool bFound = false;
			CCEAttribute attr = null;
			
			// Linear walk from the start. The first attribute whose name equals sName exactly,
			// with case counting, wins, and the walk ends when it yields null.
			GetFirst( out attr );
			while( attr != null && bFound == false )
			{
				if( attr.p_sName == sName ) bFound = true;
				else GetNext( out attr );
			}
			
			if ( bFound ) return attr;
			else return null;
		}

		public bool Set( int nIndex, string sValue )
		{
			bool bRet = false;
			// Any exception from the index lookup or the cast, such as an index past the end, is
			// swallowed and gives false.
			try
			{
				CCEAttribute attr = (CCEAttribute)this[nIndex];
				if( attr != null )
				{
					attr.p_sValue = sValue;
					bRet = true;
				}
			}
			catch( Exception )
			{
			}
			return bRet;
		}

		public bool Set( string sName, string sValue )
		{
			bool bRet = false;
			CCEAttribute attr = null;
			
			// Only the first attribute with a matching name is changed; later attributes with the
			// same name keep their values.
			GetFirst( out attr );
			while( attr != null && bRet == false )
			{
				if( attr.p_sName == sName ) 
				{
					bRet = true;
					attr.p_sValue = sValue;
				}
				else GetNext( out attr );
			}
			return bRet;
		}

		public CCEAttributeList Copy()
		{
			CCEAttributeList copy = new CCEAttributeList();
			if ( copy == null ) return null;

			CCEAttribute attr = null;
			// The new list holds what each attribute's own Copy returns, in the same order, and
			// skips null items.
			for( bool bOk = GetFirst( out attr ); bOk != false; bOk = GetNext( out attr ) )
			{
				if ( attr != null ) copy.Add( attr.Copy() );
			}
			return copy;
		}
	}
}
