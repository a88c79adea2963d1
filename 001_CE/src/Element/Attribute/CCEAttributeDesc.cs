/*
 * Abstract base for the data description of one attribute: its name, data type, unit, whether it
 * is required or a primary key, its default value text and whether it is saved.
 * CCEAttributeDescFactory creates the concrete subclasses and sets the type and unit; the other
 * values are set through the properties.
 */
using System;

using CE.PriroTec.Mathematics;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeDesc.
	/// </summary>
	/// 

	[aAuthor( "Jan Novak" )]
	[aClass( "CCEAttributeDesc" )]
	public abstract class CCEAttributeDesc
	{
		/// <summary>
		/// Index of a description in an attribute's description list.
		/// </summary>
		public enum EATTR_DESC_INDEX
		{
			DI_DEFAULT_VALUE = 0,
		}

		private string              m_sName;
		/// <summary>
		/// These stay ADT_NONE and UNIT_UNDEF_FIRST until the factory or a caller assigns a type
		/// and a unit.
		/// </summary>
		private CCEAttribute.EAttrDataType    m_dataType      = CCEAttribute.EAttrDataType.ADT_NONE;
		private ECEUnitType         m_unitType      = ECEUnitType.UNIT_UNDEF_FIRST;
		private bool                m_bRequired     = false;
		private bool                m_bPrimaryKey   = false;
		private string              m_sDefault      = "";
		/// <summary>
		/// Saving is on unless a caller turns it off.
		/// </summary>
		private bool				m_bSave			= true;

		public CCEAttributeDesc() {}

		//---------

		public string p_sName
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		public CCEAttribute.EAttrDataType p_dataType
		{
			get{ return m_dataType; }
			set{ m_dataType = value; }
		}

		public ECEUnitType p_unitType
		{
			get{ return m_unitType; }
			set{ m_unitType = value; }
		}

		public bool p_bRequired
		{
			get{ return m_bRequired; }
			set{ m_bRequired = value; }
		}

		public bool p_bPrimaryKey
		{
			get{ return m_bPrimaryKey; }
			set{ m_bPrimaryKey = value; }
		}

		public string p_sDefault
		{
			get{ return m_sDefault; }
			set{ m_sDefault = value; }
		}

		public bool p_bSave
		{
			get{ return m_bSave; }
			set{ m_bSave = value; }
		}
	}
}
