/*
 * Enables visual styles and the GDI+ text default before any window exists, then runs Main's
 * message loop until Main closes.
 */
using System;
using System.Windows.Forms;

namespace G91
{
    static class Program
    {
        /// <summary>
        /// 程序入口：以托盘图标启动主窗体
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
    }
}
