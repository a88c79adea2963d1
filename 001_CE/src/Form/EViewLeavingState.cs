namespace CE.Form
{
	/// <summary>
	/// Summary description for EViewLeavingState.
	/// </summary>
	public enum EViewLeavingState
	{
		/// <summary>
		/// Unknown is 0, so an unset state reads as Unknown.
		/// </summary>
		Unknown		= 0,
		Ok			= 1,
		Cancel		= 2,
		Back		= 3,
		Continue	= 4,
		Close		= 5,
        Exit        = 6
	}
}
