/*
 * Country identifiers with explicit, non-consecutive numeric values; Unknown is zero.
 */
namespace CE.PriroTec.Country
{
	public enum ECountryCode
	{
        Unknown = 0,
        USA = 1,
        RUS = 7,
        YUG = 39,
        ENG = 44,
        GER = 49
	}
}
