using System;
using System.Windows.Forms;
using System.Drawing;

namespace CE.Form.ControlHelper
{
	/// <summary>
	/// Static sizing helpers and layout spacing constants; it cannot be instantiated.
	/// </summary>
	public class CCEControlHelper
	{
		#region public const

		public const int	CTRL_SPACE_HORZ = 5;
		public const int	CTRL_SPACE_VERT = 5;
		public const int	FORM_FRAME_HORZ = 7;
		public const int	FORM_FRAME_VERT = 7;
		#endregion

		// A check box's text starts after its 13 px glyph and the gap and padding it is drawn in.
		private const int	CHECKBOX_GLYPH_WIDTH = 13;
		private const int	CHECKBOX_TEXT_GAP = 11;

		/// <summary>
		/// Which side AutoSizeControl(Control, ESizeConstraint) fits to the text.
		/// </summary>
		public enum ESizeConstraint
		{
			ASC_WIDTH,
		}

		#region private Constructors
		private CCEControlHelper()
		{
		}
		#endregion
        #region public Methods

        /// <summary>
        /// Sizes the client area to the text plus padding on every side. Example: 40x12 text with
        /// padding 3 gives 46x18.
        /// </summary>
        public static void AutoSizeControl(Control ctrl, int nTextPadding)
        {
            Graphics   grfx   = ctrl.CreateGraphics();
            SizeF      sizef;
            sizef = new SizeF();

            // Measure the string.
            // MeasureString() returns a SizeF structure.
            sizef = grfx.MeasureString(ctrl.Text, ctrl.Font);

            // Convert the SizeF structure to a Size structure
            // by explicit conversion.
            ctrl.ClientSize = new Size(System.Convert.ToInt32(sizef.Width) + (2 * nTextPadding),
                                        System.Convert.ToInt32(sizef.Height) + (2 * nTextPadding));

            grfx.Dispose();

        }

        /// <summary>
        /// ASC_WIDTH fits the width to the text and keeps the height; a check box also keeps room
        /// for its box.
        /// </summary>
        public static void AutoSizeControl(Control ctrl, ESizeConstraint constraint)
        {
            Graphics   grfx   = ctrl.CreateGraphics();
            SizeF      sizef  = grfx.MeasureString(ctrl.Text, ctrl.Font);
            grfx.Dispose();

            if (constraint == ESizeConstraint.ASC_WIDTH)
                ctrl.Width = (int)Math.Ceiling(sizef.Width)
                    + (ctrl is CheckBox ? CHECKBOX_GLYPH_WIDTH + CHECKBOX_TEXT_GAP : 0);
        }

        public static void SizeControl(Control ctrl, int nNumberChar, int nTextPadding)
        {
            Graphics   grfx   = ctrl.CreateGraphics();
            // Width of "A" stands in for every character, so proportional fonts may overflow or
            // leave a gap.
            Size       sizeChar = grfx.MeasureString("A", ctrl.Font).ToSize();

            // Size the client area to fit the given number of characters.
            ctrl.ClientSize = new Size(sizeChar.Width * nNumberChar + (2 * nTextPadding),
                                        sizeChar.Height + (2 * nTextPadding));

            grfx.Dispose();
        }

		#endregion

	}
}
