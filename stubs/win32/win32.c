/* Stand-in for the Windows DLLs user32, gdi32, opengl32 (wgl*), hid and setupapi, for running
   NorreTo under Mono on Linux. NorreTo.exe.config maps those DLLs here with <dllmap>.
   OpenGL goes through GLX on a display connection of our own; glyph widths through libgdiplus. */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <X11/Xlib.h>
#include <GL/glx.h>

typedef int BOOL;

/* ---- user32: messages ---- */

static char *messages[0x4000];
static int messageCount;

/* Same name (case ignored), same id; ids run from 0xC000 like registered messages. */
int RegisterWindowMessage(const char *name)
{
    int i;
    for (i = 0; i < messageCount; i++)
        if (!strcasecmp(messages[i], name)) return 0xC000 + i;
    if (messageCount == 0x4000) return 0;
    messages[messageCount] = strdup(name);
    return 0xC000 + messageCount++;
}

/* No other window of ours listens: the message is accepted and goes nowhere. */
BOOL PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 1; }
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, void *lparam) { return 0; }

/* ---- gdi32: font metrics for GLFont (hdc = libgdiplus graphics, hfont = libgdiplus font) ---- */

typedef struct { float X, Y, Width, Height; } RectF;
typedef struct { float a, b, c; } ABCFLOAT;
int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, void *scan0, void **bitmap);
int GdipGetImageGraphicsContext(void *image, void **graphics);
int GdipStringFormatGetGenericTypographic(void **format);
int GdipCloneStringFormat(void *format, void **clone);
int GdipGetStringFormatFlags(void *format, int *flags);
int GdipSetStringFormatFlags(void *format, int flags);
int GdipMeasureString(void *graphics, const uint16_t *s, int length, void *font, const RectF *layout,
                      void *format, RectF *box, int *fitted, int *lines);

static struct { void *dc, *obj; } selected[16];
static void *measureGraphics, *measureFormat;

static int Slot(void *dc)
{
    int i, free = 0;
    for (i = 0; i < 16; i++)
    {
        if (selected[i].dc == dc) return i;
        if (!selected[i].dc) free = i;
    }
    selected[free].dc = dc;
    selected[free].obj = NULL;
    return free;
}

void *SelectObject(void *dc, void *obj)
{
    int i = Slot(dc);
    void *old = selected[i].obj;
    selected[i].obj = obj;
    errno = 0;
    return old;
}

/* Mono's Font.ToHfont hands out the Font's own libgdiplus object: the Font frees it, not us. */
BOOL DeleteObject(void *obj)
{
    int i;
    for (i = 0; i < 16; i++)
        if (selected[i].obj == obj) selected[i].dc = selected[i].obj = NULL;
    return 1;
}

/* The hdc's own graphics is busy while the hdc is held, so we measure on a graphics of our own.
   A is 0, B the typographic advance of the glyph, C is 0. */
BOOL GetCharABCWidthsFloatW(void *dc, int first, int last, ABCFLOAT *abc)
{
    void *font = selected[Slot(dc)].obj, *bitmap, *typographic;
    RectF layout = { 0, 0, 0, 0 }, box;
    int flags, c;
    if (!font) return 0;
    if (!measureGraphics)
    {
        GdipCreateBitmapFromScan0(16, 16, 0, 0x26200A /* 32bppARGB */, NULL, &bitmap);
        GdipGetImageGraphicsContext(bitmap, &measureGraphics);
        GdipStringFormatGetGenericTypographic(&typographic);
        GdipCloneStringFormat(typographic, &measureFormat);
        GdipGetStringFormatFlags(measureFormat, &flags);
        GdipSetStringFormatFlags(measureFormat, flags | 0x800 /* MeasureTrailingSpaces */);
    }
    for (c = first; c <= last; c++, abc++)
    {
        uint16_t ch = (uint16_t)c;
        memset(&box, 0, sizeof box);
        GdipMeasureString(measureGraphics, &ch, 1, font, &layout, measureFormat, &box, NULL, NULL);
        abc->a = abc->c = 0;
        abc->b = box.Width;
    }
    return 1;
}

/* libgdiplus fonts carry no kerning table we could read. */
int GetKerningPairsW(void *dc, int count, void *pairs) { return 0; }

/* ---- user32/gdi32/opengl32: OpenGL on an X11 window through GLX ---- */

typedef struct { Window window; int config; } DC;   /* config: GLX_FBCONFIG_ID */
typedef struct
{
    uint16_t nSize, nVersion;
    uint32_t dwFlags;
    uint8_t iPixelType, cColorBits, colorAccumBits[13], cDepthBits, cStencilBits, rest[3];
    uint32_t masks[3];
} PIXELFORMATDESCRIPTOR;

static Display *display;

static Display *Dpy(void)
{
    if (!display)
    {
        XInitThreads();
        display = XOpenDisplay(NULL);
    }
    return display;
}

/* Under Mono's X11 backend a Control.Handle is the control's X window. */
DC *GetDC(Window hwnd)
{
    DC *dc = calloc(1, sizeof *dc);
    Dpy();
    dc->window = hwnd;
    return dc;
}

int ReleaseDC(Window hwnd, DC *dc) { free(dc); return 1; }

/* A multisampled config if there is one, else a plain one; among those the window's own visual
   if one has it, else the best match. Returns the config's GLX_FBCONFIG_ID, 0 if none fits. */
int ChoosePixelFormat(DC *dc, const PIXELFORMATDESCRIPTOR *pfd)
{
    int attrs[] = { GLX_RENDER_TYPE, GLX_RGBA_BIT, GLX_DRAWABLE_TYPE, GLX_WINDOW_BIT,
                    GLX_DOUBLEBUFFER, (pfd->dwFlags & 1 /* PFD_DOUBLEBUFFER */) != 0,
                    GLX_DEPTH_SIZE, pfd->cDepthBits, GLX_STENCIL_SIZE, pfd->cStencilBits,
                    GLX_SAMPLE_BUFFERS, 1, GLX_SAMPLES, 4, None };
    XWindowAttributes wa;
    XVisualInfo *vi;
    GLXFBConfig *configs;
    int n = 0, i, pick = 0, id = 0;
    XGetWindowAttributes(Dpy(), dc->window, &wa);
    configs = glXChooseFBConfig(display, DefaultScreen(display), attrs, &n);
    if (!n)
    {
        attrs[10] = None;
        configs = glXChooseFBConfig(display, DefaultScreen(display), attrs, &n);
    }
    for (i = 0; i < n && !pick; i++)
    {
        vi = glXGetVisualFromFBConfig(display, configs[i]);
        if (vi && vi->visualid == wa.visual->visualid) pick = i + 1;
        XFree(vi);
    }
    if (n) glXGetFBConfigAttrib(display, configs[pick ? pick - 1 : 0], GLX_FBCONFIG_ID, &id);
    XFree(configs);
    return id;
}

BOOL SetPixelFormat(DC *dc, int format, const PIXELFORMATDESCRIPTOR *pfd)
{
    dc->config = format;
    return format != 0;
}

GLXContext wglCreateContext(DC *dc)
{
    int attrs[] = { GLX_FBCONFIG_ID, dc->config, None }, n = 0;
    GLXFBConfig *configs = glXChooseFBConfig(Dpy(), DefaultScreen(display), attrs, &n);
    GLXContext ctx = n ? glXCreateNewContext(display, configs[0], GLX_RGBA_TYPE, NULL, True) : NULL;
    XFree(configs);
    return ctx;
}

BOOL wglMakeCurrent(DC *dc, GLXContext ctx) { return glXMakeCurrent(Dpy(), dc ? dc->window : None, ctx); }
BOOL wglDeleteContext(GLXContext ctx) { glXDestroyContext(Dpy(), ctx); return 1; }
void *wglGetProcAddress(const char *name) { return (void *)glXGetProcAddress((const GLubyte *)name); }
BOOL SwapBuffers(DC *dc) { glXSwapBuffers(Dpy(), dc->window); return 1; }

/* ---- hid, setupapi: no HID device can be reached under Mono (its FileStream takes no native
   handle), so the HID device set is empty ---- */

#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_MORE_ITEMS 259
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
static int emptySet;

unsigned HidD_GetHidGuid(GUID *guid)
{
    static const GUID hid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
    *guid = hid;
    errno = 0;
    return 0;
}

void *SetupDiGetClassDevsA(GUID *guid, void *enumerator, void *hwnd, unsigned flags) { errno = 0; return &emptySet; }
BOOL SetupDiEnumDeviceInterfaces(void *set, void *info, GUID *guid, unsigned index, void *data) { errno = ERROR_NO_MORE_ITEMS; return 0; }
BOOL SetupDiGetDeviceInterfaceDetailW(void *set, void *data, void *detail, unsigned size, unsigned *required, void *info) { errno = ERROR_NO_MORE_ITEMS; return 0; }
BOOL SetupDiDestroyDeviceInfoList(void *set) { errno = 0; return 1; }

#define NO_DEVICE(name) BOOL name() { errno = ERROR_INVALID_HANDLE; return 0; }
NO_DEVICE(HidD_GetAttributes) NO_DEVICE(HidD_GetProductString) NO_DEVICE(HidD_GetSerialNumberString)
NO_DEVICE(HidD_GetPreparsedData) NO_DEVICE(HidD_FreePreparsedData) NO_DEVICE(HidP_GetCaps)
NO_DEVICE(HidD_SetFeature) NO_DEVICE(HidD_GetInputReport) NO_DEVICE(HidD_SetOutputReport)
