namespace CE.PriroTec.Mathematics
{
    /// <summary>
    /// Summary description for ECEUnitSystem.
    /// </summary>
    public enum ECEUnitSystem
    {
        /// <summary>
        /// SI is 0, so an unset field means SI units.
        /// </summary>
        UNITMODE_SI = 0,
        UNITMODE_US = 1
    }
}
