using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 按位图的不透明像素给无边框窗体（或控件）定形，控件大小取位图大小
    /// </summary>
    public static class BitmapRegion
    {
        public static void CreateControlRegion(Control control, Bitmap bitmap)
        {
            if (control == null || bitmap == null)
                return;
            // The control is sized first so the region, built in bitmap pixels, lines up with the
            // client area.
            control.Width = bitmap.Width;
            control.Height = bitmap.Height;
            control.Region = new Region(CalculateGraphicsPath(bitmap));
        }

        /// <summary>
        /// 逐行把连续的不透明（alpha 不为 0）像素并成矩形
        /// </summary>
        private static GraphicsPath CalculateGraphicsPath(Bitmap bitmap)
        {
            GraphicsPath path = new GraphicsPath();
            Rectangle all = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Forcing 32bpp ARGB makes each pixel one int with alpha in the top byte, whatever the
            // source format.
            BitmapData data = bitmap.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[bitmap.Width];
            for (int y = 0; y < bitmap.Height; y++)
            {
                // Rows start Stride bytes apart, and Stride can exceed Width * 4.
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                int start = -1;
                // x runs one past the last pixel as a transparent sentinel, so a run touching the
                // right edge is still closed. Alphas 0, 255, 255 give a rectangle at x 1 with
                // width 2.
                for (int x = 0; x <= row.Length; x++)
                {
                    bool opaque = x < row.Length && (row[x] >> 24) != 0;
                    if (opaque && start < 0)
                        start = x;
                    else if (!opaque && start >= 0)
                    {
                        path.AddRectangle(new Rectangle(start, y, x - start, 1));
                        start = -1;
                    }
                }
            }
            bitmap.UnlockBits(data);
            return path;
        }
    }
}
