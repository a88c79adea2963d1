/*
 * Numbers button kinds consecutively from BT_OK at 0 to BT_USERDEFINED at 14, covering dialog
 * actions such as OK, Cancel and Back.
 */
namespace CE.Form.ExtendedControl
{
	/// <summary>
	/// Summary description for EButtonType.
	/// </summary>
	public enum EButtonType
	{
		BT_OK		= 0,
		BT_CANCEL	= 1,
		BT_HELP		= 2,
		BT_CLOSE	= 3,
		BT_EXIT		= 4,
		BT_CONTINUE	= 5,
		BT_BACK		= 6,
		BT_DETAIL	= 7,
		BT_ADD		= 8,
		BT_SEARCH	= 9,
		BT_NEW		= 10,
		BT_REMOVE	= 11,
		BT_NAVIGATE	= 12,
		BT_GETCOORD	= 13,
		BT_USERDEFINED = 14
	}
}
