/*
 * Windows 系统库的替身（stand-in）：Mono 下没有 user32、wininet、kernel32，
 * gdi32 又被映射到 libgdiplus。各程序集的 .dll.config 用 dllmap 把这些 P/Invoke
 * 指到本库（只在非 Windows 上构建和放置），让代码照常运行而不抛 DllNotFoundException。
 * 这里不做窗口管理：消息被接收后丢弃，区域和钩子只返回句柄，联网状态答“已联网”。
 */
#include <stdint.h>

static intptr_t next_handle = 0x1000;

static intptr_t new_handle(void) { return ++next_handle; }

/* user32 */
int ReleaseCapture(void) { return 1; }
intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
int PostMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 1; }
int SetWindowRgn(intptr_t hwnd, intptr_t hrgn, int redraw) { return hrgn != 0; }
intptr_t SetWindowsHookEx(int id, void *proc, intptr_t module, int thread) { return proc ? new_handle() : 0; }
int UnhookWindowsHookEx(intptr_t hook) { return hook != 0; }
intptr_t CallNextHookEx(intptr_t hook, int code, intptr_t wparam, intptr_t lparam) { return 0; }

/* gdi32 */
intptr_t CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h)
{
    return (x2 > x1 && y2 > y1) ? new_handle() : 0;
}

/* kernel32 */
intptr_t GetModuleHandle(const char *name) { return new_handle(); }

/* wininet */
int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
    if (flags)
        *flags = 0x02; /* INTERNET_CONNECTION_LAN */
    return 1;
}
