/*
 * Describes how one attribute is shown: its name, long name, control type, visibility, read-only
 * state, an optional format string, a list of display property sections and a list of attribute
 * names. Both lists are created on first access. The write-only text setters p_sProperty and
 * p_sAttr fill them by splitting packed strings, and GetProperty reads a parsed section back by
 * index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CE.PriroTec.FontHelper;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeViewDesc.
	/// </summary>
    /// 
    [aClass("CCEAttributeViewDesc")]
    [aAuthor("Jan Novak")]
	public class CCEAttributeViewDesc
	{
		private string							m_sName;
		private string							m_sLongname;
		private CAttributeControlType				m_controlType   = new CAttributeControlType( EAttributeControlType.ACT_DEFAULT );
		private bool							m_bVisible      = true;
		private bool							m_bReadOnly     = false;
		private CAttrViewDescPropertyList		m_propertyList  = null;
		private CAttrNameList					m_attrNameList  = null;
		private string							m_sFormat      = null;

		public CCEAttributeViewDesc() {}

		//

		public string p_sName
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		public string p_sLongname
		{
			get{ return m_sLongname; }
			set{ m_sLongname = value; }
		}

		public CAttributeControlType p_controlType
		{
			get{ return m_controlType; }
			set{ m_controlType = value; }
		}

		public string p_sControlType
		{
            // The text is parsed as a control-type keyword, so unknown text yields ACT_DEFAULT.
            set { m_controlType = new CAttributeControlType(value); }
		}

		public bool p_bVisible
		{
			get{ return m_bVisible; }
			set{ m_bVisible = value; }
		}

		public bool p_bReadOnly
		{
			get{ return m_bReadOnly; }
			set{ m_bReadOnly = value; }
		}

		public string p_sProperty
		{
			set
			{
				string strAll = value;
				// Each '|' section becomes one CAttrViewDescProperty, appended after any already
				// in the list, so setting the text twice keeps both sets. A null value throws
				// here.
				string[] strArrProperties = strAll.Split( '|' );
				foreach( string strProperty in strArrProperties )
				{
					CAttrViewDescProperty property = new CAttrViewDescProperty();

					Point location = new Point();
					Size size = new Size();

					// Fields by position are
					// visible;x;y;width;height;fontname;fontsize;style;fg;bg. For example,
					// "true;10;20;100;25" gives a visible property at (10,20), 100 by 25 in size,
					// with font and colours left at their defaults.
					string[] arrStrings = strProperty.Split( ';' );
					for( int i = 0; i < arrStrings.Length; i++ )
					{
						// Each field is parsed inside its own try, so a bad field keeps that
						// field's default while the others still apply. An empty section therefore
						// yields one property with every default.
						try
						{
							switch( i )
							{
								case 0: property.p_bVisible = Convert.ToBoolean( arrStrings[i] ); break;
								case 1: location.X = Convert.ToInt32( arrStrings[i] ); break;
								case 2: location.Y = Convert.ToInt32( arrStrings[i] ); break;
								case 3: size.Width = Convert.ToInt32( arrStrings[i] ); break;
								case 4: size.Height = Convert.ToInt32( arrStrings[i] ); break;
								case 5: property.p_sFontName = arrStrings[i]; break;
								case 6: property.p_fFontSize = Convert.ToSingle( arrStrings[i] ); break;
								case 7: property.p_fontStyle = CFontHelper.GetFontStyleFromString( arrStrings[i] ); break;
								// Colours are read as hexadecimal RGB, so "FF0000" is 16711680, and
								// they are made opaque before the value reaches Color.FromArgb.
								case 8: property.p_colorFG = Color.FromArgb( Convert.ToInt32( arrStrings[i], 16 ) | unchecked((int)0xFF000000) ); break;
								case 9: property.p_colorBG = Color.FromArgb( Convert.ToInt32( arrStrings[i], 16 ) | unchecked((int)0xFF000000) ); break;
							}
						}
						catch
						{
						}
					}
					property.p_location = location;
					property.p_size = size;

					p_propertyList.Add( property );
				}
			}
		}

		public CAttrViewDescPropertyList p_propertyList
		{
			get
			{
				if( m_propertyList == null )
					m_propertyList = new CAttrViewDescPropertyList();
				return m_propertyList;
			}
		}

		public CAttrViewDescProperty GetProperty( int nIndex )
		{
			CAttrViewDescProperty property = null;
			try
			{
				// The index is one of the EPROPERTY_TAG values. Any exception from the lookup,
				// such as a missing section, gives null.
				property = (CAttrViewDescProperty)p_propertyList.GetAt( nIndex );
			}
			catch
			{
			}
			return property;
		}

		public CAttrNameList p_attrNameList
		{
			get
			{
				if( m_attrNameList == null )
					m_attrNameList = new CAttrNameList();
				return m_attrNameList;
			}
		}

		public string p_sAttr
		{
			set
			{
				string strAll = value;
				// Every '|'-separated piece is appended as a name without trimming, so an empty
				// string adds one empty name.
				string[] strArrAttributes = strAll.Split( '|' );
				foreach( string strAttribute in strArrAttributes )
					p_attrNameList.Add( strAttribute );
			}
        }

        public string p_sFormat
        {
            get { return m_sFormat; }
            set { m_sFormat = value; }
        }
    }
}
