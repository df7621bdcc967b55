/* irunit.c - stand-in for the serial infrared unit (a device), for testing
 * MELVOBEX here.  Emulates the unit on a pseudo-terminal.
 *
 * Usage: irunit [-p LINKPATH] [-l LOGFILE] [-d MS] [-s FILE]
 *   prints the slave path (e.g. /dev/pts/5) as one line, then serves forever.
 *   -p  also make the symlink LINKPATH -> slave path
 *   -l  append log lines to LOGFILE (default: stderr)
 *   -d  delay before a received signal arrives, in ms (default 500)
 *   -s  file whose first 240 bytes are the signal "received" from a remote
 *
 * Protocol (host -> unit, one byte commands):
 *   'i'                      -> 'O'                      log "presence"
 *   't' -> 'Y', '1'..'4' -> 'Y', 240 bytes -> 'E'        log "transmit port=N data=HEX"
 *   'r' -> 'Y', after the delay: 'S' 240 bytes 'E'       log "receive data=HEX"
 *       a 'c' during the delay cancels it (nothing sent)  log "cancel"
 *   'c' when idle is ignored (log "cancel"); other bytes are ignored.
 */
#define _XOPEN_SOURCE 600
#define _DEFAULT_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

#define SIGLEN 240

static int master;
static FILE *logf;
static unsigned char last[SIGLEN];
static int have_last;

static void logmsg(const char *fmt, ...)
{
	va_list ap;
	va_start(ap, fmt);
	vfprintf(logf, fmt, ap);
	va_end(ap);
	fputc('\n', logf);
	fflush(logf);
}

static const char *hex(const unsigned char *p)
{
	static char s[2 * SIGLEN + 1];
	for (int i = 0; i < SIGLEN; i++)
		sprintf(s + 2 * i, "%02x", p[i]);
	return s;
}

static long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000L + ts.tv_nsec / 1000000;
}

/* Read one byte, waiting at most timeout ms (-1: forever).
 * Returns the byte, or -1 on timeout. */
static int getbyte(int timeout)
{
	long end = now_ms() + timeout;
	for (;;) {
		struct pollfd p = { master, POLLIN, 0 };
		int left = timeout < 0 ? -1 : (int)(end - now_ms());
		if (timeout >= 0 && left < 0)
			left = 0;
		int n = poll(&p, 1, left);
		if (n == 0)
			return -1;
		if (n < 0) {
			if (errno != EINTR)
				usleep(50000);
			continue;
		}
		unsigned char c;
		if (read(master, &c, 1) == 1)
			return c;
		if (errno != EINTR && errno != EAGAIN)
			usleep(50000); /* EIO: nobody has the slave open; go on */
	}
}

/* Read exactly n bytes, 5 s timeout per gap. 0 = ok, -1 = timeout. */
static int readn(unsigned char *buf, int n)
{
	for (int i = 0; i < n; i++) {
		int c = getbyte(5000);
		if (c < 0) {
			logmsg("timeout");
			return -1;
		}
		buf[i] = c;
	}
	return 0;
}

static void put(const void *buf, size_t n)
{
	const char *p = buf;
	while (n > 0) {
		ssize_t w = write(master, p, n);
		if (w < 0) {
			if (errno != EINTR && errno != EAGAIN)
				return;
			usleep(1000);
			continue;
		}
		p += w;
		n -= w;
	}
}

static void transmit(void)
{
	unsigned char buf[SIGLEN];
	put("Y", 1);
	int port = getbyte(5000);
	if (port < '1' || port > '4') {
		logmsg("%s", port < 0 ? "timeout" : "bad port");
		return;
	}
	put("Y", 1);
	if (readn(buf, SIGLEN) < 0)
		return;
	memcpy(last, buf, SIGLEN);
	have_last = 1;
	/* logged before the answer, so whoever reads the log after 'E' finds the line */
	logmsg("transmit port=%c data=%s", port, hex(buf));
	put("E", 1);
}

static void receive(int delay, const char *sigfile)
{
	unsigned char buf[1 + SIGLEN + 1];
	long end = now_ms() + delay;
	put("Y", 1);
	for (long left; (left = end - now_ms()) > 0;) {
		if (getbyte((int)left) == 'c') {
			logmsg("cancel");
			return;
		}
	}
	FILE *f = sigfile ? fopen(sigfile, "rb") : NULL;
	int ok = f && fread(buf + 1, 1, SIGLEN, f) == SIGLEN;
	if (f)
		fclose(f);
	if (!ok) {
		for (int i = 0; i < SIGLEN; i++)
			buf[1 + i] = have_last ? last[i] : i;
	}
	buf[0] = 'S';
	buf[1 + SIGLEN] = 'E';
	put(buf, sizeof buf);
	logmsg("receive data=%s", hex(buf + 1));
}

int main(int argc, char **argv)
{
	const char *link = NULL, *logpath = NULL, *sigfile = NULL;
	int delay = 500, opt;
	while ((opt = getopt(argc, argv, "p:l:d:s:")) != -1) {
		switch (opt) {
		case 'p': link = optarg; break;
		case 'l': logpath = optarg; break;
		case 'd': delay = atoi(optarg); break;
		case 's': sigfile = optarg; break;
		default:
			fprintf(stderr, "usage: %s [-p LINK] [-l LOG] [-d MS] [-s FILE]\n", argv[0]);
			return 2;
		}
	}
	logf = stderr;
	if (logpath && !(logf = fopen(logpath, "a"))) {
		perror(logpath);
		return 1;
	}

	master = posix_openpt(O_RDWR | O_NOCTTY);
	if (master < 0 || grantpt(master) < 0 || unlockpt(master) < 0) {
		perror("posix_openpt");
		return 1;
	}
	const char *slave = ptsname(master);
	/* Keep one slave fd open for our whole life: no EIO/hang-up on the
	 * master when the program under test closes and reopens the port. */
	int sfd = open(slave, O_RDWR | O_NOCTTY);
	struct termios t;
	if (sfd < 0 || tcgetattr(sfd, &t) < 0) {
		perror(slave);
		return 1;
	}
	cfmakeraw(&t);
	cfsetispeed(&t, B115200);
	cfsetospeed(&t, B115200);
	tcsetattr(sfd, TCSANOW, &t);

	if (link) {
		unlink(link);
		if (symlink(slave, link) < 0) {
			perror(link);
			return 1;
		}
	}
	printf("%s\n", slave);
	fflush(stdout);

	for (;;) {
		switch (getbyte(-1)) {
		case 'i': put("O", 1); logmsg("presence"); break;
		case 't': transmit(); break;
		case 'r': receive(delay, sigfile); break;
		case 'c': logmsg("cancel"); break;
		default: break;
		}
	}
}
