/*
 * Stand-in for the Mew monitors and Windows' display API (dxva2.dll, user32.dll), built as libdxva2.so with libuser32.so a link to it (one state).
 * The monitors come from MEW_MONITORS ("model:serial,..."), read on each enumeration: each 1920x1080, side by side from (0,0),
 * named \\.\DISPLAY1, \\.\DISPLAY2... A monitor keeps its handle and its VCP values in memory; a code never written does not answer.
 * Each SetVCPFeature is printed as one line, so a run shows what reached the monitor.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { DWORD cbSize; RECT rcMonitor, rcWork; DWORD dwFlags; WCHAR szDevice[32]; } MONITORINFOEXW;
typedef struct __attribute__((packed)) { void *hPhysicalMonitor; WCHAR szPhysicalMonitorDescription[128]; } PHYSICAL_MONITOR;
typedef BOOL (*MONITORENUMPROC)(void *, void *, RECT *, intptr_t);

#define MAX_MONITORS 16
static struct { char model[64], serial[64]; DWORD value[256]; char written[256]; } monitors[MAX_MONITORS];
static int known;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The handle of the monitor with this serial, remembered on first sight: 1, 2, ... */
static intptr_t find(const char *model, const char *serial)
{
    int i;
    for (i = 0; i < known && strcmp(monitors[i].serial, serial); i++);
    if (i == known && known < MAX_MONITORS)
    {
        snprintf(monitors[i].model, sizeof monitors[i].model, "%s", model);
        snprintf(monitors[i].serial, sizeof monitors[i].serial, "%s", serial);
        known++;
    }
    return i < known ? i + 1 : 0;
}

static int valid(void *handle) { return (intptr_t)handle >= 1 && (intptr_t)handle <= known; }

BOOL EnumDisplayMonitors(void *hdc, RECT *clip, MONITORENUMPROC proc, intptr_t data)
{
    const char *env = getenv("MEW_MONITORS");
    char list[1024], *save = NULL, *item;
    int position = 0;
    snprintf(list, sizeof list, "%s", env ? env : "");
    for (item = strtok_r(list, ",", &save); item; item = strtok_r(NULL, ",", &save), position++)
    {
        char *colon = strchr(item, ':');
        if (!colon)
            continue;
        *colon = 0;
        pthread_mutex_lock(&lock);
        intptr_t handle = find(item, colon + 1);
        pthread_mutex_unlock(&lock);
        RECT rect = { position * 1920, 0, position * 1920 + 1920, 1080 };
        /* The HMONITOR carries the position (its display name and bounds) and the physical handle. */
        if (handle && !proc((void *)(handle << 8 | position), hdc, &rect, data))
            break;
    }
    return 1;
}

BOOL GetMonitorInfoW(void *hMonitor, MONITORINFOEXW *info)
{
    int position = (intptr_t)hMonitor & 0xFF;
    char name[32];
    RECT rect = { position * 1920, 0, position * 1920 + 1920, 1080 };
    info->rcMonitor = info->rcWork = rect;
    info->dwFlags = position == 0;
    snprintf(name, sizeof name, "\\\\.\\DISPLAY%d", position + 1);
    for (int i = 0; i < 32; i++)
        info->szDevice[i] = (WCHAR)name[i < (int)strlen(name) ? i : (int)strlen(name)];
    return 1;
}

BOOL GetPhysicalMonitorsFromHMONITOR(void *hMonitor, DWORD count, PHYSICAL_MONITOR *monitorArray)
{
    if (count < 1)
        return 0;
    memset(monitorArray, 0, sizeof *monitorArray);
    monitorArray->hPhysicalMonitor = (void *)((intptr_t)hMonitor >> 8);
    return 1;
}

static void capabilities(void *handle, char *text, size_t size)
{
    int i = (intptr_t)handle - 1;
    snprintf(text, size, "(prot(monitor)type(LCD)model(%s)serial(%s)mccs_ver(2.2))", monitors[i].model, monitors[i].serial);
}

BOOL GetCapabilitiesStringLength(void *handle, DWORD *length)
{
    char text[256];
    if (!valid(handle))
        return 0;
    capabilities(handle, text, sizeof text);
    *length = strlen(text) + 1;
    return 1;
}

BOOL CapabilitiesRequestAndCapabilitiesReply(void *handle, char *text, DWORD length)
{
    if (!valid(handle))
        return 0;
    capabilities(handle, text, length);
    return 1;
}

BOOL GetVCPFeatureAndVCPFeatureReply(void *handle, unsigned char code, void *type, DWORD *current, DWORD *maximum)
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

BOOL SetVCPFeature(void *handle, unsigned char code, DWORD value)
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
