/*
 * Tree node that shows an element's name and keeps the element in the node's Tag, which
 * p_basicElement reads back; nodes made with the string or empty constructors return null there.
 */
using System.Windows.Forms;
using CE.PriroTec.InfoAttribute;

namespace CE.Element.BasicElement
{
	[aAuthor("Jan Sample")]
	[aClass("CCEElementTreeNode")]
	public class CCEElementTreeNode:TreeNode
	{
		public CCEElementTreeNode():base()
		{

		}

		public CCEElementTreeNode(string s):base(s)
		{

		}

		public CCEElementTreeNode(CCEBasicElement basicElement)
		{
			this.Text = basicElement.p_sName;
			this.p_basicElement = basicElement;
		}

		public CCEBasicElement p_basicElement
		{
			get
			{
				return (CCEBasicElement)this.Tag;
			}
			set
			{
				this.Tag = value;
			}
		}

	}
}
