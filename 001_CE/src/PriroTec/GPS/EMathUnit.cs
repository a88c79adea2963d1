namespace CE.PriroTec.GPS
{
    public enum EMathUnit 
    {
        /// <summary>
        /// MU_NONE is the zero default; metres are the only unit.
        /// </summary>
        MU_NONE  = 0,
        MU_METER = 1,
    }
}
