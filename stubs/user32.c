/*
 * Stand-in for SendMessage of the Windows user32.dll, which PinMapFileTreeView calls to draw the
 * insert mark while a tree node is dragged. Under Mono there is no user32.dll, so the build compiles
 * this file into the output folder as libuser32.dll.so (a name Mono tries for "user32.dll"):
 * the call then does nothing and returns 0 instead of throwing, and no insert mark is drawn.
 */
#include <stdint.h>

intptr_t SendMessage(void *hWnd, intptr_t msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
