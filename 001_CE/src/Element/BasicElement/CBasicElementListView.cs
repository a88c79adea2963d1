/*
 * Lists the child elements of a parent element in a details view, one row per child and one column
 * per attribute. Reload clears rows and columns and rebuilds both from the parent's child list,
 * optionally filtered by name. Column headers come only from the first child's attributes.
 * Selection helpers refresh, remove or add rows, and p_selectedElement returns the element behind
 * the first selected row.
 */
using System.Windows.Forms;

using CE.Element.Attribute;
using CE.PriroTec.List;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CBasicElementListView.
	/// </summary>
    [aAuthor("John Doe")]
    [aClass("CBasicElementListView")]
	public class CBasicElementListView : ListView
    {
        #region Class Members

        private CCEBasicElement m_parentElement = null;
        /// <summary>
        /// Null means no filter; the value is passed on to the child list's GetFirst.
        /// </summary>
        private string m_sFilterName = null;
        
        #endregion
        
        #region Constructors and Destructors

        public CBasicElementListView(CCEBasicElement parentElement)
        {
            m_parentElement = parentElement;
            // Called from the constructor, so the list is filled as soon as it is created.
            Reload();
        }

        public CBasicElementListView(CCEBasicElement parentElement, string sFilterName)
        {
			m_parentElement = parentElement;
			m_sFilterName = sFilterName;
			Reload();
        }
        
        #endregion
        
        #region Control of Properties of Element

        public virtual void Reload()
        {
            Items.Clear();
            // Cleared before the parent check, so a null parent leaves an empty list with no
            // columns.
            Columns.Clear();
            
            // Verify if m_parentElement exists:
            if(m_parentElement == null) 
                return;

            // BeginUpdate and EndUpdate hold back redrawing while all rows are added.
            BeginUpdate();

            InitializeListView();

            AddItems();

            EndUpdate();
        }

        protected virtual void InitializeListView() 
        {
            View = View.Details;
            CheckBoxes = false;
            FullRowSelect = true;
        }

        protected virtual void AddItems() 
        {
            // Get first element of child element list:
            CCEBasicElement basicElem = null;
            // GetNext below continues the walk this call starts.
            m_parentElement.p_childElementList.GetFirst(out basicElem, m_sFilterName);
            
            // Create Listview columns based on attributes of firstelement:
            // --> if no element exists no columns for listview can be instantiate!
            if(basicElem != null)
            {
                CCEAttribute attr = null;
                string sLastAttrName = "";
                basicElem.p_attrList.GetFirst(out attr);
                while(attr != null)
                {
                    // Every column is 80 pixels wide and right-aligned whatever the attribute
                    // type. Since only the first child is asked, a child with more attributes gets
                    // extra subitems without headers.
                    HorizontalAlignment horzAlign = HorizontalAlignment.Right;

                    // Add Column:
                    Columns.Add(sLastAttrName = attr.p_sName, 80, horzAlign);
                    basicElem.p_attrList.GetNext(out attr);
                }
            }
            
            // Add all elements of child element list to listview:
            while(basicElem != null)
            {
                // Versuchen ein CBasicElementListViewItem zu erzeugen:
                CBasicElementListViewItem newItem = new CBasicElementListViewItem(basicElem);
                if(newItem != null)
                    Items.Add(newItem);
                m_parentElement.p_childElementList.GetNext(out basicElem);
            }
        }

        public CCEBasicElement p_selectedElement
        {
            get
            {
                if(SelectedItems.Count == 0)
                    return null;
                // Rows added by AddItems and AddElement are CBasicElementListViewItem, so the cast
                // holds for them; only the first of several selected rows is used.
                return ((CBasicElementListViewItem)SelectedItems[0]).p_basicElement;
            }
            set{;}
        }
        
        #endregion

		#region Additional internal and external Methods

        public void UpdateSelected() 
        {
            // Rewrites each selected row's text from its element's attributes after the element
            // was changed elsewhere.
            foreach(CBasicElementListViewItem item in SelectedItems)
                item.UpdateData();
        }
        
        /// <summary>
        /// Removes the rows only; the parent element keeps its children, as AddElement adds none.
        /// </summary>
        public void RemoveSelected() 
        {
            while(SelectedItems.Count > 0)
                Items.Remove(SelectedItems[0]);
        }
        
        public void AddElement(CCEBasicElement newElement)
        {
            // Versuchen ein CBasicElementListViewItem zu erzeugen:
            CBasicElementListViewItem newItem = new CBasicElementListViewItem(newElement);
            if(newItem != null)
                Items.Add(newItem);
            // When MultiSelect is on, as it is by default, selecting the new row adds it to any
            // current selection.
            newItem.Selected = true;
        }

		#endregion
	}
}
