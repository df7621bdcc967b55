/* modemlines.c - LD_PRELOAD stand-in for a host serial port's modem lines,
 * for testing MELVOBEX here.  A pseudo-terminal has no modem lines, so Mono's
 * SerialPort.Open (which sets DTR/RTS) fails with "Inappropriate ioctl for
 * device".  This makes TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC succeed where the
 * real ioctl says ENOTTY; everything else passes through unchanged.
 *
 * Usage: LD_PRELOAD=.../libmodemlines.so mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

/* DTR/RTS as set by the program; CTS/DSR/CD always reported on. */
static int lines = TIOCM_DTR | TIOCM_RTS;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, request);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, request, arg);
	if (r != -1 || errno != ENOTTY)
		return r;
	switch (request) {
	case TIOCMGET: *(int *)arg = lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; return 0;
	case TIOCMSET: lines = *(int *)arg & (TIOCM_DTR | TIOCM_RTS); return 0;
	case TIOCMBIS: lines |= *(int *)arg & (TIOCM_DTR | TIOCM_RTS); return 0;
	case TIOCMBIC: lines &= ~*(int *)arg; return 0;
	default: return r;
	}
}
