/*
 * Lets an attribute carry a unit type that can be read and set.
 */
using System;

namespace CE.Element.Attribute
{
    using CE.PriroTec.Mathematics;
    internal interface ICEAttrUnit
    {
        ECEUnitType p_unitType
        {
            get;
            set;
        }
    }
}
