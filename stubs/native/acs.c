/*
 * Stand-in for the game's acs.exe: rewrites <Documents>/Assetto Corsa/logs/log.txt (Documents is
 * $HOME, as Mono reports it), writes the marker the launcher waits for, and lives a few seconds
 * (ACS_STANDIN_SECONDS, default 8) like a running race.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    const char *home = getenv("HOME");
    const char *seconds = getenv("ACS_STANDIN_SECONDS");
    char path[4096];

    if (!home)
        home = ".";
    snprintf(path, sizeof path, "%s/Assetto Corsa", home);
    mkdir(path, 0755);
    snprintf(path, sizeof path, "%s/Assetto Corsa/logs", home);
    mkdir(path, 0755);
    snprintf(path, sizeof path, "%s/Assetto Corsa/logs/log.txt", home);

    FILE *log = fopen(path, "w");
    if (!log)
    {
        perror(path);
        return 1;
    }
    fprintf(log, "Assetto Corsa stand-in, pid %d\n", (int)getpid());
    for (int i = 1; i < argc; i++)
        fprintf(log, "argument: %s\n", argv[i]);
    fflush(log);
    sleep(1);
    fprintf(log, "STARTING PHYSICS ENGINE\n");
    fclose(log);

    sleep(seconds ? atoi(seconds) : 8);
    return 0;
}
