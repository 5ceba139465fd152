/*
 * Stand-in for the Windows DLL functions the program P/Invokes (user32, powrprof, shell32), built as
 * libwin32.so and mapped by <dllmap> in ObmevanCordovaLibPlugin.exe.config (shell32: Obmevan.dll.config).
 *   GetSystemMetrics(SM_TABLETPC)        WIN32_TABLETPC=1 in the environment makes this a tablet
 *   SetDisplayAutoRotationPreferences    keeps the preference (there is no rotation here)
 *   GetLastInputInfo                     time of the last input, from the X server's idle time
 *   PostMessageW                         queues the message for a window of the program (Mono's
 *                                        WinForms message queue)
 *   PowerSetActiveScheme                 keeps the active power scheme and tells it on stderr
 *   ILCreateFromPathW, ILFree            an item id list is the item's path (UTF-8)
 *   SHOpenFolderAndSelectItems           there is no Explorer: tells the folder and the selected
 *                                        item on stderr
 * Build: make -C stubs/win32
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/object.h>

#define SM_TABLETPC 86

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

static int rotation_preference;
static GUID active_scheme;

int GetSystemMetrics(int index)
{
    const char *tablet = getenv("WIN32_TABLETPC");
    if (index == SM_TABLETPC)
        return tablet != NULL && atoi(tablet) != 0;
    return 0;
}

int SetDisplayAutoRotationPreferences(int orientation)
{
    rotation_preference = orientation;
    return 1;
}

/* Milliseconds since boot, the clock of Mono's Environment.TickCount. */
static uint32_t tick_count(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint32_t)(ts.tv_sec * 1000ULL + ts.tv_nsec / 1000000);
}

int GetLastInputInfo(LASTINPUTINFO *info)
{
    static Display *display;
    XScreenSaverInfo *saver;
    if (display == NULL)
        display = XOpenDisplay(NULL);
    if (display == NULL || info == NULL)
        return 0;
    saver = XScreenSaverAllocInfo();
    if (!XScreenSaverQueryInfo(display, DefaultRootWindow(display), saver)) {
        XFree(saver);
        return 0;
    }
    info->dwTime = tick_count() - (uint32_t)saver->idle;
    XFree(saver);
    return 1;
}

int PostMessageW(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    MonoImage *image = mono_image_loaded("System.Windows.Forms");
    MonoClass *xplatui = image ? mono_class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
    MonoMethod *post = xplatui ? mono_class_get_method_from_name(xplatui, "PostMessage", 4) : NULL;
    MonoObject *exc = NULL, *result;
    void *args[4] = { &hwnd, &msg, &wparam, &lparam };
    if (post == NULL)
        return 0;
    result = mono_runtime_invoke(post, NULL, args, &exc);
    return exc == NULL && result != NULL && *(MonoBoolean *)mono_object_unbox(result);
}

uint32_t PowerSetActiveScheme(void *root_key, const GUID *scheme)
{
    if (scheme == NULL)
        return 87; /* ERROR_INVALID_PARAMETER */
    active_scheme = *scheme;
    fprintf(stderr, "[powrprof] active scheme %08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x\n",
            scheme->Data1, scheme->Data2, scheme->Data3, scheme->Data4[0], scheme->Data4[1], scheme->Data4[2],
            scheme->Data4[3], scheme->Data4[4], scheme->Data4[5], scheme->Data4[6], scheme->Data4[7]);
    return 0;
}

/* The path comes as UTF-16 (CharSet.Unicode); Mono converts it. */
void *ILCreateFromPathW(const mono_unichar2 *path)
{
    char *utf8, *pidl;
    if (path == NULL)
        return NULL;
    utf8 = mono_string_to_utf8(mono_string_from_utf16((mono_unichar2 *)path));
    pidl = strdup(utf8);
    mono_free(utf8);
    return pidl;
}

void ILFree(void *pidl)
{
    free(pidl);
}

int32_t SHOpenFolderAndSelectItems(const char *pidl, uint32_t cidl, void *apidl, uint32_t flags)
{
    const char *slash;
    if (pidl == NULL)
        return (int32_t)0x80070057; /* E_INVALIDARG */
    slash = strrchr(pidl, '/');
    fprintf(stderr, "[shell32] open folder %.*s selecting %s\n", slash ? (int)(slash - pidl) : 0, pidl, slash ? slash + 1 : pidl);
    return 0;
}
