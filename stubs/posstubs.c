/*
 * Stand-in for the devices of the receipt printer module when it runs under Mono (not Windows).
 * It is not the Windows API: it gives the few kernel32 and winspool calls that ParaPort and
 * LPrinter declare, mapped to this library by src/PosPrint.dll.config.
 *
 * A port or printer name is a file of that name in the devices folder: $POS_DEVICES, or else the
 * working directory. Opening fails when the file is absent (no printer attached); the bytes
 * written are appended to it as given.
 *
 * Loaded with LD_PRELOAD, it also lets the modem-line ioctls that Mono's SerialPort sends
 * succeed on a terminal that refuses them (a pseudo-terminal standing in for a serial device).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define OPEN_EXISTING 3

static int open_device(const char *name)
{
    char path[4096];
    const char *folder = getenv("POS_DEVICES");
    snprintf(path, sizeof path, "%s/%s", folder && *folder ? folder : ".", name);
    return open(path, O_WRONLY | O_APPEND);
}

static int write_all(intptr_t handle, const unsigned char *bytes, int count)
{
    int done = 0;
    while (done < count) {
        ssize_t n = write((int)handle, bytes + done, count - done);
        if (n < 0)
            return -1;
        done += n;
    }
    return done;
}

/* kernel32 */

intptr_t CreateFile(const char *name, uint32_t access, int share, int security, int creation,
                    int flags, int template_file)
{
    if (creation != OPEN_EXISTING)
        return -1;
    return open_device(name);
}

int WriteFile(intptr_t handle, const unsigned char *bytes, int count, int written, void *overlapped)
{
    return write_all(handle, bytes, count) == count;
}

int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}

/* winspool */

int OpenPrinterA(const char *name, intptr_t *handle, void *defaults)
{
    int fd = open_device(name);
    if (fd < 0)
        return 0;
    *handle = fd;
    return 1;
}

int StartDocPrinterA(intptr_t handle, int level, void *doc_info) { return 1; }
int StartPagePrinter(intptr_t handle) { return 1; }
int EndPagePrinter(intptr_t handle) { return 1; }
int EndDocPrinter(intptr_t handle) { return 1; }

int WritePrinter(intptr_t handle, const unsigned char *bytes, int count, int *written)
{
    *written = write_all(handle, bytes, count);
    return *written == count;
}

int ClosePrinter(intptr_t handle)
{
    return close((int)handle) == 0;
}

/* ioctl shim */

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY && isatty(fd)) {
        /* a pseudo-terminal has no modem lines: none is set, and setting them does nothing */
        if (request == TIOCMGET) {
            *(int *)arg = 0;
            return 0;
        }
        if (request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
            return 0;
    }
    return result;
}
