/* Stand-in for the two Win32 user32.dll calls the program makes; Mono maps user32.dll to this
   library through the dllmap in NWF.exe.config. */
#include <stdint.h>

/* WM_SETREDRAW and other messages: no window system to tell, so nothing happens. */
intptr_t SendMessageW(intptr_t hWnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

/* SM_CYICON (12): the height of a large icon. */
int GetSystemMetrics(int index)
{
    return index == 12 ? 32 : 0;
}
