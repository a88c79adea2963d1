/*
 * Shows an element tree as nodes that each carry their element, with a context menu whose items
 * call an ICEBasicElementMenuHandler. Setting p_baseElemTree, or constructing with a tree,
 * rebuilds all nodes from its root, depth first. OnMouseDown records the node under the pointer in
 * m_clickedNode, which AddElementToNode(element) and RemoveSelectedNode act on.
 * AddElementToCurrentSelected and p_selectedElement use the selection instead, and the two can
 * differ. Adding or removing nodes changes only the view, not the element tree.
 */
using System;
using System.Windows.Forms;
using CE.Element.Attribute;
using CE.PriroTec;
using CE.PriroTec.InfoAttribute;
using CE.PriroTec.Logging;

namespace CE.Element.BasicElement
{
	/// <summary>
	/// Summary description for CCEElementTreeView.
	/// </summary>
	[aClass("CCEElementTreeView")]
	[aAuthor("Jan Sample")]
	public class CCEElementTreeView:TreeView
	{
		private CCEBasicElementTree					m_baseElemTree = null;
		/// <summary>
		/// Node under the pointer at the last mouse down; it is null after a click on empty space.
		/// </summary>
		private CCEElementTreeNode					m_clickedNode = null;
		private ICEBasicElementMenuHandler			m_contextMenuHandler = null;

		public CCEElementTreeView()
		{
			CreateContextMenu();
		}

		public CCEElementTreeView(CCEBasicElementTree baseElemTree, ICEBasicElementMenuHandler contextMenuHandler)
		{
			m_baseElemTree = baseElemTree;
			m_contextMenuHandler = contextMenuHandler;
			Reload();
			CreateContextMenu();
		}

		public CCEBasicElementTree p_baseElemTree
		{
			get{return m_baseElemTree;}
			set
			{
				m_baseElemTree = value;
				Reload();
			}
		}

		protected virtual void Reload()
		{
			// Nodes are cleared even when no tree is set, so a null tree leaves the view empty.
			// BeginUpdate and EndUpdate keep the control from redrawing for every added node.
			this.Nodes.Clear();
			if (m_baseElemTree != null)
			{
				this.BeginUpdate();
				InitializeNodes(null, m_baseElemTree.p_rootElement);
				this.EndUpdate();
			}
		}

		public void InitializeNodes(CCEElementTreeNode parentNode, CCEBasicElement parentElement)
		{
			if (parentElement != null)
			{
				int							nIndex = 0;
				CCEElementTreeNode			node = new CCEElementTreeNode(parentElement);

				// A null parent node puts the element at the top level, which Reload uses for the
				// root.
				if (parentNode == null)
					nIndex = this.Nodes.Add(node);
				else
					nIndex = parentNode.Nodes.Add(node);

				CCEBasicElement				childElement = null;
				parentElement.p_childElementList.GetFirst(out childElement);
				while (childElement != null)
				{
					InitializeNodes(node, childElement);
					parentElement.p_childElementList.GetNext(out childElement);
				}
			}
		}


		public void AddElementToCurrentSelected(CCEBasicElement childElement)
		{
			if (childElement != null)
			{
				// Nothing is added when no node is selected.
				CCEElementTreeNode				node = (CCEElementTreeNode)this.SelectedNode;

				if (node != null)
				{
					CCEElementTreeNode				childNode = new CCEElementTreeNode(childElement);
					if (childNode != null)
					{
						int								nIndex = 0;
						nIndex = node.Nodes.Add(childNode);
					}
				}
			}
		}

		public void AddElementToNode(CCEElementTreeNode parentNode, CCEBasicElement childElement)
		{
			if (parentNode != null && childElement != null)
			{
				CCEElementTreeNode				childNode = new CCEElementTreeNode(childElement);
				if (childNode != null)
				{
					int								nIndex = 0;
					nIndex = parentNode.Nodes.Add(childNode);
				}
			}
		}

		public CCEBasicElement p_selectedElement
		{
			get
			{
				CCEElementTreeNode				node = (CCEElementTreeNode)this.SelectedNode;
				if (node != null)
					return node.p_basicElement;
				else
					return null;
			}
			set
			{
			}
		}

		protected virtual void CreateContextMenu()
		{
			// A menu is created only when none exists, so the Popup handler is attached once and a
			// menu set earlier is kept.
			if (this.ContextMenu == null)
			{
				this.ContextMenu = new ContextMenu();
				this.ContextMenu.Popup +=new EventHandler(OnPopupContextMenu);
			}
		}

		/// <summary>
		/// New, Delete and Properties go straight to the menu handler; without one the menu stays
		/// empty.
		/// </summary>
		protected void OnPopupContextMenu(Object sender, System.EventArgs evtArg)
		{
			// Rebuilding on each popup keeps old items from piling up.
			this.ContextMenu.MenuItems.Clear();
			if (m_contextMenuHandler != null)
			{
				this.ContextMenu.MenuItems.Add(new MenuItem("New", new EventHandler(m_contextMenuHandler.OnMenuItemNew)));
				this.ContextMenu.MenuItems.Add(new MenuItem("Delete", new EventHandler(m_contextMenuHandler.OnMenuItemDelete)));
				this.ContextMenu.MenuItems.Add(new MenuItem("Properties", new EventHandler(m_contextMenuHandler.OnMenuItemProperties)));
			}
		}

		/// <summary>
		/// Adds below the node last clicked; with none, nothing is added.
		/// </summary>
		public virtual void AddElementToNode(CCEBasicElement childElement)
		{
			try
			{
				AddElementToNode(m_clickedNode, childElement);
			}
			catch(Exception e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}

		/// <summary>
		/// Removes the node last clicked from wherever it sits; exceptions are logged rather than
		/// thrown.
		/// </summary>
		public virtual void RemoveSelectedNode()
		{
			try
			{
				this.m_clickedNode.Remove();
				// After the removal, the current selection becomes the clicked node, so a second
				// call removes that node.
				m_clickedNode = (CCEElementTreeNode)this.SelectedNode;
			}
			catch(Exception e)
			{
				CCEGlobLogging.p_logMan.Write(this, e);
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs evtArg)
		{
			// The node is recorded before base handling, so handlers raised by the base call
			// already see it.
			m_clickedNode = (CCEElementTreeNode)this.GetNodeAt(evtArg.X, evtArg.Y);
			base.OnMouseDown(evtArg);
		}

	}
}
