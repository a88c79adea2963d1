namespace CE.Form.ExtendedControl
{
    public interface IBasicListControlItemAgent
    {
        // Query if one more item exist
		bool ExistItem(int nIndex);
        // Get text and tag from item
        void GetItemText(int nIndex, out string[] arrText, out object objTag);
    }
}
