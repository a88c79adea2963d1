/*
 * Handles the new, delete and properties menu items of a basic element through standard
 * event-handler signatures.
 */
namespace CE.Element.BasicElement
{
    using System;

    public interface ICEBasicElementMenuHandler
    {
        void OnMenuItemNew(object sender, EventArgs evtArg);
        void OnMenuItemDelete(object sender, EventArgs evtArg);
        void OnMenuItemProperties(object sender, EventArgs evtArg);
    }
}
