namespace CE.Form.ExtendedControl
{
    public interface IBasicListControlEventAgent
    {
        // Inform about a click on item
        void OnClickListControlItem(CBasicListItemControl ctrl);
    }
}
