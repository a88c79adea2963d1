using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;

namespace CE.Form.ExtendedControl
{
	/// <summary>
	/// defines the author tag
	/// </summary>
	[aAuthor("Alex Norden")]
	[aClass("CBasicGraphicControl")]
	/// <summary>
	/// Contained Controls need the stretched image
	/// </summary>
	public class CBasicGraphicControl : CBasicControl
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CBasicGraphicControl() : base()
		{
		}
	}
}
