/*
 * Maps a data-type keyword and a unit text to a new attribute description. Number types, boolean
 * and country get a CCENumberAttributeDesc, while char, string and datetime get a
 * CCETextAttributeDesc. The data type is set on the new object, and the unit is set only when the
 * unit text is not blank.
 */
using System;
using CE.PriroTec.Mathematics;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CCEAttributeDescFactory.
	/// </summary>
	/// 
	[aAuthor( "Jan Novak" )]
	[aClass( "CCEAttributeDescFactory" )]
	public abstract class CCEAttributeDescFactory
	{
		protected CCEAttributeDescFactory()
		{
		}

		public static CCEAttributeDesc Create( string sAttrDataTypeName, string sUnitType )
		{
			CCEAttributeDesc attrDesc = null;
			// The name is trimmed and upper-cased, so " integer " and "INT" both select ADT_INT. A
			// null name throws here.
			sAttrDataTypeName = sAttrDataTypeName.Trim();
			sAttrDataTypeName = sAttrDataTypeName.ToUpper();
			switch( sAttrDataTypeName )
			{
				case "INT":
				case "INTEGER":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_INT;
					break;
				case "FLOAT":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_FLOAT;
					break;
				case "DOUBLE":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_DOUBLE;
					break;
				case "DECIMAL":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_DECIMAL;
					break;
				case "BOOL":
				case "BOOLEAN":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_BOOL;
					break;
				case "CHAR":
				case "CHARACTER":
					attrDesc = new CCETextAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_CHAR;
					break;
				case "STRING":
					attrDesc = new CCETextAttributeDesc();
					attrDesc.p_dataType =  CCEAttribute.EAttrDataType.ADT_STRING;
					break;
                case "DATETIME":
                    attrDesc = new CCETextAttributeDesc();
                    attrDesc.p_dataType = CCEAttribute.EAttrDataType.ADT_DATETIME;
                    break;
				case "COUNTRY":
					attrDesc = new CCENumberAttributeDesc();
					attrDesc.p_dataType = CCEAttribute.EAttrDataType.ADT_COUNTRY;
					break;
				// An unknown keyword leaves attrDesc null, so the unit text is never read and
				// Create returns null.
				default:
					break;
			}

			// Default set
			if( attrDesc != null )
			{
				// UnitType
				sUnitType = sUnitType.Trim();
				if( sUnitType.Length > 0 ) 
				{
					// The unit text must be a decimal integer and is read as the enum's numeric
					// value: "3" gives (ECEUnitType)3, whether or not that value is defined. Text
					// that is not a number throws FormatException to the caller.
					ECEUnitType unitType = (ECEUnitType)( Convert.ToInt32( sUnitType ) );
					attrDesc.p_unitType = unitType; 
				}
			}

			return attrDesc;
		}
	}
}
