/*
 * Numbers currency, percent, time, length, mass, angle, temperature and electrical units from 1 to
 * 19 between two boundary markers.
 */
namespace CE.PriroTec.Mathematics
{
    /// <summary>
    /// Summary description for ECEUnitType.
    /// </summary>
    public enum ECEUnitType
    {
        /// <summary>
        /// UNIT_UNDEF_FIRST and UNIT_UNDEF_LAST bracket the real units, so a value v is a defined
        /// unit when FIRST &lt; v &lt; LAST.
        /// </summary>
        UNIT_UNDEF_FIRST        = 0,
        
        UNIT_CURRENCY_EURO = 1,
        UNIT_PERCENT_NORM = 2,
        UNIT_PERCENT      = 3,
        UNIT_SEC = 4,
        UNIT_MIN = 5,
        UNIT_HOUR = 6,
        UNIT_M = 7,
        UNIT_CM = 8,
        UNIT_MM = 9,
        UNIT_KG = 10,
        UNIT_GRAMM = 11,
        UNIT_ANGLE_DEGREE = 12,
        UNIT_DEGREE_CELSIUS = 13,
        UNIT_DEGREE_FAHRENHEIT = 14,
        UNIT_DEGREE_KELVIN = 15,
        UNIT_V = 16,
        UNIT_A = 17,
        UNIT_OHM = 18,
        UNIT_W = 19,
        
        /// <summary>
        /// A new unit goes before this marker, and the marker's value is then raised so that every
        /// real unit stays strictly between the two markers.
        /// </summary>
        UNIT_UNDEF_LAST         = 20
    }
}
