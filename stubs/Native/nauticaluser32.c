/* Stand-in for the window functions of user32.dll that the nautical add-in calls (GetWindow, ShowWindow,
   SetParent). The stand-in host's windows are the toolkit's own, none of them a native popup of the host's
   kind: GetWindow finds no window, and ShowWindow and SetParent change nothing (no window was visible
   before, no parent before). */
#include <stddef.h>

void *GetWindow(void *hwnd, unsigned int cmd)
{
    (void)hwnd; (void)cmd;
    return NULL;
}

int ShowWindow(void *hwnd, int cmd)
{
    (void)hwnd; (void)cmd;
    return 0;
}

void *SetParent(void *child, void *parent)
{
    (void)child; (void)parent;
    return NULL;
}
