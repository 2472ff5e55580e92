/*
 * Stand-in for cniwlib2.dll (the suite's native common library), built with gcc as
 * libcniwlib2.so so that Mono finds it for DllImport("cniwlib2.dll").
 * Only the entry points the code calls, written from the callers in
 * 189_SelneveliWCommonLibrary (Control/NativeMethods.cs, NativeMethods.cs, Language/CIwLanguage.cs).
 *
 * The install folder is the folder this library was loaded from: like cniwlib2.dll beside the programs on Windows,
 * the .so sits beside the program that calls it (Mono loads it from the calling assembly's folder), so that folder
 * holds the programs and their locale folders (en-US/gl_elrovo_*.xaml, ms_elrovo_*.xml).
 * The common application data folder is the install folder's CommonAppData (and CommonAppData/Plugin), where the build
 * puts the program data that the installer puts in the machine's common application data folder.
 * Everything else lives under the user's home, in ~/.cniwlib2:
 *   Log/cniwlib2.log       log lines, one per call:  time <TAB> pid <TAB> module <TAB> kind <TAB> file(line) <TAB> text
 *   Temp, CommonTemp, LocalAppData   the folders the path calls return
 *   SelectedLanguage, TempSelectedLanguage   the selected language (code, id, install path; one per line)
 * Strings cross the boundary as UTF-16 (CharSet.Unicode); buffer sizes are in bytes unless noted.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t wchar16;

#define FERR_OK                    0u
#define ERROR_FILE_NOT_FOUND       2u
#define ERROR_INVALID_PARAMETER    87u
#define ERROR_INSUFFICIENT_BUFFER  122u

/* Default section level: error, warning, comment, exception and information records, comment level 1. */
#define DEFAULT_SECTION_LEVEL 0xE4800001u

static const char *PRODUCT_INFO[] = {
    "0",      /* 0  minor version */
    "1",      /* 1  major version */
    "0",      /* 2  revision */
    "0",      /* 3  build number */
    "elroVo", /* 4  product name */
    "Standard", /* 5  product edition name */
    "elroVo", /* 6  package name */
    "Standard", /* 7  package edition name */
    "0x0409", /* 8  locale id */
    "en-US",  /* 9  locale code */
    "en-US",  /* 10 original locale code */
    NULL,     /* 11 unused */
    "0x0409", /* 12 original locale id */
};

typedef struct {
    char module[256];
    unsigned int reload;
} logger_t;

static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;
static FILE *s_log = NULL;

/* ---------------------------------------------------------------- strings */

static char *to_utf8(const wchar16 *s)
{
    size_t n = 0, i, o = 0;
    char *r;
    if (s == NULL) return NULL;
    while (s[n]) n++;
    r = malloc(n * 4 + 1);
    if (r == NULL) return NULL;
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = (char)(0xC0 | (c >> 6)); r[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { r[o++] = (char)(0xE0 | (c >> 12)); r[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[o++] = (char)(0x80 | (c & 0x3F)); }
        else { r[o++] = (char)(0xF0 | (c >> 18)); r[o++] = (char)(0x80 | ((c >> 12) & 0x3F)); r[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    r[o] = 0;
    return r;
}

/* Number of UTF-16 units needed for an ASCII/UTF-8 string (ASCII only is written here). */
static uint32_t put_string(const char *s, wchar16 *buffer, uint32_t capacity_units)
{
    uint32_t n = (uint32_t)strlen(s), i;
    if (buffer == NULL || capacity_units < n + 1) return n + 1;
    for (i = 0; i < n; i++) buffer[i] = (unsigned char)s[i];
    buffer[n] = 0;
    return 0;
}

/* Writes s to a buffer whose size in bytes is *size; on a short buffer *size gets the bytes needed. */
static uint32_t return_string(const char *s, wchar16 *buffer, uint32_t *size)
{
    uint32_t need;
    if (s == NULL) return ERROR_FILE_NOT_FOUND;
    if (size == NULL) return ERROR_INVALID_PARAMETER;
    need = put_string(s, buffer, *size / 2);
    if (need != 0) { *size = need * 2; return ERROR_INSUFFICIENT_BUFFER; }
    return FERR_OK;
}

/* ---------------------------------------------------------------- folders */

static void make_dirs(const char *path)
{
    char tmp[4096];
    size_t i;
    snprintf(tmp, sizeof tmp, "%s", path);
    for (i = 1; tmp[i]; i++) {
        if (tmp[i] == '/') { tmp[i] = 0; mkdir(tmp, 0777); tmp[i] = '/'; }
    }
    mkdir(tmp, 0777);
}

/* ~/.cniwlib2/<sub>, created on first use. */
static const char *folder(const char *sub, char *out, size_t len)
{
    const char *home = getenv("HOME");
    if (home == NULL || home[0] == 0) home = "/tmp";
    if (sub == NULL || sub[0] == 0) snprintf(out, len, "%s/.cniwlib2", home);
    else snprintf(out, len, "%s/.cniwlib2/%s", home, sub);
    make_dirs(out);
    return out;
}

static uint32_t return_folder(const char *sub, wchar16 *buffer, uint32_t *size)
{
    char path[4096];
    return return_string(folder(sub, path, sizeof path), buffer, size);
}

/* ---------------------------------------------------------------- selected language */

typedef struct { char code[128]; char id[128]; char path[4096]; } language_t;

static int read_language(const char *name, language_t *l)
{
    char dir[4096], file[4200];
    FILE *f;
    snprintf(file, sizeof file, "%s/%s", folder(NULL, dir, sizeof dir), name);
    f = fopen(file, "r");
    if (f == NULL) return 0;
    memset(l, 0, sizeof *l);
    if (fgets(l->code, sizeof l->code, f) == NULL || fgets(l->id, sizeof l->id, f) == NULL) { fclose(f); return 0; }
    if (fgets(l->path, sizeof l->path, f) == NULL) l->path[0] = 0;
    fclose(f);
    l->code[strcspn(l->code, "\r\n")] = 0;
    l->id[strcspn(l->id, "\r\n")] = 0;
    l->path[strcspn(l->path, "\r\n")] = 0;
    return l->code[0] != 0;
}

static uint32_t write_language(const char *name, const wchar16 *code, const wchar16 *id, const wchar16 *path)
{
    char dir[4096], file[4200];
    char *c = to_utf8(code), *i = to_utf8(id), *p = to_utf8(path);
    uint32_t result = ERROR_INVALID_PARAMETER;
    FILE *f;
    if (c != NULL && i != NULL && c[0] != 0 && i[0] != 0) {
        snprintf(file, sizeof file, "%s/%s", folder(NULL, dir, sizeof dir), name);
        f = fopen(file, "w");
        if (f != NULL) { fprintf(f, "%s\n%s\n%s\n", c, i, p ? p : ""); fclose(f); result = FERR_OK; }
        else result = ERROR_FILE_NOT_FOUND;
    }
    free(c); free(i); free(p);
    return result;
}

static uint32_t delete_language(const char *name)
{
    char dir[4096], file[4200];
    snprintf(file, sizeof file, "%s/%s", folder(NULL, dir, sizeof dir), name);
    if (unlink(file) != 0 && errno != ENOENT) return ERROR_FILE_NOT_FOUND;
    return FERR_OK;
}

/* ---------------------------------------------------------------- logger */

static void write_line(const char *module, const char *kind, const wchar16 *file, uint32_t line, const char *extra, const wchar16 *message)
{
    struct timeval tv;
    struct tm tm;
    char *f = to_utf8(file), *m = to_utf8(message), *p, *q;
    pthread_mutex_lock(&s_lock);
    if (s_log != NULL) {
        gettimeofday(&tv, NULL);
        localtime_r(&tv.tv_sec, &tm);
        /* The managed side doubled every '%' for a printf-style engine; undo that here. */
        if (m != NULL) {
            for (p = q = m; *p; p++, q++) { *q = *p; if (p[0] == '%' && p[1] == '%') p++; }
            *q = 0;
        }
        fprintf(s_log, "%04d-%02d-%02d %02d:%02d:%02d.%03d\t%d\t%s\t%s\t%s(%u)\t%s%s\n",
                tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec, (int)(tv.tv_usec / 1000),
                (int)getpid(), module, kind, f ? f : "", line, extra ? extra : "", m ? m : "");
    }
    pthread_mutex_unlock(&s_lock);
    free(f); free(m);
}

static void write_record(void *handle, const char *kind, const wchar16 *file, uint32_t line, const char *extra, const wchar16 *message)
{
    if (handle == NULL) return;
    write_line(((logger_t *)handle)->module, kind, file, line, extra, message);
}

uint32_t IwLibLogger_Initialize(void)
{
    char dir[4096], file[4200];
    pthread_mutex_lock(&s_lock);
    if (s_log == NULL) {
        snprintf(file, sizeof file, "%s/cniwlib2.log", folder("Log", dir, sizeof dir));
        s_log = fopen(file, "a");
    }
    pthread_mutex_unlock(&s_lock);
    return s_log != NULL ? FERR_OK : ERROR_FILE_NOT_FOUND;
}

void IwLibLogger_Terminate(void)
{
    pthread_mutex_lock(&s_lock);
    if (s_log != NULL) { fclose(s_log); s_log = NULL; }
    pthread_mutex_unlock(&s_lock);
}

void *IwLibLogger_Open(const wchar16 *module)
{
    logger_t *l = calloc(1, sizeof *l);
    char *m = to_utf8(module);
    if (l == NULL) { free(m); return NULL; }
    snprintf(l->module, sizeof l->module, "%s", m ? m : "");
    free(m);
    return l;
}

void IwLibLogger_Close(void *handle) { free(handle); }

uint32_t IwLibLogger_GetLogMode(void) { return s_log != NULL ? 1u : 0u; }
uint32_t IwLibLogger_GetSectionLevel(void *handle) { return handle != NULL ? DEFAULT_SECTION_LEVEL : 0u; }
uint32_t IwLibLogger_GetDebugWindowOutputFlg(void *handle) { (void)handle; return 0u; }
uint32_t IwLibLogger_GetIniReloadFlg(void *handle) { return handle != NULL ? ((logger_t *)handle)->reload : 0u; }
void IwLibLogger_SetIniReloadFlg(void *handle, uint32_t flag) { if (handle != NULL) ((logger_t *)handle)->reload = flag; }

void IwLibLogger_Flush(const wchar16 *file, uint32_t line, void *handle)
{
    (void)file; (void)line; (void)handle;
    pthread_mutex_lock(&s_lock);
    if (s_log != NULL) fflush(s_log);
    pthread_mutex_unlock(&s_lock);
}

void IwLibLogger_ForceFlush(const wchar16 *file, uint32_t line, void *handle) { IwLibLogger_Flush(file, line, handle); }

void IwLibLogger_Error(const wchar16 *file, uint32_t line, void *h, const wchar16 *msg) { write_record(h, "ERROR", file, line, NULL, msg); }
void IwLibLogger_Warning(const wchar16 *file, uint32_t line, void *h, const wchar16 *msg) { write_record(h, "WARNING", file, line, NULL, msg); }
void IwLibLogger_ExError(const wchar16 *file, uint32_t line, void *h, const wchar16 *msg) { write_record(h, "EXCEPTION", file, line, NULL, msg); }
void IwLibLogger_Information(const wchar16 *file, uint32_t line, void *h, const wchar16 *msg) { write_record(h, "INFO", file, line, NULL, msg); }
void IwLibLogger_Performance(const wchar16 *file, uint32_t line, void *h, const wchar16 *msg) { write_record(h, "PERF", file, line, NULL, msg); }

void IwLibLogger_Comment(const wchar16 *file, uint32_t line, void *h, uint32_t level, const wchar16 *msg)
{
    char extra[32];
    snprintf(extra, sizeof extra, "[0x%04X] ", level);
    write_record(h, "COMMENT", file, line, extra, msg);
}

static void function_record(void *h, const char *kind, const wchar16 *file, uint32_t line, const wchar16 *method, const wchar16 *msg)
{
    char *m = to_utf8(method);
    char extra[600];
    snprintf(extra, sizeof extra, "%s ", m ? m : "");
    free(m);
    write_record(h, kind, file, line, extra, msg);
}

void IwLibLogger_FunctionStart(const wchar16 *file, uint32_t line, void *h, const wchar16 *method, const wchar16 *msg) { function_record(h, "START", file, line, method, msg); }
void IwLibLogger_FunctionEnd(const wchar16 *file, uint32_t line, void *h, const wchar16 *method, uint32_t result, const wchar16 *msg) { (void)result; function_record(h, "END", file, line, method, msg); }
void IwLibLogger_LocalFunctionStart(const wchar16 *file, uint32_t line, void *h, const wchar16 *method, const wchar16 *msg) { function_record(h, "LSTART", file, line, method, msg); }
void IwLibLogger_LocalFunctionEnd(const wchar16 *file, uint32_t line, void *h, const wchar16 *method, uint32_t result, const wchar16 *msg) { (void)result; function_record(h, "LEND", file, line, method, msg); }

void IwLibLogger_Message(void *h, uint32_t line, const wchar16 *id, const wchar16 *result, const wchar16 *msg)
{
    char *i = to_utf8(id), *r = to_utf8(result);
    char extra[600];
    snprintf(extra, sizeof extra, "%s=%s ", i ? i : "", r ? r : "");
    free(i); free(r);
    write_record(h, "MESSAGE", NULL, line, extra, msg);
}

void IwLibLogger_Command(void *h, uint32_t line, const wchar16 *id, const wchar16 *msg) { function_record(h, "COMMAND", NULL, line, id, msg); }

/* ---------------------------------------------------------------- product info */

uint32_t IwLib_GetProductInfo(uint32_t key, wchar16 *buffer, uint32_t *size)
{
    language_t l;
    if (key == 13 || key == 14) {
        if (!read_language("SelectedLanguage", &l)) return ERROR_FILE_NOT_FOUND;
        return return_string(key == 13 ? l.code : l.id, buffer, size);
    }
    if (key >= sizeof PRODUCT_INFO / sizeof PRODUCT_INFO[0] || PRODUCT_INFO[key] == NULL) return ERROR_INVALID_PARAMETER;
    return return_string(PRODUCT_INFO[key], buffer, size);
}

/* "1000" is the standard edition. */
uint32_t IwLib_GetEdition(wchar16 *buffer, uint32_t *size) { return return_string("1000", buffer, size); }
/* Plug-in versions as "major.minor.build.revision", separated by ";"; the library registry keeps plug-ins of these majors. */
uint32_t IwLib_GetSupportedPluginVersions(wchar16 *buffer, uint32_t *size) { return return_string("3.4.0.0", buffer, size); }

/* Size in characters; it is changed only when the buffer is too short. */
uint32_t IwLib_GetCodecExtentions(wchar16 *buffer, uint32_t *size)
{
    static const char *ext = ".bmp,.dib,.jpg,.jpeg,.jpe,.jfif,.gif,.png,.tif,.tiff";
    uint32_t need;
    if (size == NULL) return ERROR_INVALID_PARAMETER;
    need = put_string(ext, buffer, *size);
    if (need != 0) { *size = need; return ERROR_INSUFFICIENT_BUFFER; }
    return FERR_OK;
}

/* ---------------------------------------------------------------- folders */

/* The folder holding this library, found from the address of one of its own functions, with sub after it. */
static uint32_t return_install_folder(const char *sub, wchar16 *buffer, uint32_t *size)
{
    Dl_info info;
    char path[PATH_MAX], *slash;
    if (dladdr((void *)&return_install_folder, &info) == 0 || info.dli_fname == NULL) return ERROR_FILE_NOT_FOUND;
    if (info.dli_fname[0] == '/') snprintf(path, sizeof path, "%s", info.dli_fname);
    else if (realpath(info.dli_fname, path) == NULL) return ERROR_FILE_NOT_FOUND;
    slash = strrchr(path, '/');
    if (slash == NULL) return ERROR_FILE_NOT_FOUND;
    if (slash == path) slash[1] = 0; else *slash = 0;
    if (sub != NULL) { strncat(path, sub, sizeof path - strlen(path) - 1); make_dirs(path); }
    return return_string(path, buffer, size);
}

uint32_t IwLib_GetInstallPath(wchar16 *buffer, uint32_t *size) { return return_install_folder(NULL, buffer, size); }
uint32_t IwLib_GetLocalAppDataPath(wchar16 *buffer, uint32_t *size) { return return_folder("LocalAppData", buffer, size); }
uint32_t IwLib_GetCommonAppDataPath(wchar16 *buffer, uint32_t *size) { return return_install_folder("/CommonAppData", buffer, size); }
uint32_t IwLib_GetCommonAppDataPluginPath(wchar16 *buffer, uint32_t *size) { return return_install_folder("/CommonAppData/Plugin", buffer, size); }

uint32_t IwLib_GetMyDocumentsPath(wchar16 *buffer, uint32_t *size)
{
    char path[4096];
    const char *home = getenv("HOME");
    snprintf(path, sizeof path, "%s/Documents", (home && home[0]) ? home : "/tmp");
    make_dirs(path);
    return return_string(path, buffer, size);
}

/* These two take the buffer size first; *size gets the bytes written or needed. */
static uint32_t return_folder_sized(const char *sub, uint32_t buffer_size, wchar16 *buffer, uint32_t *size)
{
    uint32_t s = buffer_size, r = return_folder(sub, buffer, &s);
    if (size != NULL) *size = s;
    return r;
}
uint32_t IwLib_GetTempPath(uint32_t buffer_size, wchar16 *buffer, uint32_t *size) { return return_folder_sized("Temp", buffer_size, buffer, size); }
uint32_t IwLib_GetCommonTempPath(uint32_t buffer_size, wchar16 *buffer, uint32_t *size) { return return_folder_sized("CommonTemp", buffer_size, buffer, size); }

/* ---------------------------------------------------------------- languages */

/* Only the original language is installed; no language pack and no manuals. */
uint32_t IwLib_GetLocaleList(wchar16 *locales, wchar16 *ids, uint32_t *locales_size, uint32_t *ids_size, uint32_t *count)
{
    uint32_t r = return_string("en-US", locales, locales_size);
    if (r == FERR_OK) r = return_string("0x0409", ids, ids_size);
    if (count != NULL) *count = (r == FERR_OK) ? 1u : 0u;
    return r;
}

/* Size in characters. */
uint32_t IwLib_GetLocaleDisplayName(const wchar16 *id, wchar16 *buffer, uint32_t *size)
{
    static const char *names[][2] = { { "0x0409", "English (United States)" }, { "0x0411", "Japanese (Japan)" } };
    char *i = to_utf8(id);
    uint32_t k, need, r = ERROR_INVALID_PARAMETER;
    for (k = 0; i != NULL && size != NULL && k < sizeof names / sizeof names[0]; k++) {
        if (strcmp(i, names[k][0]) == 0) {
            need = put_string(names[k][1], buffer, *size);
            if (need != 0) { *size = need; r = ERROR_INSUFFICIENT_BUFFER; } else r = FERR_OK;
            break;
        }
    }
    free(i);
    return r;
}

uint32_t IwLib_GetLangPackInstallPath(wchar16 *buffer, uint32_t *size) { (void)buffer; (void)size; return ERROR_FILE_NOT_FOUND; }

uint32_t IwLib_GetSelectedLanguageInstallPath(wchar16 *buffer, uint32_t *size, int32_t is_force)
{
    language_t l;
    (void)is_force;
    if (!read_language("SelectedLanguage", &l) || l.path[0] == 0) return ERROR_FILE_NOT_FOUND;
    return return_string(l.path, buffer, size);
}

uint32_t IwLib_SetSelectedLanguage(const wchar16 *code, const wchar16 *id, const wchar16 *path) { return write_language("SelectedLanguage", code, id, path); }
uint32_t IwLib_SetTempSelectedLanguage(const wchar16 *code, const wchar16 *id, const wchar16 *path) { return write_language("TempSelectedLanguage", code, id, path); }
uint32_t IwLib_DeleteRegistrySelectedLanguage(void) { return delete_language("SelectedLanguage"); }

/* At start-up the language chosen for the next start (SetTempSelectedLanguage) becomes the selected one. */
uint32_t IwLib_SetRegistrySelectedLanguage(void)
{
    char dir[4096], from[4200], to[4200];
    language_t l;
    if (!read_language("TempSelectedLanguage", &l)) return FERR_OK;
    folder(NULL, dir, sizeof dir);
    snprintf(from, sizeof from, "%s/TempSelectedLanguage", dir);
    snprintf(to, sizeof to, "%s/SelectedLanguage", dir);
    return rename(from, to) == 0 ? FERR_OK : ERROR_FILE_NOT_FOUND;
}

uint32_t IwLib_GetSupportedManualVersion(wchar16 *b, uint32_t *s) { (void)b; (void)s; return ERROR_FILE_NOT_FOUND; }
uint32_t IwLib_GetManualVersion(wchar16 *b, uint32_t *s) { (void)b; (void)s; return ERROR_FILE_NOT_FOUND; }
uint32_t IwLib_GetManualLanguage(wchar16 *b, uint32_t *s) { (void)b; (void)s; return ERROR_FILE_NOT_FOUND; }
uint32_t IwLib_GetManualInstallPath(wchar16 *b, uint32_t *s) { (void)b; (void)s; return ERROR_FILE_NOT_FOUND; }
uint32_t IwLib_GetLanguageManualInstallPath(wchar16 *b, uint32_t *s, const wchar16 *id) { (void)b; (void)s; (void)id; return ERROR_FILE_NOT_FOUND; }
uint32_t IwLib_GetLanguageManualVersion(wchar16 *b, uint32_t *s, const wchar16 *id) { (void)b; (void)s; (void)id; return ERROR_FILE_NOT_FOUND; }
