using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace CE.Form.ExtendedControl
{
    /// <summary>
    /// Packs a signature into bytes: width, height and the number of strokes, then each stroke as
    /// its number of points followed by their X and Y, all as little-endian Int32.
    /// </summary>
    public class SignatureData
    {
        public static byte[] GetBytes(int nWidth, int nHeight, ArrayList arrLine)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(nWidth);
            writer.Write(nHeight);
            writer.Write(arrLine == null ? 0 : arrLine.Count);
            if (arrLine != null)
                foreach (Point[] points in arrLine)
                {
                    writer.Write(points.Length);
                    foreach (Point point in points)
                    {
                        writer.Write(point.X);
                        writer.Write(point.Y);
                    }
                }
            writer.Flush();
            return stream.ToArray();
        }
    }
}
