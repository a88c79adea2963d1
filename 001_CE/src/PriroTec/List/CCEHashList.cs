using System;
using System.Collections;


namespace CE.PriroTec.List
{
	/// <summary>
	/// Summary description for CCEHashList.
	/// </summary>
	public class CCEHashList : System.Collections.Hashtable
	{
		protected string		m_sClassName		= null;
		protected Type			m_typeClass			= null;
		protected IEnumerator	m_enumElement		= null;

		/// <summary>
		/// A null name throws. An empty name, or one that Type.GetType cannot resolve, leaves type
		/// checks off.
		/// </summary>
		public CCEHashList( string sClassName ) : base()
		{
			m_sClassName = sClassName;
			if( m_sClassName.Length > 0 )
				m_typeClass = Type.GetType( m_sClassName );
		}

		//

		protected bool VerifyType( object obj )
		{
			// Accepts the exact type or a subclass. With no type set, every object passes. A null
			// object throws.
			if( m_typeClass != null )
				return obj.GetType().IsSubclassOf( m_typeClass ) || obj.GetType() == m_typeClass;
			return true;
		}

		/// <summary>
		/// Returns false instead of adding a value of the wrong type. A duplicate key throws from
		/// Hashtable.Add.
		/// </summary>
		public virtual bool Append( object key, object value )
		{
			bool bRet = false;

			if( VerifyType( value ) )
			{
				base.Add( key, value );
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Walks the values. Restarts the single shared cursor, so only one walk per list can be
		/// active at a time.
		/// </summary>
		public bool GetFirst( out object value )
		{
			m_enumElement = this.Values.GetEnumerator();
			return GetNext( out value );
		}

		/// <summary>
		/// Returns false at the end of the walk, after an exception, or when the current item fails
		/// the type check. The cursor is cleared in the first two cases.
		/// </summary>
		public bool GetNext( out object value )
		{
			value = null;
			try
			{
				if( m_enumElement != null )
				{
					if( m_enumElement.MoveNext() )
					{
						if( VerifyType( m_enumElement.Current ) )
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
			return value != null;
		}
	}
}
