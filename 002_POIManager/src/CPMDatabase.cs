/*
 * Wraps a SQL CE database file that holds POIs, categories, the links between POIs and categories,
 * and addresses. The constructor builds a connection string from the file name; if the file is
 * missing, it creates the database and the tables taken from the element description manager, and
 * then it creates the connection. Insert and update methods open the connection, run serializable
 * transactions, log any exception and mostly close in finally. Search methods open the connection
 * and return a live reader that the caller must close. Errors are logged rather than rethrown:
 * inserts return nothing, updates report false, and searches return whatever reader was obtained,
 * or null.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Globalization;
using System.Data.Common;
using CE.PriroTec.Exception;
using CE.PriroTec.Database;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;
using CE.Element.BasicElement;
using CE.Element.Attribute;
using CE.PriroTec.Format;
using CE.PriroTec.Navigation;


namespace POIManager
{
  /// <summary>
  /// A class which manages all POI database functions.
  /// </summary>
  [aClass("CPMDatabase")]
  [aAuthor("Alex Example")]
  public class CPMDatabase : CMultiDatabase
  {
    /// <summary>
    /// Checked with FileInfo before any connection is made, to decide whether the database must be
    /// created.
    /// </summary>
    private string                  m_sDBFilename       = null;       ///< Name of the filename
    private string                  m_sConnectionString = null;       ///< POI manager connection string
    /// <summary>
    /// Supplies both CREATE TABLE and INSERT statements. With null, CreateTable does nothing, and
    /// the insert methods fail inside their try blocks and log the error.
    /// </summary>
    private CCEElementDescManager   m_elemDescManager   = null;       ///< For committing description elements
    
    public CPMDatabase(string sDBFilename, CCEElementDescManager elemDescManager) :
      base(EDbType.DBT_SQL_CE)
    {
      m_sDBFilename       = sDBFilename;
      // The file name is inserted as is; for example, "poi.sdf" gives "Data Source = poi.sdf".
      m_sConnectionString = string.Format("Data Source = {0}", m_sDBFilename);
      m_elemDescManager   = elemDescManager;

      // Runs before CreateConnection; database creation ends with Close, so the connection starts
      // closed.
      MakeDbExist();    // Check if database exists
      CreateConnection(m_sConnectionString);
    }

    /// <summary>
    /// Create a database if not physically located on hard disk
    /// </summary>
    protected void MakeDbExist()
    {
      FileInfo fileInfo = new FileInfo(m_sDBFilename);
      // Only a missing file triggers creation; an existing file with missing tables is left alone.
      if(!fileInfo.Exists)
      {
        // Create Database
        try
        {
          CreateDatabase();
        }
        catch(Exception e)
        {
          CCEGlobLogging.p_logMan.Write(this, e);
        }
      }
    }
    //! Create POI Database
    protected override void CreateDatabase()
    {
      // Failures in either step are logged here, and Close always runs afterwards.
      try
      {
        // Create database
        this.CreateDatabase(m_sConnectionString);
        // Create table
        CreateTable();
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
      return;
    }
    //! Create tables
    protected void CreateTable()
    {
      // Without a manager, the database file is created with no tables.
      if(m_elemDescManager==null)
        return;

      try
      {
        Open();
        CSqlCollection sqlList = m_elemDescManager.GetSqlCreateTable();
        // All CREATE statements run together in one serializable transaction. Only CCEDbException
        // is caught here; other exceptions reach CreateDatabase's handler after Close.
        ExecuteNonQueryTrans(sqlList, IsolationLevel.Serializable);
      }
      catch(CCEDbException e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
    }

    //! Escape quotes for use inside an SQL string literal
    private static string EscapeSql(string sValue)
    {
      // Doubles each single quote, so O'Hara becomes O''Hara inside a quoted literal; null passes
      // through unchanged.
      return sValue==null ? null : sValue.Replace("'", "''");
    }

    public void InsertPoi(CCEBasicElement elemPoi)
    {
      if(elemPoi==null)
        return;

      try
      {
        // poi strings
        string sSql = m_elemDescManager.GetSqlInsert(elemPoi);
        Open();
        ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);

        CCEBasicElement childElement = null;
        // Each child row is written with its own ExecuteNonQueryTrans call. If a child fails, the
        // loop stops, and this method doesn't undo rows already written.
        elemPoi.p_childElementList.GetFirst(out childElement);
        while(childElement!=null)
        {
          // child strings
          sSql = m_elemDescManager.GetSqlInsert(childElement);
          ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
          // The loop ends only when GetNext sets the out value to null.
          elemPoi.p_childElementList.GetNext(out childElement);
        }

      }
      catch(CCEDbException e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
    }
    public void InsertRelPoiCat(CCEBasicElement elemRelPoiCat)
    {
      if(elemRelPoiCat==null)
        return;

      try
      {
        string sSql = m_elemDescManager.GetSqlInsert(elemRelPoiCat);
        Open();
        ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
      }
      catch(CCEDbException e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
    }
    public void InsertCategory(CCEBasicElement elemCategory)
    {
      if(elemCategory==null)
        return;

      try
      {
        string sSql = m_elemDescManager.GetSqlInsert(elemCategory);
        Open();
        ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
      }
      catch(CCEDbException e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
    }


    /// <summary>
    /// Fills all four tables with generated rows: POI and category ids start at 1 and stop below
    /// 1000 and 20, and relation and address ids stop below 500. Everything runs over one open
    /// connection, each row in its own transaction.
    /// </summary>
    public void InsertTestData()
    {
      try
      {
        string sSql;
        int n=0;

        Open();

        // Insert POI
        for(n=1; n<1000; n++)
        {
          // The invariant culture gives a decimal point; for n=5 the value is float(10.3f+0.005),
          // written as about 10.305.
          string sLatitude = string.Format(NumberFormatInfo.InvariantInfo, "{0}", (float)(10.3f+(n*0.001)));
          string sLongitude = string.Format(NumberFormatInfo.InvariantInfo, "{0}", (float)(49.4f+(n*0.001)));
          sSql = string.Format("INSERT INTO POI VALUES ('{0}','{1}','{2}','{3}','{4}','{5}')", n, "Poi_"+n, "Infotext for POI ("+n+")", 0, sLatitude, sLongitude);
          ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
        }

        // Insert Category
        for(n=1; n<20; n++)
        {
          sSql = string.Format("INSERT INTO CATEGORY VALUES ('{0}','{1}','{2}')", n, "Cat_"+n, "Infotext for Category ("+n+")");
          ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
        }

        // Insert Relationship
        for(n=1; n<500; n++)
        {
          // Category ids cycle through (n%20)+1: n=1 gives 2, n=19 gives 20, and n=20 gives 1.
          sSql = string.Format("INSERT INTO REL_POI_CATEGORY VALUES ('{0}','{1}')", n, ((n%20)+1));
          ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
        }

        // Insert Address
        for(n=1; n<500; n++)
        {
          sSql = string.Format("INSERT INTO ADDRESS VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')", n, "DEU","City_"+n,"PCode_"+n,"Street_"+n, n*3, n*2-1);
          ExecuteNonQueryTrans(sSql, IsolationLevel.Serializable);
        }

      }
      catch(CCEDbException e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      finally
      {
        Close();
      }
    }
    /// <summary>
    /// Searches in two steps when a category is given: first read the POI ids linked to it, then
    /// select POIs by those ids. A negative category id searches by name only.
    /// </summary>
    public IDataReader SearchPoi(CCEIntAttribute attrCatId, CCEAttribute attrName)
    {
      IDataReader dataReader = null;
      try
      {
        StringBuilder sqlQry = new StringBuilder();
        Open();
        // Search for category an get a list of poi ids

        if(attrCatId.p_nValue>=0)
        {
          // Collect data
          sqlQry.Append("SELECT * FROM REL_POI_CATEGORY ");
          sqlQry.Append(" WHERE ");
          sqlQry.Append(" CATEGORY_ID='"+attrCatId.p_nValue+"' ");
        
          dataReader = ExecuteReader(sqlQry.ToString());

          bool bWhere = true;
          bool bOr = false;

          sqlQry = new StringBuilder();
          sqlQry.Append("SELECT * FROM POI ");

          // Builds an OR chain; for ids 3 and 7 and the name "ab", the result is WHERE ID='3' AND
          // NAME LIKE '%ab%' OR ID='7' AND NAME LIKE '%ab%'. AND binds tighter than OR, so each id
          // is paired with the name filter.
          while(dataReader.Read())
          {
            if(bWhere)
            {
              sqlQry.Append(" WHERE ");
              bWhere = false;
            }
            if(bOr)
              sqlQry.Append(" OR ");

            // Column 0 of the relation row is read as the POI id.
            string sPoiId = dataReader.GetValue(0).ToString();
            if(sPoiId.Length>0)
            {
              sqlQry.Append(" ID='"+sPoiId+"' ");
              bOr = true;
            }

                        
            if(attrName.p_sValue.Length>0)
            {
              sqlQry.Append(" AND ");
              sqlQry.Append(" NAME LIKE '%"+EscapeSql(attrName.p_sValue)+"%' ");
            }
          }
          // The first reader is closed before the second query runs on the same connection.
          dataReader.Close();
          // A category without POIs matches none.
          if(bWhere)
            sqlQry.Append(" WHERE 1=0 ");
        }
        else
        {
          // Search for name only
          if(attrName.p_sValue.Length>0)
          {
            sqlQry.Append("SELECT * FROM POI ");
            sqlQry.Append(" WHERE ");
            sqlQry.Append(" NAME LIKE '%"+EscapeSql(attrName.p_sValue)+"%' ");
          }
          else
            sqlQry.Append("SELECT * FROM POI ");
        }


        // order by
        sqlQry.Append(" ORDER BY NAME ");
        // The reader is returned open and the connection is not closed; the caller owns both.
        dataReader = ExecuteReader(sqlQry.ToString());
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return dataReader;
    }
    public IDataReader SearchCategory()
    {
      IDataReader dataReader = null;
      try
      {
        string sqlQry = string.Format("SELECT * FROM CATEGORY");
        Open();

        dataReader = ExecuteReader(sqlQry);

      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return dataReader;
    }
    public IDataReader SearchRelPoiCat(CCEIntAttribute attrPoiId)
    {
      IDataReader dataReader = null;
      try
      {
        // The id goes in as a bare number, while the POI search quotes its ids.
        string sqlQry = string.Format("SELECT * FROM REL_POI_CATEGORY WHERE POI_ID={0}", attrPoiId.p_nValue);
        Open();

        dataReader = ExecuteReader(sqlQry);

      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return dataReader;
    }
    public IDataReader SearchAddress(CCEIntAttribute attrId)
    {
      IDataReader dataReader = null;
      try
      {
        string sqlQry = string.Format("SELECT * FROM ADDRESS WHERE ID={0}", attrId.p_nValue);
        Open();

        dataReader = ExecuteReader(sqlQry);

      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return dataReader;
    }
    
    public bool UpdatePoi(CCEIntAttribute attrPoiId, CCoordinate coord, CAddress address)
    {
      bool bRet = false;
      try
      {
        CSqlCollection sqlList = new CSqlCollection();

        // The formal number format fixes the decimal separator of the coordinates. The coordinates
        // are committed before the address step, so a false result can still leave new coordinates
        // saved.
        sqlList.Add(string.Format(CCEGlobFormat.format.p_numberFormatFormal, "UPDATE POI SET COORD_TYPE='{0}', COORD_X='{1}', COORD_Y='{2}' WHERE ID = '{3}'", 0, coord.p_fXCoord, coord.p_fYCoord, attrPoiId.p_nValue));
        Open();
        ExecuteNonQueryTrans(sqlList, IsolationLevel.Serializable);

        bRet = UpdateAddress(attrPoiId, address);
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return bRet;
    }

    public bool UpdateAddress(CCEIntAttribute attrPoiId, CAddress address)
    {
      bool bRet = false;
      try
      {
        CSqlCollection sqlList = new CSqlCollection();
        // The address row is keyed by the POI id; whether a row is found decides between UPDATE
        // and INSERT.
        IDataReader dataReader = SearchAddress(attrPoiId);
        if(dataReader!=null && dataReader.Read())
        {
          sqlList.Add(string.Format(CCEGlobFormat.format.p_numberFormatFormal, "UPDATE ADDRESS SET COUNTRY='{0}', CITY='{1}', POSTALCODE='{2}', STREET='{3}', HNUMBER='{4}' WHERE ID = '{5}'", address.p_nCountry, EscapeSql(address.p_sCity), EscapeSql(address.p_sPostalCode), EscapeSql(address.p_sStreet), EscapeSql(address.p_sHousenumber), attrPoiId.p_nValue));
        }
        else
        {
          sqlList.Add(string.Format(CCEGlobFormat.format.p_numberFormatFormal, "INSERT INTO ADDRESS VALUES ('{0}','{1}','{2}','{3}','{4}','{5}')", attrPoiId.p_nValue, address.p_nCountry, EscapeSql(address.p_sCity), EscapeSql(address.p_sPostalCode), EscapeSql(address.p_sStreet), EscapeSql(address.p_sHousenumber)));
        }
        // The lookup reader is closed before the write.
        dataReader.Close();

        // Opened again, since the earlier search left the open state to its caller.
        Open();
        ExecuteNonQueryTrans(sqlList, IsolationLevel.Serializable);
        bRet = true;
      }
      catch(Exception e)
      {
        CCEGlobLogging.p_logMan.Write(this, e);
      }
      return bRet;
    }

  }
}
