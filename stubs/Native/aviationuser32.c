/* Stand-in for the window function of user32.dll that the aviation add-in calls (GetDC). The stand-in host's
   windows are the toolkit's own and its displays draw nothing, so there is no device context to hand out:
   GetDC gives none (the text sizes the add-in asks for with it are measured by the host's symbols alone). */
#include <stddef.h>

void *GetDC(void *hwnd)
{
    (void)hwnd;
    return NULL;
}
