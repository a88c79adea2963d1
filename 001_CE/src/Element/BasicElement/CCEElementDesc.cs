/*
 * Describes one element type: its name, flags, attribute descriptions and allowed child names.
 * CreateBasicElement builds an element with one typed attribute per description, each set to its
 * default. GetSqlCreateTable and GetSqlInsert turn the same description list into SQL, and both
 * walk p_attrDescList in order.
 */
using System;
using CE.Element.Attribute;
using CE.PriroTec;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;
using CE.PriroTec.StringHelper;


namespace CE.Element.BasicElement
{
	[aAuthor("Jan Sample")]
	[aClass("CCEElementDesc")]
	public class CCEElementDesc
	{
		private string						m_sName = null;
		private bool						m_bRoot = false;
		/// <summary>
		/// Read by the XML tree's ExistOneChild: when true, each name in p_elemChildNameList is
		/// created as a child if it is missing after loading.
		/// </summary>
		private bool						m_bExistOneChild = false;
		/// <summary>
		/// When false, GetSqlCreateTable returns an empty string.
		/// </summary>
		private bool						m_bDbTable = false;
		/// <summary>
		/// When true, the table gets a _PARENT_ID column and inserts end with NULL for it.
		/// </summary>
		private bool						m_bDbParent = true;

		private CCEAttributeDescList		m_attrDescList = new CCEAttributeDescList();
		private CCEElementNameList			m_elemChildNameList = new CCEElementNameList();

		public CCEElementDesc()
		{
		}

		public string p_sName
		{
			get{return m_sName;}
			set{m_sName = value;}
		}

		public bool p_bRoot
		{
			get{return m_bRoot;}
			set{m_bRoot = value;}
		}

		public bool p_bExistOneChild
		{
			get{return m_bExistOneChild;}
			set{m_bExistOneChild = value;}
		}

		public bool p_bDbTable
		{
			get{return m_bDbTable;}
			set{m_bDbTable = value;}
		}

		public bool p_bDbParent
		{
			get{return m_bDbParent;}
			set{m_bDbParent = value;}
		}
	
		public CCEAttributeDescList p_attrDescList
		{
			get{return m_attrDescList;}
		}

		public CCEElementNameList p_elemChildNameList
		{
			get{return m_elemChildNameList;}
		}

		public CCEBasicElement CreateBasicElement()
		{
			CCEBasicElement			basicElement = new CCEBasicElement(p_sName);

			if (basicElement != null)
			{
				// Each element points back to this description, which ExistOneChild reads later.
				basicElement.p_elemDesc = this;

				if (p_attrDescList != null)
				{
					CCEAttributeDesc			attrDesc = null;
					CCEAttribute				attr = null;

					try
					{
						for (int i=0; i<p_attrDescList.Count; i++)
						{
							attr = null;
							attrDesc = (CCEAttributeDesc)p_attrDescList[i];
							if (attrDesc != null)
							{
								// Attributes are added in description order, and GetSqlInsert
								// later reads them back by that same index. A data type with no
								// case here gives no attribute.
								switch(attrDesc.p_dataType)
								{
									case CCEAttribute.EAttrDataType.ADT_INT:		attr = new CCEIntAttribute(attrDesc.p_sName);			break;
									case CCEAttribute.EAttrDataType.ADT_FLOAT:		attr = new CCEFloatAttribute(attrDesc.p_sName);			break;
									case CCEAttribute.EAttrDataType.ADT_DOUBLE:		attr = new CCEDoubleAttribute(attrDesc.p_sName);		break;
									case CCEAttribute.EAttrDataType.ADT_DECIMAL:	
										// A decimal with a unit type set becomes a unit attribute;
										// it is created with 0 and then given the default below.
										if (attrDesc.p_unitType != CE.PriroTec.Mathematics.ECEUnitType.UNIT_UNDEF_FIRST)
											attr = new CCEDecimalUnitAttribute (attrDesc.p_sName, 0, attrDesc.p_unitType);	
										else
											attr = new CCEDecimalAttribute(attrDesc.p_sName);		
										break;
									case CCEAttribute.EAttrDataType.ADT_CHAR:		attr = new CCECharAttribute(attrDesc.p_sName);			break;
									case CCEAttribute.EAttrDataType.ADT_STRING:		attr = new CCEStringAttribute(attrDesc.p_sName);		break;
									case CCEAttribute.EAttrDataType.ADT_BOOL:		attr = new CCEBoolAttribute(attrDesc.p_sName);			break;
									case CCEAttribute.EAttrDataType.ADT_COUNTRY:	attr = new CCountryAttribute(attrDesc.p_sName);			break;
									case CCEAttribute.EAttrDataType.ADT_DATETIME:	attr = new CCEDateTimeAttribute(attrDesc.p_sName);		break;
								}
								if (attr != null)
								{
									// Every attribute starts from its description's default text.
									attr.p_sValue = attrDesc.p_sDefault;
									attr.AddAttributeDesc(ref attrDesc);
									basicElement.AddAttribute(attr);
								}
							}
						}
					}
					catch (ArgumentOutOfRangeException e)
					{
						// An index error stops the loop and is logged; attributes added so far
						// stay on the returned element.
						CCEGlobLogging.p_logMan.Write(this, e);
					}
				}
			}

			return basicElement;
		}



		public string GetSqlCreateTable()
		{
			CCEGlobLogging.p_logMan.Write(this, 100, "GetSqlCreateTable - Entry");

			if (!p_bDbTable)
				return "";

			string								sSql;
			CCEAttributeDesc					elemAttrDesc = null;
			bool								bFirstField = true;

			// list of primary keys
			CCEStringList						primaryKSList = new CCEStringList();

			sSql = string.Format("CREATE TABLE {0} (", p_sName);	
			try
			{
				for (int i=0; i<p_attrDescList.Count; i++)
				{
					string							sField = "";
					elemAttrDesc = (CCEAttributeDesc)p_attrDescList[i];
					if (elemAttrDesc != null)
					{
						bool							bOk = true;
						// Column types: int, bool and country map to int; float, double and
						// decimal map to float; char maps to nchar(1); string maps to nchar of the
						// text description's p_nMaxChar; date-time maps to nchar(25). Any other
						// type yields no column.
						switch(elemAttrDesc.p_dataType)
						{
							case CCEAttribute.EAttrDataType.ADT_INT:
							case CCEAttribute.EAttrDataType.ADT_BOOL:
							case CCEAttribute.EAttrDataType.ADT_COUNTRY:		sField += string.Format("{0} int",		elemAttrDesc.p_sName);			break;

							case CCEAttribute.EAttrDataType.ADT_FLOAT:
							case CCEAttribute.EAttrDataType.ADT_DOUBLE:
							case CCEAttribute.EAttrDataType.ADT_DECIMAL:		sField += string.Format("{0} float",	elemAttrDesc.p_sName);			break;

							case CCEAttribute.EAttrDataType.ADT_CHAR:			sField += string.Format("{0} nchar(1)",	elemAttrDesc.p_sName);			break;

							case CCEAttribute.EAttrDataType.ADT_STRING:
								int								numChar = 50;
								CCETextAttributeDesc			textAttrDesc = (CCETextAttributeDesc)elemAttrDesc;
								if (textAttrDesc != null)
									numChar = textAttrDesc.p_nMaxChar;
								sField += string.Format("{0} nchar({1})",	elemAttrDesc.p_sName, numChar);		
								break;
							case CCEAttribute.EAttrDataType.ADT_DATETIME:		
								sField += string.Format("{0} nchar(25)",	elemAttrDesc.p_sName);			
								break;
							default:
								bOk = false;
								break;
						}
						if (bOk)
						{
							if (elemAttrDesc.p_bRequired)
								sField += " NOT NULL";
							
							// A number default goes into the SQL text as is; a text default is quoted,
							// with its single quotes doubled.
							if (elemAttrDesc.p_sDefault.Length > 0)
								sField += string.Format(elemAttrDesc is CCENumberAttributeDesc ? " DEFAULT {0}" : " DEFAULT '{0}'", elemAttrDesc.p_sDefault.Replace("'", "''"));
							
							// Key columns are gathered here and written as one PRIMARY KEY clause
							// at the end.
							if (elemAttrDesc.p_bPrimaryKey)
								primaryKSList.Add(elemAttrDesc.p_sName);
						}
					}

					if (sField.Length > 0)
					{
						// bFirstField puts a comma only between columns; a skipped type leaves
						// sField empty and adds none.
						if (bFirstField)
						{bFirstField = false;}
						else {sSql += ", ";}
						sSql += sField;
					}
				}

				if (p_bDbParent)
				{
					if (bFirstField)
					{bFirstField = false;}
					else {sSql += ", ";}
					sSql += "_PARENT_ID int";
				}

				// With no key column, an identity column _ID becomes the key. Example: for Person
				// with Name as a string of 30 and Age as an int, neither a key, with empty
				// defaults and p_bDbParent set, the result is CREATE TABLE Person (Name nchar(30),
				// Age int, _PARENT_ID int, _ID int identity(1,1) NOT NULL, PRIMARY KEY (_ID));
				if (primaryKSList.Count == 0)
				{
					if (bFirstField)
					{bFirstField = false;}
					else {sSql += ", ";}
					sSql += "_ID int identity(1,1) NOT NULL";
					primaryKSList.Add("_ID");
				}

				// add primary keys
				if (primaryKSList.Count > 0)
				{
					string					sKeyList = "";
					bool					bFirst = true;

					for (int i=0; i<primaryKSList.Count; i++)
					{
						string						sKey = (string)primaryKSList[i];
					
						sKey.Trim();
						// Empty names are left out of the key list.
						if (sKey.Length > 0)
						{
							if (bFirst)
							{bFirst = false;}
							else {sKeyList += ", ";}

							sKeyList += string.Format("{0}", sKey);
						}
					}
					if (sKeyList.Length > 0)
						sSql += string.Format(", PRIMARY KEY ({0})", sKeyList);
				}
			
			}
			catch (ArgumentOutOfRangeException e)
			{
				// After an index error, the SQL built so far is still closed with ); and returned.
				CCEGlobLogging.p_logMan.Write(this, e);
			}

			sSql += ");";

			CCEGlobLogging.p_logMan.Write(this, 100, "GetSqlCreateTable sSql:[{0}]", sSql);
			return sSql;
		}


		/// <summary>
		/// Quotes every value and doubles single quotes, matching attributes to descriptions by
		/// position; a _PARENT_ID column gets NULL. Any error, such as a null element, gives an
		/// empty string.
		/// </summary>
		public string GetSqlInsert(CCEBasicElement element)
		{
			System.Text.StringBuilder	sqlBuilder = new System.Text.StringBuilder();
            bool						b_first = true;

			try
			{
				sqlBuilder.Append("INSERT INTO ");
				sqlBuilder.Append(p_sName);
				sqlBuilder.Append(" VALUES (");

				for(int i=0; i<p_attrDescList.Count; i++)
				{
					CCEAttribute			attr = (CCEAttribute)element.p_attrList.GetAt(i);

					if(b_first)
						b_first = false;
					else
						sqlBuilder.Append(",");

					// A null ToFormal text appends nothing, which leaves ''. Example: if ToFormal
					// gives O'Neil and 42 and p_bDbParent is set, the result is INSERT INTO Person
					// VALUES ('O''Neil','42',NULL).
					string					sValue = attr.ToFormal();
					sqlBuilder.Append("'");
					sqlBuilder.Append(sValue == null ? sValue : sValue.Replace("'", "''"));
					sqlBuilder.Append("'");

				}
				if (p_bDbParent)
					sqlBuilder.Append(",NULL");
				sqlBuilder.Append(")");
			}
			catch
			{
				sqlBuilder = new System.Text.StringBuilder();
			}

			return sqlBuilder.ToString();
		}
		
	}
}
