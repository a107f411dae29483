/* Stand-in for FileSealerService.exe, the product's sealing service, which this repository
   does not hold. It seals nothing and runs until it is stopped. A service has no main window:
   Mono's CloseMainWindow sends SIGTERM, which it ignores, so Uninstall has to kill it. */
#include <signal.h>
#include <unistd.h>

int main(void) {
    signal(SIGTERM, SIG_IGN);
    for (;;)
        pause();
}
