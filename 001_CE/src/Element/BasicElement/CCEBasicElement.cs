/*
 * A node in an element tree. Each element owns a list of attributes, a list of child elements and
 * a link to its parent. Attributes can be set by index, by name, from another element or through a
 * name-mapping array. They are read through a path syntax that can climb to the parent and descend
 * into named children. An optional element description limits which elements a parent accepts as
 * children, and a changed flag set on any node is pushed up to the root.
 */
using System.Text;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Exception;
using CE.PriroTec.Mathematics;
using CE.PriroTec.List;
using CE.Element.Attribute;
using CE.Element.BasicElement;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEBasicElement.
	/// </summary>
	/// 
	
	public class CCEBasicElement
	{
		protected CCEAttributeList			m_attrList          	= null;
		protected CCEBasicElement			m_parentElement     	= null;
		protected CCEBasicElementList		m_childElementList  	= null;
		private int							m_nId					= 0;
		private string						m_sName					= "";
		private bool						m_bChanged				= false;

		// for creation with minimal data
		protected CCEElementDesc			m_elemDesc				= null;
		
		// ctor & dtor
		public CCEBasicElement( string sName )
		{
			m_sName				= sName;
			m_parentElement		= null;

			Initialize();
		}
		public CCEBasicElement( string sName, CCEBasicElement parentElement )
		{
			m_sName				= sName;
			// The parent given here is stored directly, which skips the child-name check in the
			// p_parentElement setter, and this element is not added to the parent's child list.
			m_parentElement		= parentElement;

			Initialize();
		}
		private void Initialize()
		{
			m_attrList         = new CCEAttributeList();
			m_childElementList = new CCEBasicElementList();
		}
		~CCEBasicElement()
		{
			m_attrList = null;
			m_childElementList = null;
		}

		// access 
		public int p_nId
		{
			get{ return m_nId; }
			set{ m_nId = value; }
		}
		public string p_sName
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		public bool p_bChanged
		{
			get{ return m_bChanged; }
			// Because the setter recurses, the value is written on every ancestor up to the root,
			// so clearing the flag on a child also clears it on its parents.
			set { m_bChanged = value; if( p_parentElement != null ) p_parentElement.p_bChanged = value; }
		}

		public CCEAttributeList p_attrList
		{
			get{ return m_attrList; }
		}
		public CCEBasicElementList p_childElementList
		{
			get{ return m_childElementList; }
		}
		public CCEBasicElement p_parentElement
		{
			get{ return m_parentElement; }
			set
			{
				bool bSet = true;
				// A null value throws here. When the new parent has a description with a
				// child-name list, this element's name must be found in it; a parent without a
				// description accepts any child.
				if( value.m_elemDesc != null && value.m_elemDesc.p_elemChildNameList != null )
				{
					string sName = this.p_sName;
					object arrChildNames = value.m_elemDesc.p_elemChildNameList[sName];
					bSet = (arrChildNames != null);
				}

				if( bSet )
					m_parentElement = value;
				else
					throw new CEElementException( "Parent-Element kann nicht gesetzt werden." );
			}
		}

		// Funktionen
		public virtual int AddAttribute( CCEAttribute newAttr )
		{
			return m_attrList.Add( newAttr );
		}

		public virtual bool SetAttribute( int nIndex, string sValue )
		{
			return m_attrList.Set( nIndex, sValue );
		}
		
		public virtual bool SetAttribute( string sName, string sValue )
		{
			return m_attrList.Set( sName, sValue );
		}
		
		public virtual bool SetAttribute( CCEAttribute attr )
		{
			if( attr != null )
				return m_attrList.Set( attr.p_sName, attr.p_sValue );
			return false;
		}

		public virtual bool SetAttribute( CCEBasicElement element )
		{
			if( element == null ) return false;
			// Copies values by name from the other element. Names this element lacks are skipped,
			// and the result is true for any non-null element.
			for( int i = 0; i < element.p_attrList.Count; i++ )
			{
				CCEAttribute attr = (CCEAttribute)element.p_attrList[i];
				if( attr != null ) SetAttribute( attr.p_sName, attr.p_sValue );
			}
			return true;
		}

		public virtual bool SetAttribute( CCEBasicElement element, string[] arrAttrPair )
		{
			if( element == null || arrAttrPair == null ) return false;

			try
			{
				// Entries are read in pairs as (target name here, source name there), so
				// {"Size","Width"} sets this element's Size to the other element's Width. With an
				// odd length the last pair overruns the array; that exception is swallowed and
				// true is still returned.
				for( int i = 0; i < arrAttrPair.Length; i = i+2 )
				{
					CCEAttribute attr = element.p_attrList.GetAt( arrAttrPair[i+1] );
					if( attr != null ) SetAttribute( arrAttrPair[i], attr.p_sValue );
				}
			}
			catch
			{
			}
			return true;
		}

		public virtual CCEAttribute GetAttribute( string sName )
		{
			CCEAttribute attr = null;

			CCEBasicElement element = this;
			StringBuilder attrName = new StringBuilder();
			// '<' moves to the parent, and '>' moves to the child that the child list's GetFirst
			// finds for the text read so far. Each step clears that text, and the text left at the
			// end names the attribute. For example, "<Item>Price" reads Price from the child Item
			// of this element's parent. A step that yields no element ends the walk, and the
			// result is null.
			for( int i = 0; i < sName.Length && element != null; i++ )
			{
				switch( sName[i] )
				{
					case '<':
						element = element.p_parentElement;
						attrName = new StringBuilder();
						break;
					case '>':
						CCEBasicElement childElement = element;
						element.m_childElementList.GetFirst( out childElement, attrName.ToString() );
						element = childElement;
						attrName = new StringBuilder();
						break;
					case '=':
					default:
						attrName.Append( sName[i] );
						break;
				}
			}
			if( element != null )
				attr = element.p_attrList.GetAt( attrName.ToString() );

			return attr;
		}
		
		public virtual void SetDefaultValue()
		{
			for( int i = 0; i < p_attrList.Count; i++ )
			{
				CCEAttribute attr = (CCEAttribute)p_attrList[i];
				if( attr != null )
					attr.SetDefaultValue();
			}
		}

		// Child
		public virtual void AddChildElement( CCEBasicElement childElement )
		{
			try
			{
				if( childElement != null )
				{
					// The parent is set first. If the description rejects this child, the
					// CEElementException is caught and the child is not added.
					childElement.p_parentElement = this;
					m_childElementList.Add( childElement );
				}
			}
			catch( CEElementException )
			{
				// Child-Element kann nicht eingefügt werden, da kein Element nach Typenvorschriften
			}
		}

		public virtual void DeleteChildElement( CCEBasicElement childElement )
		{
			try
			{
				m_childElementList.Remove( childElement );
			}
			catch
			{
			}
		}

		public virtual void Delete()
		{
			try
			{
				// Removes this element from its parent's child list but leaves m_parentElement
				// pointing at that parent.
				if( p_parentElement != null )
					p_parentElement.DeleteChildElement( this );
			}
			catch
			{
			}
        }

        public CCEElementDesc p_elemDesc
        {
            get { return m_elemDesc; }
            set { m_elemDesc = value; }
        }

        // Copy
        public virtual CCEBasicElement Copy()
		{
			// The copy keeps the name, gets a copied attribute list and shares the same
			// description object. It has no parent, no children, id 0 and a clear changed flag.
			CCEBasicElement copy = new CCEBasicElement( m_sName );
			copy.m_attrList = m_attrList.Copy();
            copy.p_elemDesc = p_elemDesc;

			return copy;
		}
	}
}
