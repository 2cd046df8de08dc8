/*
 * Stand-in for the Mew monitors and Windows' display API (dxva2.dll, user32.dll): built as libdxva2.so, libuser32.so links to it.
 * The monitors come from MEW_MONITORS ("model:serial,..."), read on each enumeration: each 1920x1080, side by side from (0,0),
 * named \\.\DISPLAY1, \\.\DISPLAY2... A monitor keeps its handle and its VCP values in memory; a code never written does not answer.
 * Each SetVCPFeature is printed as one line, so a run shows what reached the monitor.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t DWORD;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { DWORD cbSize; RECT rcMonitor, rcWork; DWORD dwFlags; uint16_t szDevice[32]; } MONITORINFOEXW;
typedef struct __attribute__((packed)) { void *hPhysicalMonitor; uint16_t szPhysicalMonitorDescription[128]; } PHYSICAL_MONITOR;
typedef int (*MONITORENUMPROC)(void *, void *, RECT *, intptr_t);

#define MAX_MONITORS 16
static struct { char model[64], serial[64]; DWORD value[256]; char written[256]; } monitors[MAX_MONITORS];
static int known;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The handle of the monitor with this serial, 1, 2, ... in the order first seen; 0 when the table is full. */
static intptr_t find(const char *model, const char *serial)
{
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < known && strcmp(monitors[i].serial, serial); i++);
    if (i == known && known < MAX_MONITORS)
    {
        snprintf(monitors[i].model, 64, "%s", model);
        snprintf(monitors[i].serial, 64, "%s", serial);
        known++;
    }
    pthread_mutex_unlock(&lock);
    return i < known ? i + 1 : 0;
}

static int valid(void *handle) { return (intptr_t)handle >= 1 && (intptr_t)handle <= known; }

/* The HMONITOR carries the physical handle and the position, which gives the display's name and bounds. */
int EnumDisplayMonitors(void *hdc, RECT *clip, MONITORENUMPROC proc, intptr_t data)
{
    char list[1024], *save = NULL, *item, *colon;
    int position = 0;
    snprintf(list, sizeof list, "%s", getenv("MEW_MONITORS") ? getenv("MEW_MONITORS") : "");
    for (item = strtok_r(list, ",", &save); item; item = strtok_r(NULL, ",", &save), position++)
    {
        intptr_t handle = (colon = strchr(item, ':')) ? (*colon = 0, find(item, colon + 1)) : 0;
        RECT rect = { position * 1920, 0, position * 1920 + 1920, 1080 };
        if (handle && !proc((void *)(handle << 8 | position), hdc, &rect, data))
            break;
    }
    return 1;
}

int GetMonitorInfoW(void *hMonitor, MONITORINFOEXW *info)
{
    int position = (intptr_t)hMonitor & 0xFF;
    char name[32];
    RECT rect = { position * 1920, 0, position * 1920 + 1920, 1080 };
    info->rcMonitor = info->rcWork = rect;
    info->dwFlags = position == 0;
    snprintf(name, sizeof name, "\\\\.\\DISPLAY%d", position + 1);
    for (int i = 0; i < 32; i++)
        info->szDevice[i] = i <= (int)strlen(name) ? name[i] : 0;
    return 1;
}

int GetPhysicalMonitorsFromHMONITOR(void *hMonitor, DWORD count, PHYSICAL_MONITOR *monitorArray)
{
    memset(monitorArray, 0, sizeof *monitorArray);
    monitorArray->hPhysicalMonitor = (void *)((intptr_t)hMonitor >> 8);
    return count >= 1;
}

int CapabilitiesRequestAndCapabilitiesReply(void *handle, char *text, DWORD length)
{
    int i = (intptr_t)handle - 1;
    return valid(handle) && snprintf(text, length, "(prot(monitor)type(LCD)model(%s)serial(%s)mccs_ver(2.2))", monitors[i].model, monitors[i].serial) > 0;
}

int GetCapabilitiesStringLength(void *handle, DWORD *length)
{
    char text[256];
    return CapabilitiesRequestAndCapabilitiesReply(handle, text, sizeof text) && (*length = strlen(text) + 1);
}

int GetVCPFeatureAndVCPFeatureReply(void *handle, unsigned char code, void *type, DWORD *current, DWORD *maximum)
{
    int i = (intptr_t)handle - 1, answered;
    if (!valid(handle))
        return 0;
    pthread_mutex_lock(&lock);
    answered = monitors[i].written[code];
    *current = monitors[i].value[code];
    pthread_mutex_unlock(&lock);
    if (maximum)
        *maximum = 0xFFFF;
    return answered;
}

int SetVCPFeature(void *handle, unsigned char code, DWORD value)
{
    int i = (intptr_t)handle - 1;
    if (!valid(handle))
        return 0;
    pthread_mutex_lock(&lock);
    monitors[i].value[code] = value;
    monitors[i].written[code] = 1;
    printf("[%s] VCP 0x%02X = 0x%04X\n", monitors[i].serial, code, value);
    fflush(stdout);
    pthread_mutex_unlock(&lock);
    return 1;
}
