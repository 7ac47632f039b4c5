/*
 * T1IF.c - stand-in for the gas detector's USB library (T1IF.dll).
 *
 * It plays one instrument from a folder: the instrument's memory is the
 * folder named by the environment variable T1IF_INSTRUMENT.  No variable,
 * or no such folder, means no instrument is plugged in: T1_Connect, T1_Ping
 * and every data call return a negative code.
 *
 * Files in the folder carry the names T1Dll.cs uses in its own file mode
 * (status.txt, config.ini, gastable.isg, datalog.csv, feature.isu,
 * logo.bmp, factory.isc, user.isc, firmware.isf, flow.dat, errorlog.txt);
 * T1_FileRead/Write/Delete use the name given.  Names match the folder's
 * files case-insensitively (so "Factory.isc" finds factory.isc), and
 * "Flow.isc" is the same file as flow.dat.
 *
 * Reads return the byte count (never more than nbytes; longer files are
 * truncated) or -1 when the file is absent.  Writes replace the file and
 * return the count.  Calls are cdecl.  Build:
 *     gcc -shared -fPIC -O2 -o libT1IF.so T1IF.c
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef int (*log_cb)(const char *msg);
typedef int (*status_cb)(const char *msg, int code);
typedef int (*progress_cb)(int total, int sofar);

/* Callbacks from T1_InitWithCallback.  logCmd/logAppend are kept but never
 * called: the C# side touches the UI directly from them. */
static log_cb cb_log_cmd, cb_log_append;
static status_cb cb_status;
static progress_cb cb_progress;

static void report(const char *verb, const char *name, int total, int sofar)
{
    char msg[300];
    if (cb_status && sofar == 0) {
        snprintf(msg, sizeof msg, "%s %s", verb, name);
        cb_status(msg, 0);
    }
    if (cb_progress)
        cb_progress(total, sofar);
}

/* The instrument folder, or NULL when no instrument is "connected". */
static const char *instrument(void)
{
    const char *dir = getenv("T1IF_INSTRUMENT");
    struct stat st;
    if (dir == NULL || *dir == '\0' || stat(dir, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return dir;
}

/* Path of file `name` in the instrument folder: an existing file whose name
 * matches case-insensitively, else the name as given.  Returns -1 when there
 * is no instrument or the name is not a plain file name. */
static int file_path(const char *name, char *path, size_t size)
{
    const char *dir = instrument();
    DIR *d;
    struct dirent *e;

    if (dir == NULL || name == NULL || *name == '\0' || strchr(name, '/') ||
        strcmp(name, ".") == 0 || strcmp(name, "..") == 0)
        return -1;
    if (strcasecmp(name, "Flow.isc") == 0)
        name = "flow.dat";
    if ((d = opendir(dir)) != NULL) {
        while ((e = readdir(d)) != NULL) {
            if (strcasecmp(e->d_name, name) == 0) {
                name = e->d_name;
                break;
            }
        }
        snprintf(path, size, "%s/%s", dir, name);
        closedir(d);
    } else {
        snprintf(path, size, "%s/%s", dir, name);
    }
    return 0;
}

/* Copy file `name` into buf, at most nbytes.  Returns the count or -1. */
static int read_file(const char *name, unsigned char *buf, int nbytes)
{
    char path[4096];
    FILE *f;
    struct stat st;
    int want, got;

    if (file_path(name, path, sizeof path) < 0 || stat(path, &st) != 0 ||
        !S_ISREG(st.st_mode) || (f = fopen(path, "rb")) == NULL)
        return -1;
    if (buf == NULL || nbytes < 0)
        nbytes = 0;
    want = st.st_size < nbytes ? (int)st.st_size : nbytes;
    report("Reading", name, want, 0);
    got = (int)fread(buf, 1, (size_t)want, f);
    fclose(f);
    report("Reading", name, want, got);
    return got;
}

/* Replace file `name` with the first nbytes of data.  Returns the count or -1. */
static int write_file(const char *name, const unsigned char *data, int nbytes)
{
    char path[4096];
    FILE *f;
    int put;

    if (nbytes < 0 || (data == NULL && nbytes > 0) ||
        file_path(name, path, sizeof path) < 0 || (f = fopen(path, "wb")) == NULL)
        return -1;
    report("Writing", name, nbytes, 0);
    put = (int)fwrite(data, 1, (size_t)nbytes, f);
    if (fclose(f) != 0 || put != nbytes)
        return -1;
    report("Writing", name, nbytes, put);
    return put;
}

static int delete_file(const char *name)
{
    char path[4096];
    if (file_path(name, path, sizeof path) < 0)
        return -1;
    return unlink(path) == 0 ? 0 : -1;
}

static int present(void) { return instrument() ? 0 : -1; }

/* ---- start-up and connection ---- */

EXPORT int HelloWorld(const char *msg) { (void)msg; return 0; }

EXPORT int T1_Init(const char *logFileName)
{
    (void)logFileName;
    cb_log_cmd = NULL; cb_log_append = NULL; cb_status = NULL; cb_progress = NULL;
    return 0;
}

EXPORT int T1_InitWithCallback(const char *logFileName, log_cb logCmd, log_cb logAppend,
                               status_cb status, progress_cb progress)
{
    (void)logFileName;
    cb_log_cmd = logCmd; cb_log_append = logAppend;
    cb_status = status; cb_progress = progress;
    return 0;
}

EXPORT int T1_Connect(void)    { return instrument() ? 1 : -1; }
EXPORT int T1_Ping(void)       { return instrument() ? 1 : -1; }
EXPORT int T1_Disconnect(void) { return 0; }
EXPORT int T1_Flush(void)      { return present(); }

/* Raw transfer: nothing to send or receive; the string is left untouched. */
EXPORT int T1_Write(char **buf, int nbytes) { (void)buf; return instrument() ? nbytes : -1; }
EXPORT int T1_Read(char **buf, int nbytes)  { (void)buf; (void)nbytes; return present(); }

/* ---- named and fixed files ---- */

EXPORT int T1_FileRead(const char *fname, unsigned char *buf, int nbytes) { return read_file(fname, buf, nbytes); }
EXPORT int T1_FileWrite(const char *fname, unsigned char *data, int maxbytes) { return write_file(fname, data, maxbytes); }
EXPORT int T1_FileDelete(const char *fname) { return delete_file(fname); }

EXPORT int T1_StatusRead(unsigned char *buf, int nbytes)        { return read_file("status.txt", buf, nbytes); }
EXPORT int T1_DatalogRead(unsigned char *buf, int nbytes)       { return read_file("datalog.csv", buf, nbytes); }
EXPORT int T1_ConfigRead(unsigned char *buf, int nbytes)        { return read_file("config.ini", buf, nbytes); }
EXPORT int T1_ConfigWrite(unsigned char *data, int maxbytes)    { return write_file("config.ini", data, maxbytes); }
EXPORT int T1_GasTableRead(unsigned char *buf, int nbytes)      { return read_file("gastable.isg", buf, nbytes); }
EXPORT int T1_GasTableWrite(unsigned char *data, int maxbytes)  { return write_file("gastable.isg", data, maxbytes); }
EXPORT int T1_CalFactRead(unsigned char *buf, int nbytes)       { return read_file("factory.isc", buf, nbytes); }
EXPORT int T1_CalFactWrite(unsigned char *data, int maxbytes)   { return write_file("factory.isc", data, maxbytes); }
EXPORT int T1_CalUserRead(unsigned char *buf, int nbytes)       { return read_file("user.isc", buf, nbytes); }
EXPORT int T1_CalUserWrite(unsigned char *data, int maxbytes)   { return write_file("user.isc", data, maxbytes); }
EXPORT int T1_LogoRead(unsigned char *buf, int nbytes)          { return read_file("logo.bmp", buf, nbytes); }
EXPORT int T1_LogoWrite(unsigned char *data, int maxbytes)      { return write_file("logo.bmp", data, maxbytes); }
EXPORT int T1_FirmwareRead(unsigned char *buf, int nbytes)      { return read_file("firmware.isf", buf, nbytes); }
EXPORT int T1_FirmwareWrite(unsigned char *data, int maxbytes)  { return write_file("firmware.isf", data, maxbytes); }
EXPORT int T1_FeatureRead(unsigned char *buf, int nbytes)       { return read_file("feature.isu", buf, nbytes); }
EXPORT int T1_FeatureWrite(unsigned char *data, int maxbytes)   { return write_file("feature.isu", data, maxbytes); }
EXPORT int T1_FlowRead(unsigned char *buf, int nbytes)          { return read_file("flow.dat", buf, nbytes); }
EXPORT int T1_FlowWrite(unsigned char *data, int maxbytes)      { return write_file("flow.dat", data, maxbytes); }

EXPORT int T1_DatalogDelete(void)
{
    if (!instrument())
        return -1;
    delete_file("datalog.csv");     /* an absent log is already deleted */
    return 0;
}

/* The error log is errorlog.txt if present, else empty.  NUL-terminated. */
EXPORT int T1_ErrorlogRead(unsigned char *buf, int nbytes)
{
    int n;
    if (buf != NULL && nbytes > 0)
        memset(buf, 0, (size_t)nbytes);
    if (!instrument())
        return -1;
    n = read_file("errorlog.txt", buf, nbytes > 0 ? nbytes - 1 : 0);
    return n < 0 ? 0 : n;
}

EXPORT int T1_ErrorlogDelete(void)
{
    if (!instrument())
        return -1;
    delete_file("errorlog.txt");
    return 0;
}

/* ---- commands ---- */

#define T1_CMD_STATUS_READ 3

EXPORT int T1_ReadCommand(unsigned int cmd, unsigned char *sendbuf, unsigned int sendbufsz,
                          unsigned char *readbuf, unsigned int readbufsz)
{
    (void)sendbuf; (void)sendbufsz;
    if (cmd != T1_CMD_STATUS_READ)
        return -1;
    return read_file("status.txt", readbuf, readbufsz > 0x7fffffffu ? 0x7fffffff : (int)readbufsz);
}

EXPORT int T1_WriteCommand(unsigned int cmd, unsigned char *sendbuf, unsigned int sendbufsz)
{
    (void)cmd; (void)sendbuf; (void)sendbufsz;
    return present();
}

/* ---- service calls ---- */

/* Listing "name size\r\n" per file, NUL-terminated, cut to fit nbytes. */
EXPORT int T1_DirectoryRead(unsigned char *buf, int nbytes)
{
    const char *dir = instrument();
    struct dirent **list;
    char path[4096], line[600];
    struct stat st;
    int i, n, len = 0, l;

    if (buf == NULL || nbytes <= 0)
        return -1;
    memset(buf, 0, (size_t)nbytes);
    if (dir == NULL || (n = scandir(dir, &list, NULL, alphasort)) < 0)
        return -1;
    for (i = 0; i < n; i++) {
        snprintf(path, sizeof path, "%s/%s", dir, list[i]->d_name);
        if (list[i]->d_name[0] != '.' && stat(path, &st) == 0 && S_ISREG(st.st_mode)) {
            l = snprintf(line, sizeof line, "%s %lld\r\n", list[i]->d_name, (long long)st.st_size);
            if (l > nbytes - 1 - len)
                l = nbytes - 1 - len;
            memcpy(buf + len, line, (size_t)l);
            len += l;
        }
        free(list[i]);
    }
    free(list);
    return len;
}

/* Both formats empty the instrument: every plain file in the folder goes. */
static int format_folder(void)
{
    const char *dir = instrument();
    DIR *d;
    struct dirent *e;
    char path[4096];
    struct stat st;

    if (dir == NULL || (d = opendir(dir)) == NULL)
        return -1;
    while ((e = readdir(d)) != NULL) {
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        if (stat(path, &st) == 0 && S_ISREG(st.st_mode))
            unlink(path);
    }
    closedir(d);
    return 0;
}

EXPORT int T1_LowLevelFormat(void)  { return format_folder(); }
EXPORT int T1_HighLevelFormat(void) { return format_folder(); }
EXPORT int T1_Restart(void)         { return present(); }
EXPORT int T1_CheckDisk(void)       { return present(); }
EXPORT int T1_AllowFactoryCalibration(void) { return present(); }
EXPORT int T1_FirmwareUpdate(unsigned char *buf, int nbytes) { (void)buf; (void)nbytes; return present(); }
