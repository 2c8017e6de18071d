/*
 * Shim that lets Mono open a pseudo-terminal as a serial port (used with the watch stand-in,
 * watch.py). Mono's SerialPort.Open() sets the modem lines (DTR/RTS) through TIOCMGET/TIOCMSET,
 * which a pty rejects with ENOTTY. Loaded with LD_PRELOAD, this ioctl wrapper makes those four
 * modem-line requests succeed when the real call fails with ENOTTY or EINVAL, and reports
 * DSR, CTS and CD as set for TIOCMGET. Every other request goes to the real ioctl unchanged.
 *
 *   gcc -shared -fPIC -O2 -o fakemodem.so fakemodem.c -ldl
 *   LD_PRELOAD=$PWD/fakemodem.so mono App.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return ret;
}
