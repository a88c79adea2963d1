/*
 * Callback for a click that receives the Windows Forms control involved.
 */
namespace CE.Form.ExtendedControl
{
    using System.Windows.Forms;


    public interface IItemControlHandler
    {
        void OnClick(Control ctrl);
    }
}
