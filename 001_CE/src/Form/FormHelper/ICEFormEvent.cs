/*
 * Callback that receives a CCEButton click together with its event arguments.
 */
using System;

namespace CE.Form.FormHelper
{
    using CE.Form.ExtendedControl;


    public interface ICEFormEvent
    {
        void OnClickButton(CCEButton btn, EventArgs e);
    }
}
