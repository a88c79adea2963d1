using CE.PriroTec.List;

namespace CE.Element.Attribute
{
	/// <summary>
	/// Summary description for CAttrViewDescPropertyList.
	/// </summary>
	public class CAttrViewDescPropertyList : CCEArrayList
	{
        /// <summary>
        /// Only CAttrViewDescProperty objects and their subclasses, plus null, can be added.
        /// </summary>
        public CAttrViewDescPropertyList() : base("CE.Element.Attribute.CAttrViewDescProperty") {}
	}
}
