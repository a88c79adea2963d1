/*
 * Collects upper-case attribute data type names as string constants; the struct holds no instance
 * state.
 */
using System;

namespace CE.Element.Attribute
{
    public struct CCEAttributeDataTypeName
    {
        /// <summary>
        /// INT and INTEGER, BOOL and BOOLEAN, and CHAR and CHARACTER are distinct strings, so a
        /// plain comparison with one name does not match the other.
        /// </summary>
        public const string ADTN_INT        = "INT";
        public const string ADTN_INTEGER    = "INTEGER";
        public const string ADTN_FLOAT      = "FLOAT";
        public const string ADTN_DOUBLE     = "DOUBLE";
        public const string ADTN_DECIMAL    = "DECIMAL";
        public const string ADTN_BOOL       = "BOOL";
        public const string ADTN_BOOLEAN    = "BOOLEAN";
        public const string ADTN_CHAR       = "CHAR";
        public const string ADTN_CHARACTER  = "CHARACTER";
        public const string ADTN_STRING     = "STRING";
        public const string ADTN_DATETIME   = "DATETIME";
        public const string ADTN_COUNTRY    = "COUNTRY";
    }

}
