/* Stand-in for the window functions of user32.dll that the aviation add-in calls (GetDC, ReleaseDC). The stand-in
   host's windows are the toolkit's own and its displays draw nothing, so there is no device context to hand out:
   GetDC gives none (the text sizes the add-in asks for with it are measured by the host's symbols alone), and
   ReleaseDC has nothing to release. */
#include <stddef.h>

void *GetDC(void *hwnd)
{
    (void)hwnd;
    return NULL;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    (void)hdc;
    return 1;
}
