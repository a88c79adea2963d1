/*
 * Resizes bitmaps and blends a foreground, either a bitmap or a solid color, over a region of a
 * background bitmap using a weight kt. The blend methods visit every pixel with GetPixel and
 * SetPixel, giving the background a share of kt and the foreground a share of 1 - kt.
 */
namespace CE.PriroTec.ImageHelper
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System;

    public class CImageHelper
    {
        private CImageHelper()
        {
        }
        public static Bitmap StretchBitmap(
                                            Bitmap      imgOriginal, 
                                            Size        newSize)
        {
            // Stays null if the new bitmap cannot be created; an exception after that returns the
            // bitmap as far as it was drawn.
            Bitmap resizeBitmap = null;
            try
            {
                //Create bitmap with new size 
                resizeBitmap = new Bitmap(newSize.Width, newSize.Height);
                //Stretch
                Graphics g = Graphics.FromImage(resizeBitmap);
                //Clear contents
                g.Clear(Color.White);
                ImageAttributes imageAttributes = new ImageAttributes();

                //drawing destination rectangle
                Rectangle drawingRectangle = new Rectangle(0, 0, newSize.Width, newSize.Height);
                // The whole source is scaled into the whole target, so the aspect ratio is not
                // kept; the white from Clear shows only through transparent source pixels.
                g.DrawImage(imgOriginal,
                            drawingRectangle,   // Destination rectangle
                            0,                  // Source rectangle X
                            0,                  // Source rectangle Y
                            imgOriginal.Width,  // Source rectangle width  
                            imgOriginal.Height, // Source rectangle height
                            GraphicsUnit.Pixel, // Source units
                            imageAttributes);
                g.Dispose();
                imageAttributes.Dispose();
            }
            catch (System.Exception)
            {
            }

            return resizeBitmap;
        }
        public static Bitmap CreateTransparentBitmap(Bitmap bmpForeground, Bitmap bmpBackground, Point ptOfsBg, float kt)
        {
            // A kt outside (0, 1] returns the foreground bitmap itself, not a copy.
            if (kt <= 0.0 || kt > 1.0)
                return bmpForeground;

            Bitmap bmpTrans = new Bitmap(bmpForeground);

            float fFillKT   = 1-kt;

            // x runs over rows and y over columns, which is why pixels are addressed as (y, x).
            // The background is read at that point shifted by ptOfsBg, so it must cover the
            // foreground's area at that offset or GetPixel throws.
            for (int x=0; x<bmpTrans.Height; x++)
            {
                for (int y=0; y<bmpTrans.Width; y++)
                {
                    Color colorBg  = bmpBackground.GetPixel(y+ptOfsBg.X, x+ptOfsBg.Y);
                    Color colorFg  = bmpTrans.GetPixel(y, x);

                    // With kt 0.25, a foreground red of 200 over a background red of 40 gives
                    // 0.75*200 + 0.25*40 = 160; each channel is truncated to int, and the pixel is
                    // written fully opaque.
                    float R = fFillKT*colorFg.R + kt*colorBg.R;
                    float G = fFillKT*colorFg.G + kt*colorBg.G;
                    float B = fFillKT*colorFg.B + kt*colorBg.B;

                    bmpTrans.SetPixel(y, x, Color.FromArgb((int)R, (int)G, (int)B));
                }
            }

            return bmpTrans;
        }
        public static Bitmap CreateTransparentBitmap(Color colorFg, Size bmpSize, Bitmap bmpBackground, Point ptOfsBg, float kt)
        {
            Bitmap bmpTrans = new Bitmap(bmpSize.Width, bmpSize.Height);

            // An out-of-range kt returns the new bitmap with no pixel written.
            if (kt <= 0.0 || kt > 1.0)
                return bmpTrans;

            float fFillKT   = 1-kt;

            for (int x=0; x<bmpTrans.Height; x++)
            {
                for (int y=0; y<bmpTrans.Width; y++)
                {
                    Color colorBg  = bmpBackground.GetPixel(y+ptOfsBg.X, x+ptOfsBg.Y);

                    float R = fFillKT*colorFg.R + kt*colorBg.R;
                    float G = fFillKT*colorFg.G + kt*colorBg.G;
                    float B = fFillKT*colorFg.B + kt*colorBg.B;

                    bmpTrans.SetPixel(y, x, Color.FromArgb((int)R, (int)G, (int)B));
                }
            }

            return bmpTrans;
        }
    }
}
