/*
 * Holds the display settings for one '|'-separated section of an attribute view description:
 * visibility, position, size, font and colours. CCEAttributeViewDesc fills it field by field when
 * it parses its property text, and any field that the text leaves out or fails to parse keeps the
 * starting value set here.
 */
using System;
using System.Drawing;

using CE.PriroTec.FontHelper;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttrViewDescProperty.
	/// </summary>
	/// 

	[aClass( "CAttrViewDescProperty" )]
	[aAuthor( "Jan Novak" )]
	public class CAttrViewDescProperty
	{
		/// <summary>
		/// Index of a '|'-separated Property section, as GetProperty(int) takes it.
		/// </summary>
		public enum EPROPERTY_TAG : short
		{
			PT_DESCRIPTION = 0,
			PT_FONT = 1,
		}

		private bool			m_bVisible		= true;
		private Point			m_location		= Point.Empty;
		private Size			m_size			= Size.Empty;
		/// <summary>
		/// The font name starts empty and the size at 0, so a section without font fields has no
		/// usable font until both are set.
		/// </summary>
		private string			m_sFontName		= "";
		private float			m_fFontSize		= 0;
		private FontStyle		m_fontStyle		= FontStyle.Regular;
		/// <summary>
		/// Black text on white, unless the section's hexadecimal colour fields replace them.
		/// </summary>
		private Color			m_colorFG		= Color.Black;
		private Color			m_colorBG		= Color.White;

		public CAttrViewDescProperty() {}

		//

		public bool p_bVisible
		{
			get{ return m_bVisible; }
			set{ m_bVisible = value; }
		}

		public Point p_location
		{
			get{ return m_location; }
			set{ m_location = value; }
		}

		public Size p_size
		{
			get{ return m_size; }
			set{ m_size = value; }
		}

		public string p_sFontName
		{
			get{ return m_sFontName; }
			set{ m_sFontName = value; }
		}

		public float p_fFontSize
		{
			get{ return m_fFontSize; }
			set{ m_fFontSize = value; }
		}

		public FontStyle p_fontStyle
		{
			get{ return m_fontStyle; }
			set{ m_fontStyle = value; }
		}

		public Color p_colorFG
		{
			get{ return m_colorFG; }
			set{ m_colorFG = value; }
		}

		public Color p_colorBG
		{
			get{ return m_colorBG; }
			set{ m_colorBG = value; }
		}
	}
}
