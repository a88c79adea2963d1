/*
 * Shows a tree of basic elements at the left of the window and, when the tree is double-clicked, a
 * property panel for the selected element to its right. The constructor builds the tree view
 * before InitializeComponent adds it to the form's controls, so InitializeTreeView must run first.
 * Each double-click discards the previous panel and builds a new one from the tree's selected
 * element, sized to fill the space beside the tree.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;


namespace CE.Element.BasicElement
{
	/// <summary>
	/// Main form to hold the tree and the element panel
	/// </summary>
    public class CBasicElementTreeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created by InitializeTreeView; its width decides where the element panel starts.
        /// </summary>
        private CCEElementTreeView m_treeViewElem = null;
        /// <summary>
        /// Holds the panel for the last double-clicked element; it stays null until the first
        /// double-click.
        /// </summary>
        private CCEBasicElementPanel m_elemPanel = null;
        /// <summary>
        /// Required designer variable
        /// </summary>
        private System.ComponentModel.Container components = null;

        public CBasicElementTreeForm(CCEBasicElementTree baseElemTree) 
        {
            InitializeTreeView(baseElemTree);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeTreeView(CCEBasicElementTree baseElemTree)
        {
            this.m_treeViewElem = new CCEElementTreeView(baseElemTree, 
                                                         null);
            this.m_treeViewElem.ImageIndex = -1;
            this.m_treeViewElem.Location = new System.Drawing.Point(0, 0);
            this.m_treeViewElem.SelectedImageIndex = -1;
            // A 300-pixel width leaves half of the 600-pixel client area for the element panel.
            this.m_treeViewElem.Size = new System.Drawing.Size(300, 288);
            // In this form, double-clicking is the way to show an element's properties.
            this.m_treeViewElem.DoubleClick += new EventHandler(treeViewElem_DoubleClick);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(600, 300);
            this.Controls.Add(this.m_treeViewElem);
            this.Text = "BasicElementTreeForm";
		}

        private void treeViewElem_DoubleClick(object sender, EventArgs e)
        {
            ShowElementProperties();
        }

        private void ShowElementProperties()
        {
            if (null != this.m_elemPanel)
            {
                // Removing the old panel first keeps one panel at a time beside the tree.
                this.Controls.Remove(this.m_elemPanel);
                this.m_elemPanel = null;
            }
            this.m_elemPanel = new CCEBasicElementPanel(m_treeViewElem.p_selectedElement);
            if (null != this.m_elemPanel)
            {
                SetPanelSize();
                this.Controls.Add(this.m_elemPanel);
            }
        }

        private void SetPanelSize()
        {
            if (null != this.m_elemPanel)
            {
                // With a 600x300 client area and a 300-wide tree, the panel sits at (300, 0) and
                // is 300 by 300; this is worked out only when a panel is created.
                m_elemPanel.Location = new Point(m_treeViewElem.Width, 0);
                m_elemPanel.Width = this.ClientSize.Width - m_treeViewElem.Width;
                m_elemPanel.Height = this.ClientSize.Height;
            }
        }

        #endregion
    }
}
