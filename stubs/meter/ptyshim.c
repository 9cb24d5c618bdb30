/* Stand-in for tests of NorreTo on Linux (not part of the product): an LD_PRELOAD library that
 * lets Mono's System.IO.Ports.SerialPort open a pseudo-terminal, e.g. the one meter.py --pty prints.
 * Mono asks for the modem lines with ioctl(TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC), which a pty refuses
 * (ENOTTY). On a pty slave these answer success here; TIOCMGET reports DTR, RTS, CTS, DSR and CD set.
 * A pty also drops parity (PARENB), and glibc's tcsetattr then fails with EINVAL, so Parity.Even or
 * Odd could not be opened a second time: tcsetattr answers success for that on a pty slave.
 * Build: make -C stubs/meter   Use: LD_PRELOAD=$PWD/stubs/meter/libptyshim.so mono NorreTo.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

static int is_pty_slave(int fd)
{
	struct stat st;
	return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && is_pty_slave(fd)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
		return 0;
	}
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	return real_ioctl(fd, request, arg);
}

int tcsetattr(int fd, int action, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	if (real_tcsetattr(fd, action, t) == 0)
		return 0;
	return errno == EINVAL && is_pty_slave(fd) ? 0 : -1;
}
