using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// 无边框窗体拖动用的 Win32 调用，以及全局键盘钩子的安装与卸载
    /// </summary>
    public class CommonClass
    {
        /// <summary>
        /// Matches the low-level hook callback: wParam is the message id and lParam points to the
        /// event data.
        /// </summary>
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);

        /// <summary>
        /// Low-level hooks are global (thread id 0) and call back on the installing thread, which
        /// must keep pumping messages.
        /// </summary>
        private const int WH_KEYBOARD_LL = 13;
        private IntPtr hKeyboardHook = IntPtr.Zero;
        /// <summary>
        /// 钩子回调要一直被引用，否则会被回收
        /// </summary>
        private HookProc KeyboardHookProcedure;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(IntPtr idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string name);

        public static IntPtr ModuleHandle()
        {
            // The low-level hook needs a module handle, and this uses the process's main module.
            return GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
        }

        /// <summary>
        /// 安装全局键盘钩子，成功返回 true
        /// </summary>
        public bool InsertHook(HookProc KeyboardHookProc)
        {
            // A second call while the hook is installed keeps the first callback, ignores the new
            // one and returns true.
            if (hKeyboardHook == IntPtr.Zero)
            {
                KeyboardHookProcedure = KeyboardHookProc;
                hKeyboardHook = SetWindowsHookEx(WH_KEYBOARD_LL, KeyboardHookProcedure, ModuleHandle(), 0);
            }
            return hKeyboardHook != IntPtr.Zero;
        }

        public void UnInsertHook()
        {
            if (hKeyboardHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hKeyboardHook);
                hKeyboardHook = IntPtr.Zero;
                // The delegate is released only after unhooking, so the system never calls a
                // collected delegate.
                KeyboardHookProcedure = null;
            }
        }
    }
}
