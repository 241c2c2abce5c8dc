using System;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// Win32 圆角窗体区域
    /// </summary>
    public static class Helper
    {
        [DllImport("gdi32.dll")]
        public static extern int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int width, int height);

        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, int hRgn, bool bRedraw);
    }
}
