/* Stand-in of the heyzapbridge native plug-in (Heyzap check-in SDK bridge): no SDK here, each
 * entry point prints what it gets so a run shows the calls. */
#include <stdio.h>

void load(int b) { printf("heyzapbridge: load(%d)\n", b); fflush(stdout); }

void promptCheckin(void) { printf("heyzapbridge: promptCheckin()\n"); fflush(stdout); }

void checkin(const char *s) { printf("heyzapbridge: checkin(\"%s\")\n", s ? s : ""); fflush(stdout); }

int isSupported(void) { printf("heyzapbridge: isSupported()\n"); fflush(stdout); return 1; }
