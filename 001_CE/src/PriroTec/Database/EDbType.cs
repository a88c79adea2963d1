/*
 * Database provider kinds numbered 0 to 5, with DBT_NONE at zero.
 */
namespace CE.PriroTec.Database
{
    public enum EDbType
    {
        DBT_NONE    = 0,
        DBT_OLEDB   = 1,
        DBT_ODBC    = 2,
        DBT_SQL     = 3,
        DBT_ORACLE  = 4,
        DBT_SQL_CE  = 5
    }


}
