namespace CE.Form.ExtendedControl
{
    /// <summary>
    /// Summary description for EButtonAlignment.
    /// </summary>
    public enum EButtonAlignment
    {
        /// <summary>
        /// BA_HORZ is 0, so buttons default to horizontal layout.
        /// </summary>
        BA_HORZ = 0,
        BA_VERT = 1
    }
}
