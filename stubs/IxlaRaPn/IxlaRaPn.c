/*
 * Stand-in for the data logger's reader library IxlaRaPn, which can't be had here.
 * It is not the logger's code: it only does what Form1 asks of dwYcrShareRDF.
 * The file named in lpcFileName holds the 13 alarm states as text, numbers separated by
 * white space in the order AI0-AI7, CTC0-CTC3, DI (0 normal, 1 warning, 2 caution).
 */
#include <stdio.h>
#include <string.h>

#define CHANNELS 13

typedef struct {
    char lpcFileName[256];
} ADXFCSCP;

/* Returns 0 and fills lpdwGetData[0..12], or a nonzero code and writes nothing:
 * 1 when the file can't be opened, 2 when it holds fewer than 13 numbers. */
unsigned int dwYcrShareRDF(ADXFCSCP *lpsADXFCSCP, unsigned int *lpdwGetData)
{
    char path[sizeof lpsADXFCSCP->lpcFileName + 1];
    unsigned int states[CHANNELS];
    char *p;
    FILE *f;
    int n;

    strncpy(path, lpsADXFCSCP->lpcFileName, sizeof lpsADXFCSCP->lpcFileName);
    path[sizeof lpsADXFCSCP->lpcFileName] = '\0';
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';

    f = fopen(path, "r");
    if (f == NULL)
        return 1;
    for (n = 0; n < CHANNELS; n++)
        if (fscanf(f, "%u", &states[n]) != 1)
            break;
    fclose(f);
    if (n < CHANNELS)
        return 2;

    memcpy(lpdwGetData, states, sizeof states);
    return 0;
}
