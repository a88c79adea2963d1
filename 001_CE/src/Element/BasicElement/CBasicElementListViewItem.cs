/*
 * Shows one element as a list view row. The first attribute's display text becomes the row's text,
 * and each further attribute becomes a subitem, in attribute-list order. The element is kept in
 * Tag, and UpdateData later refreshes the texts in place.
 */
using System.Windows.Forms;

using CE.Element.Attribute;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CBasicElementListViewItem.
	/// </summary>
	[aClass("CBasicElementListViewItem")]
	[aAuthor("John Doe")]
	public class CBasicElementListViewItem : ListViewItem
	{
        /// <summary>
        /// Leaves Tag empty, so p_basicElement is null and UpdateData does nothing.
        /// </summary>
        public CBasicElementListViewItem() : base()
		{
		}

        public CBasicElementListViewItem(string s) : base(s)
        {
		}

        public CBasicElementListViewItem(CCEBasicElement basicElement) : base()
        {
            p_basicElement = basicElement;
            AddAttributes();
        }

        private void AddAttributes()
        {
            if(p_basicElement == null) 
                return;

            CCEAttribute attr = null;
            int iSubItem = 0;
            p_basicElement.p_attrList.GetFirst(out attr);
            while(attr != null)
            {
                if(iSubItem == 0) 
                    this.Text = attr.ToDisplay();
                else 
                    this.SubItems.Add(attr.ToDisplay());
                
                iSubItem++;
                p_basicElement.p_attrList.GetNext(out attr);
            }
        }

        public void UpdateData()
        {
            if(p_basicElement == null) 
                return;

            CCEAttribute attr = null;
            int iSubItem = 0;
            p_basicElement.p_attrList.GetFirst(out attr);
            while(attr != null)
            {
                // SubItems[0] is the row's own text, so index 0 updates the first attribute.
                // Attributes beyond the subitems made at creation are skipped: three attributes
                // give SubItems 0 to 2, and a fourth added later is not shown.
                if(iSubItem < this.SubItems.Count) 
                    this.SubItems[iSubItem].Text = attr.ToDisplay();
                
                iSubItem++;
                p_basicElement.p_attrList.GetNext(out attr);
            }
        }

        /// <summary>
        /// Kept in Tag, as the tree node keeps its element.
        /// </summary>
        public CCEBasicElement p_basicElement {get{return (CCEBasicElement)this.Tag;} set{this.Tag = value;}}
        
	}
}
