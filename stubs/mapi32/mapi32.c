/*
 * mapi32.c - a stand-in for the mail client's mapi32.dll (Simple MAPI), for running Scan2PDF
 * under Mono on Linux. It is NOT the real thing: it sends nothing and shows no dialog.
 *
 * Mono resolves [DllImport("mapi32.dll")] to libmapi32.so placed beside the exe. The only
 * export is MAPISendMail, with the structures and signature that
 * SyvaBex.Common/Email/MAPI.cs declares (C# int = 32 bits, string/IntPtr = pointers,
 * sequential layout with natural C alignment).
 *
 * Each message is "sent" into the outbox folder:
 *   $SCAN2PDF_OUTBOX                  when that environment variable is set and not empty,
 *   otherwise $HOME/Scan2PDF-outbox   (or ./Scan2PDF-outbox when HOME is not set either).
 * The folder is created if needed. Each message gets its own numbered subfolder (1, 2, 3, ...)
 * holding message.txt (subject, recipients, attachment list, body) and a copy of each attached
 * file (lpszPathName) under its given name (lpszFileName, or the path's base name when that is
 * NULL or empty).
 *
 * Returns SUCCESS_SUCCESS (0), MAPI_E_ATTACHMENT_NOT_FOUND (11) when an attached file can't be
 * read, or MAPI_E_FAILURE (2) for anything else. The flags (MAPI_DIALOG, ...) are ignored.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -Wextra -o libmapi32.so mapi32.c
 */
#include <errno.h>
#include <limits.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

typedef struct {
    int ulReserved;
    int ulRecipClass;           /* 0 orig, 1 to, 2 cc, 3 bcc */
    char *lpszName;
    char *lpszAddress;
    int ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    int ulReserved;
    int flFlags;
    int nPosition;
    char *lpszPathName;         /* the file on disk */
    char *lpszFileName;         /* the name the receiver sees, may be NULL */
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    int ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    int flFlags;
    MapiRecipDesc *lpOriginator;
    int nRecipCount;
    MapiRecipDesc *lpRecips;
    int nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

/* Last part of a path, after any '/' or '\'. */
static const char *base_name(const char *path)
{
    const char *p = path;
    for (const char *s = path; *s; s++)
        if (*s == '/' || *s == '\\')
            p = s + 1;
    return p;
}

/* The name an attachment is stored under: its given name, else the file's own. */
static const char *attachment_name(const MapiFileDesc *f)
{
    return base_name((f->lpszFileName && *f->lpszFileName) ? f->lpszFileName : f->lpszPathName);
}

/* Formats a path into buf (PATH_MAX bytes); -1 when it doesn't fit. */
static int path_printf(char *buf, const char *fmt, ...)
{
    va_list ap;
    int n;
    va_start(ap, fmt);
    n = vsnprintf(buf, PATH_MAX, fmt, ap);
    va_end(ap);
    return (n < 0 || n >= PATH_MAX) ? -1 : 0;
}

/* mkdir -p */
static int make_dirs(const char *path)
{
    char buf[PATH_MAX];
    if (path_printf(buf, "%s", path) != 0)
        return -1;
    for (char *p = buf + 1; *p; p++) {
        if (*p != '/')
            continue;
        *p = '\0';
        if (mkdir(buf, 0777) != 0 && errno != EEXIST)
            return -1;
        *p = '/';
    }
    if (mkdir(buf, 0777) != 0 && errno != EEXIST)
        return -1;
    return 0;
}

static int copy_file(const char *from, const char *to)
{
    char buf[65536];
    size_t n;
    int ok = 1;
    FILE *in = fopen(from, "rb");
    if (!in)
        return MAPI_E_ATTACHMENT_NOT_FOUND;
    FILE *out = fopen(to, "wb");
    if (!out) {
        fclose(in);
        return MAPI_E_FAILURE;
    }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n) {
            ok = 0;
            break;
        }
    if (ferror(in))
        ok = 0;
    fclose(in);
    if (fclose(out) != 0)
        ok = 0;
    return ok ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}

static const char *class_name(int c)
{
    switch (c) {
    case 0: return "From";
    case 1: return "To";
    case 2: return "Cc";
    case 3: return "Bcc";
    default: return "Class?";
    }
}

int MAPISendMail(void *hSession, int ulUIParam, MapiMessage *msg, int flags, int reserved)
{
    char outbox[PATH_MAX], dir[PATH_MAX], path[PATH_MAX];
    const char *env = getenv("SCAN2PDF_OUTBOX");
    const char *home = getenv("HOME");
    int i, n, rc;
    FILE *txt;

    (void)hSession; (void)ulUIParam; (void)flags; (void)reserved;

    /* Every attached file has to be readable before anything is written. */
    for (i = 0; i < msg->nFileCount; i++)
        if (!msg->lpFiles[i].lpszPathName || access(msg->lpFiles[i].lpszPathName, R_OK) != 0)
            return MAPI_E_ATTACHMENT_NOT_FOUND;

    if (env && *env)
        rc = path_printf(outbox, "%s", env);
    else if (home && *home)
        rc = path_printf(outbox, "%s/Scan2PDF-outbox", home);
    else
        rc = path_printf(outbox, "Scan2PDF-outbox");
    if (rc != 0 || make_dirs(outbox) != 0)
        return MAPI_E_FAILURE;

    /* The first free number; mkdir fails with EEXIST for a number already taken. */
    for (n = 1;; n++) {
        if (path_printf(dir, "%s/%d", outbox, n) != 0)
            return MAPI_E_FAILURE;
        if (mkdir(dir, 0777) == 0)
            break;
        if (errno != EEXIST)
            return MAPI_E_FAILURE;
    }

    if (path_printf(path, "%s/message.txt", dir) != 0 || !(txt = fopen(path, "w")))
        return MAPI_E_FAILURE;
    fprintf(txt, "Subject: %s\n", msg->lpszSubject ? msg->lpszSubject : "");
    for (i = 0; i < msg->nRecipCount; i++) {
        const MapiRecipDesc *r = &msg->lpRecips[i];
        fprintf(txt, "%s: %s", class_name(r->ulRecipClass), r->lpszName ? r->lpszName : "");
        if (r->lpszAddress)
            fprintf(txt, " <%s>", r->lpszAddress);
        fprintf(txt, "\n");
    }

    rc = SUCCESS_SUCCESS;
    for (i = 0; i < msg->nFileCount && rc == SUCCESS_SUCCESS; i++) {
        const MapiFileDesc *f = &msg->lpFiles[i];
        const char *name = attachment_name(f);
        if (path_printf(path, "%s/%s", dir, name) != 0) {
            rc = MAPI_E_FAILURE;
            break;
        }
        fprintf(txt, "Attachment: %s (%s)\n", name, f->lpszPathName);
        rc = copy_file(f->lpszPathName, path);
    }

    fprintf(txt, "\n%s", msg->lpszNoteText ? msg->lpszNoteText : "");
    if (fclose(txt) != 0 && rc == SUCCESS_SUCCESS)
        rc = MAPI_E_FAILURE;
    return rc;
}
