/* Stand-in for Windows' kernel32 under Mono: only the function the updater calls.
   Loaded with LD_PRELOAD, so Mono finds it in its own process. */
#include <stddef.h>

void *GetConsoleWindow(void)
{
    return NULL; /* this console has no window */
}
