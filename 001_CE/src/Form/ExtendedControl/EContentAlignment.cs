/*
 * Lists the nine combinations of vertical (top, middle, bottom) and horizontal (left, center,
 * right) placement, numbered 0 to 8 in alphabetical order.
 */
namespace CE.Form.ExtendedControl
{
    public enum EContentAlignment
    {
        BottomCenter    = 0,
        BottomLeft      = 1,
        BottomRight     = 2,
        MiddleCenter    = 3,
        MiddleLeft      = 4,
        MiddleRight     = 5,
        TopCenter       = 6,
        TopLeft         = 7,
        TopRight        = 8
    }
}
