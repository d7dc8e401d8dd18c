/*
 * Stand-in for steam.exe: on "-applaunch 244210" it starts the game stand-in from its own
 * library (steamapps/common/assettocorsa/acs.exe beside this file) and returns, as Steam hands
 * the game off; anything else is refused.
 */
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    char self[4096], acs[4096];
    ssize_t n = readlink("/proc/self/exe", self, sizeof self - 1);

    if (n <= 0)
        return 1;
    self[n] = 0;

    for (int i = 1; i + 1 < argc; i++)
    {
        if (strcmp(argv[i], "-applaunch") == 0 && strcmp(argv[i + 1], "244210") == 0)
        {
            snprintf(acs, sizeof acs, "%s/steamapps/common/assettocorsa/acs.exe", dirname(self));
            if (fork() == 0)
            {
                setsid();
                execl(acs, acs, (char *)NULL);
                perror(acs);
                _exit(127);
            }
            return 0;
        }
    }

    fprintf(stderr, "steam stand-in: only -applaunch 244210 is known\n");
    return 2;
}
