/* Stand-in for the Windows ole32.dll, for running NorreTo under Mono on Linux: CoCreateInstance of
   the shell's drag-and-drop helper (CLSID_DragDropHelper), whose IDropTargetHelper methods do
   nothing and succeed. Mono's own mscorlib imports CoCreateInstance from "ole32.dll" for `new` of a
   [ComImport] class, so no dllmap reaches it: this libole32.so is found through LD_LIBRARY_PATH. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { void **vtbl; int refs; } Object;

#define S_OK 0
#define E_NOINTERFACE ((int)0x80004002)
#define REGDB_E_CLASSNOTREG ((int)0x80040154)

static const GUID CLSID_DragDropHelper = { 0x4657278A, 0x411B, 0x11D2, { 0x83, 0x9A, 0x00, 0xC0, 0x4F, 0xD9, 0x18, 0xD0 } };
static const GUID IID_IDropTargetHelper = { 0x4657278B, 0x411B, 0x11D2, { 0x83, 0x9A, 0x00, 0xC0, 0x4F, 0xD9, 0x18, 0xD0 } };
static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

static int AddRef(Object *o) { return __sync_add_and_fetch(&o->refs, 1); }

static int Release(Object *o)
{
    int refs = __sync_sub_and_fetch(&o->refs, 1);
    if (!refs) free(o);
    return refs;
}

static int QueryInterface(Object *o, const GUID *iid, void **out)
{
    if (!memcmp(iid, &IID_IUnknown, sizeof(GUID)) || !memcmp(iid, &IID_IDropTargetHelper, sizeof(GUID)))
    {
        AddRef(o);
        *out = o;
        return S_OK;
    }
    *out = NULL;
    return E_NOINTERFACE;
}

/* DragEnter, DragLeave, DragOver, Drop, Show: nothing to show here (no argument list: any arguments). */
static int Succeed() { return S_OK; }

static void *vtbl[] = { QueryInterface, AddRef, Release, Succeed, Succeed, Succeed, Succeed, Succeed };

int CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    Object *o;
    int hr;
    *out = NULL;
    if (memcmp(clsid, &CLSID_DragDropHelper, sizeof(GUID))) return REGDB_E_CLASSNOTREG;
    o = malloc(sizeof *o);
    o->vtbl = vtbl;
    o->refs = 1;
    hr = QueryInterface(o, iid, out);
    Release(o);
    return hr;
}
