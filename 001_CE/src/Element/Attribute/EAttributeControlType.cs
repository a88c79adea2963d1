namespace CE.Element.Attribute
{
    /// <summary>
	/// Diferent types of attribute controls
	/// </summary>
	public enum EAttributeControlType
	{
		/// <summary>
		/// ACT_DEFAULT is 0, the value of an unset control type.
		/// </summary>
		ACT_DEFAULT		= 0,
		ACT_TEXTBOX		= 1,
		ACT_CHECKBOX	= 2,
		ACT_BUTTON		= 3,
		ACT_LABEL		= 4,
        ACT_MULTILINELABEL = 5,
        ACT_HLINE       = 6
	}
}
