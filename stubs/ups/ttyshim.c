/* LD_PRELOAD shim for the UPS stand-in: a pseudo-terminal has no modem lines, so the modem-control ioctls
 * (DTR/RTS) that Mono's SerialPort sends fail with ENOTTY; this lets them pass as on a real serial port.
 * Build: gcc -shared -fPIC -o bin/ttyshim.so stubs/ups/ttyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DTR | TIOCM_RTS;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY && arg)
    {
        switch (request)
        {
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMGET: *(int *)arg = lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR; return 0;
        }
    }
    return r;
}
