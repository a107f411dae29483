/* Stand-in for FileSealerService.exe, the product's sealing service, which this repository
   does not hold. It seals nothing and runs until it is stopped. */
#include <unistd.h>

int main(void) {
    for (;;)
        pause();
}
