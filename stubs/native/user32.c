/*
 * Stand-in for Windows' user32, built as libuser32.so beside the exe so Mono finds the
 * [DllImport("user32")] entries of NativeMethods and WindowsHelper. There is no Windows message
 * queue here: RegisterWindowMessage hands out the same id for the same name in every process, as
 * Windows does; posting, sending and activating reach no window and report failure.
 */
#include <stdint.h>

int RegisterWindowMessage(const char *name)
{
    /* Windows gives registered messages ids in 0xC000..0xFFFF; a hash of the name keeps the id
       equal across processes. */
    uint32_t hash = 5381;
    for (const unsigned char *p = (const unsigned char *)name; p && *p; p++)
        hash = hash * 33 + *p;
    return 0xC000 + (int)(hash % 0x4000);
}

int PostMessage(void *hwnd, int msg, void *wparam, void *lparam)
{
    return 0;
}

int SendMessageCallback(void *hwnd, int msg, void *wparam, void *lparam, void *callback, uintptr_t data)
{
    return 0;
}

int SetForegroundWindow(void *hwnd)
{
    return 0;
}
