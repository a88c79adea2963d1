/*
 * Receives button-click and text-change events from attribute controls, each passed with the
 * CBasicAttrControl it came from.
 */
namespace CE.Element.BasicElement
{
    using System;
    using CE.Element.Attribute;

    public interface IBasicElementControlHandler
    {
        void OnButtonClick(object sender, EventArgs evtArg, CBasicAttrControl attrControl);
        void OnTextChanged(object sender, EventArgs evtArg, CBasicAttrControl attrControl);
    }
}
