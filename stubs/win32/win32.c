/*
 * Stand-in for the Windows functions that the Obretor SDK calls through DllImport
 * (Gdi32.dll, MAPI32.DLL, urlmon.dll, shell32.dll), for running the SDK under Mono on a
 * machine without Windows. Mono reaches it through the dllmap entries in
 * Obretor.Net.Tools.SDK.dll.config. Each function computes its answer from its input:
 *   CreateRoundRectRgn  the rounded rectangle as a libgdiplus region (Mono's Region.FromHrgn
 *                       takes a libgdiplus region as its handle);
 *   MAPILogon,          the system's mail client: the message is written as a text file into the
 *   MAPISendMail        folder named by the environment variable MAPI_OUTBOX;
 *   FindMimeFromData    sniffs the buffer for common signatures;
 *   ShellExecuteExW     the "properties" verb: reports the file's name, size and dates on the
 *                       standard output, with no window.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

/* ---- Gdi32.dll ---------------------------------------------------------------------------- */

typedef int (*GdipCreatePathFn)(int, void **);
typedef int (*GdipAddPathArcFn)(void *, float, float, float, float, float, float);
typedef int (*GdipPathFn)(void *);
typedef int (*GdipCreateRegionPathFn)(void *, void **);

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_NOW);
    if (!gdiplus)
        gdiplus = dlopen("libgdiplus.so", RTLD_NOW);
    if (!gdiplus)
        return NULL;

    GdipCreatePathFn createPath = (GdipCreatePathFn)dlsym(gdiplus, "GdipCreatePath");
    GdipAddPathArcFn addArc = (GdipAddPathArcFn)dlsym(gdiplus, "GdipAddPathArc");
    GdipPathFn closeFigure = (GdipPathFn)dlsym(gdiplus, "GdipClosePathFigure");
    GdipPathFn deletePath = (GdipPathFn)dlsym(gdiplus, "GdipDeletePath");
    GdipCreateRegionPathFn createRegion = (GdipCreateRegionPathFn)dlsym(gdiplus, "GdipCreateRegionPath");
    if (!createPath || !addArc || !closeFigure || !deletePath || !createRegion)
        return NULL;

    float w = widthEllipse, h = heightEllipse;
    if (w > right - left) w = right - left;
    if (h > bottom - top) h = bottom - top;

    void *path = NULL, *region = NULL;
    if (createPath(0 /* FillModeAlternate */, &path) != 0)
        return NULL;
    addArc(path, left, top, w, h, 180, 90);
    addArc(path, right - w, top, w, h, 270, 90);
    addArc(path, right - w, bottom - h, w, h, 0, 90);
    addArc(path, left, bottom - h, w, h, 90, 90);
    closeFigure(path);
    if (createRegion(path, &region) != 0)
        region = NULL;
    deletePath(path);
    return region;
}

/* ---- MAPI32.DLL --------------------------------------------------------------------------- */

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_LOGIN_FAILURE 3
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define MAPI_E_ATTACHMENT_OPEN_FAILURE 12
#define MAPI_E_BAD_RECIPTYPE 15

typedef struct {
    uint32_t ulReserved;
    uint32_t flFlags;
    uint32_t nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    uint32_t ulReserved;
    uint32_t ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    uint32_t ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    uint32_t ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    uint32_t flFlags;
    MapiRecipDesc *lpOriginator;
    uint32_t nRecipCount;
    MapiRecipDesc *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

/* A Windows path given to a Windows function: backslashes are separators. */
static char *unix_path(const char *path)
{
    char *copy = strdup(path);
    for (char *c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    return copy;
}

int MAPILogon(void *hwnd, const char *profile, const char *password, int flags, int reserved, void **session)
{
    (void)hwnd; (void)profile; (void)password; (void)flags; (void)reserved;
    const char *outbox = getenv("MAPI_OUTBOX");
    if (!outbox || !*outbox)
        return MAPI_E_LOGIN_FAILURE;
    *session = (void *)1;
    return SUCCESS_SUCCESS;
}

int MAPISendMail(void *session, void *hwnd, MapiMessage *message, int flags, int reserved)
{
    static const char *classes[] = { "", "To", "Cc", "Bcc" };
    (void)session; (void)hwnd; (void)flags; (void)reserved;

    const char *outbox = getenv("MAPI_OUTBOX");
    if (!outbox || !*outbox)
        return MAPI_E_LOGIN_FAILURE;

    for (uint32_t i = 0; i < message->nRecipCount; i++)
        if (message->lpRecips[i].ulRecipClass < 1 || message->lpRecips[i].ulRecipClass > 3)
            return MAPI_E_BAD_RECIPTYPE;

    for (uint32_t i = 0; i < message->nFileCount; i++) {
        struct stat st;
        if (!message->lpFiles[i].lpszPathName)
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        char *path = unix_path(message->lpFiles[i].lpszPathName);
        int found = stat(path, &st) == 0 && S_ISREG(st.st_mode);
        int readable = found && access(path, R_OK) == 0;
        free(path);
        if (!found)
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        if (!readable)
            return MAPI_E_ATTACHMENT_OPEN_FAILURE;
    }

    char name[4096];
    snprintf(name, sizeof name, "%s/mail-XXXXXX.txt", outbox);
    int fd = mkstemps(name, 4);
    if (fd < 0)
        return MAPI_E_FAILURE;
    FILE *out = fdopen(fd, "w");
    if (!out) {
        close(fd);
        return MAPI_E_FAILURE;
    }

    fprintf(out, "Subject: %s\n", message->lpszSubject ? message->lpszSubject : "");
    for (uint32_t i = 0; i < message->nRecipCount; i++) {
        MapiRecipDesc *r = &message->lpRecips[i];
        if (r->lpszAddress)
            fprintf(out, "%s: %s <%s>\n", classes[r->ulRecipClass], r->lpszName ? r->lpszName : "", r->lpszAddress);
        else
            fprintf(out, "%s: %s\n", classes[r->ulRecipClass], r->lpszName ? r->lpszName : "");
    }
    for (uint32_t i = 0; i < message->nFileCount; i++)
        fprintf(out, "Attachment: %s (%s)\n", message->lpFiles[i].lpszPathName,
                message->lpFiles[i].lpszFileName ? message->lpFiles[i].lpszFileName : "");
    fprintf(out, "\n%s\n", message->lpszNoteText ? message->lpszNoteText : "");

    return fclose(out) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}

/* ---- urlmon.dll --------------------------------------------------------------------------- */

static const char *sniff(const unsigned char *b, uint32_t size)
{
    /* The caller pads a short file with zeros up to the size it passes. */
    while (size > 0 && b[size - 1] == 0)
        size--;
    if (size >= 4 && memcmp(b, "%PDF", 4) == 0)
        return "application/pdf";
    if (size >= 8 && memcmp(b, "\x89PNG\r\n\x1a\n", 8) == 0)
        return "image/x-png";
    if (size >= 6 && (memcmp(b, "GIF87a", 6) == 0 || memcmp(b, "GIF89a", 6) == 0))
        return "image/gif";
    if (size >= 3 && memcmp(b, "\xff\xd8\xff", 3) == 0)
        return "image/pjpeg";
    if (size >= 4 && memcmp(b, "PK\x03\x04", 4) == 0)
        return "application/x-zip-compressed";
    for (uint32_t i = 0; i < size; i++)
        if ((b[i] < 0x20 && b[i] != '\t' && b[i] != '\n' && b[i] != '\r' && b[i] != '\f') || b[i] == 0x7f)
            return "application/octet-stream";
    return "text/plain";
}

uint32_t FindMimeFromData(uint32_t bindCtx, const char *url, const unsigned char *buffer, uint32_t size,
                          const char *proposed, uint32_t flags, uint16_t **mimeOut, uint32_t reserved)
{
    (void)bindCtx; (void)url; (void)proposed; (void)flags; (void)reserved;
    if (!mimeOut || (!buffer && size > 0))
        return 0x80070057; /* E_INVALIDARG */

    /* The caller frees the result with Marshal.FreeCoTaskMem, which is free() under Mono. */
    const char *mime = sniff(buffer, size);
    size_t len = strlen(mime);
    uint16_t *wide = malloc((len + 1) * sizeof(uint16_t));
    if (!wide)
        return 0x8007000E; /* E_OUTOFMEMORY */
    for (size_t i = 0; i <= len; i++)
        wide[i] = (unsigned char)mime[i];
    *mimeOut = wide;
    return 0; /* S_OK */
}

/* ---- shell32.dll -------------------------------------------------------------------------- */

typedef struct {
    int32_t cbSize;
    uint32_t fMask;
    void *hwnd;
    const uint16_t *lpVerb;
    const uint16_t *lpFile;
    const uint16_t *lpParameters;
    const uint16_t *lpDirectory;
    int32_t nShow;
    void *hInstApp;
    void *lpIDList;
    const uint16_t *lpClass;
    void *hkeyClass;
    uint32_t dwHotKey;
    void *hIcon;
    void *hProcess;
} SHELLEXECUTEINFOW;

/* UTF-16 to UTF-8; backslashes become slashes. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(n * 4 + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c == '\\')
            c = '/';
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) { *o++ = 0xC0 | (c >> 6); *o++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *o++ = 0xE0 | (c >> 12); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        else { *o++ = 0xF0 | (c >> 18); *o++ = 0x80 | ((c >> 12) & 0x3F); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
    }
    *o = 0;
    return out;
}

int ShellExecuteExW(SHELLEXECUTEINFOW *info)
{
    static const uint16_t properties[] = { 'p', 'r', 'o', 'p', 'e', 'r', 't', 'i', 'e', 's', 0 };
    if (!info || !info->lpFile || !info->lpVerb || memcmp(info->lpVerb, properties, sizeof properties) != 0) {
        errno = EINVAL;
        return 0;
    }

    char *path = utf8(info->lpFile);
    struct stat st;
    if (stat(path, &st) != 0 || !S_ISREG(st.st_mode)) {
        free(path);
        errno = ENOENT;
        return 0;
    }

    char modified[32], accessed[32];
    strftime(modified, sizeof modified, "%d/%m/%Y %H:%M:%S", localtime(&st.st_mtime));
    strftime(accessed, sizeof accessed, "%d/%m/%Y %H:%M:%S", localtime(&st.st_atime));
    const char *name = strrchr(path, '/');
    printf("Proprietà di %s\n  Percorso: %s\n  Dimensione: %lld byte\n  Ultima modifica: %s\n  Ultimo accesso: %s\n",
           name ? name + 1 : path, path, (long long)st.st_size, modified, accessed);
    fflush(stdout);
    free(path);
    return 1;
}
