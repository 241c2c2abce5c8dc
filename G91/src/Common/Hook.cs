using System;

namespace Common
{
    /// <summary>
    /// 全局鼠标钩子：把每个鼠标消息以 WM_USER+102（wParam 为鼠标消息号）转给 frmMouseHandle 窗口
    /// </summary>
    public class Hook
    {
        public const int WM_MOUSEHOOK = 0x400 + 102;
        private const int WH_MOUSE_LL = 14;
        private IntPtr hMouseHook = IntPtr.Zero;
        /// <summary>
        /// Held in a field so the delegate is not collected while the hook is installed.
        /// </summary>
        private CommonClass.HookProc MouseHookProcedure;
        public IntPtr frmMouseHandle;

        public bool Start()
        {
            if (hMouseHook == IntPtr.Zero)
            {
                MouseHookProcedure = MouseHookProc;
                hMouseHook = CommonClass.SetWindowsHookEx(WH_MOUSE_LL, MouseHookProcedure, CommonClass.ModuleHandle(), 0);
            }
            return hMouseHook != IntPtr.Zero;
        }

        public void Stop()
        {
            if (hMouseHook != IntPtr.Zero)
            {
                CommonClass.UnhookWindowsHookEx(hMouseHook);
                hMouseHook = IntPtr.Zero;
                MouseHookProcedure = null;
            }
        }

        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Negative codes are passed on without being forwarded.
            if (nCode >= 0)
            {
                // Posting instead of sending means a slow target window never stalls system mouse
                // input. Only the message number is forwarded; coordinates are dropped.
                CommonClass.PostMessage(frmMouseHandle, WM_MOUSEHOOK, wParam, 0);
            }
            // Every message is passed on, so no mouse input is swallowed.
            return CommonClass.CallNextHookEx(hMouseHook, nCode, wParam, lParam);
        }
    }
}
