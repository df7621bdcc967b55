/* Stand-in for the Windows user32 library, for running MELVOBEX under Mono on Linux:
 * built as libuser32.so, which Mono loads for [DllImport("user32.dll")]. There are no real
 * windows; the window table is read from the text file named by MELVOBEX_USER32_WINDOWS on
 * every call, one window a line, tab-separated:
 *     handle<TAB>x<TAB>y<TAB>width<TAB>height<TAB>class<TAB>title
 * (handle in decimal, title may be empty). Calls are logged, one line each, to the file named
 * by MELVOBEX_USER32_LOG (appended), or to stderr if it is unset. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAXWIN 256

typedef struct { int x; int y; } POINT;

struct win {
	uintptr_t h;
	int x, y, w, ht;
	char cls[256], title[256];
};

static struct win wins[MAXWIN];
static uintptr_t foreground;
static int capture;

static void logf_(const char *fmt, ...)
{
	const char *path = getenv("MELVOBEX_USER32_LOG");
	FILE *f = path && *path ? fopen(path, "a") : stderr;
	va_list ap;

	if (!f)
		return;
	va_start(ap, fmt);
	vfprintf(f, fmt, ap);
	va_end(ap);
	fputc('\n', f);
	if (f == stderr)
		fflush(f);
	else
		fclose(f);
}

/* Next tab-separated field of *p (empty if none), NUL-terminated in place. */
static char *field(char **p)
{
	char *s = *p, *t = strchr(s, '\t');

	if (t) {
		*t = 0;
		*p = t + 1;
	} else {
		*p = s + strlen(s);
	}
	return s;
}

static void copy(char *dst, const char *src, size_t size)
{
	snprintf(dst, size, "%s", src);
}

/* Reads the window table; returns the number of windows. */
static int load(void)
{
	const char *path = getenv("MELVOBEX_USER32_WINDOWS");
	char line[1024], *p;
	int n = 0;
	FILE *f;

	if (!path || !(f = fopen(path, "r")))
		return 0;
	while (n < MAXWIN && fgets(line, sizeof line, f)) {
		line[strcspn(line, "\r\n")] = 0;
		if (!*line)
			continue;
		p = line;
		wins[n].h = (uintptr_t)strtoull(field(&p), NULL, 10);
		wins[n].x = atoi(field(&p));
		wins[n].y = atoi(field(&p));
		wins[n].w = atoi(field(&p));
		wins[n].ht = atoi(field(&p));
		copy(wins[n].cls, field(&p), sizeof wins[n].cls);
		copy(wins[n].title, field(&p), sizeof wins[n].title);
		n++;
	}
	fclose(f);
	return n;
}

static struct win *find(void *hWnd)
{
	int i, n = load();

	for (i = 0; i < n; i++)
		if (wins[i].h == (uintptr_t)hWnd)
			return &wins[i];
	return NULL;
}

void *FindWindow(const char *className, const char *windowName)
{
	int i, n = load();
	uintptr_t h = 0;

	for (i = 0; i < n; i++) {
		if (className && strcmp(wins[i].cls, className))
			continue;
		if (windowName && strcmp(wins[i].title, windowName))
			continue;
		h = wins[i].h;
		break;
	}
	logf_("FindWindow class=%s title=%s -> %lu", className ? className : "(null)",
	      windowName ? windowName : "(null)", (unsigned long)h);
	return (void *)h;
}

int SetForegroundWindow(void *hWnd)
{
	struct win *w = find(hWnd);

	if (!w) {
		logf_("SetForegroundWindow %lu unknown", (unsigned long)(uintptr_t)hWnd);
		return 0;
	}
	foreground = w->h;
	logf_("SetForegroundWindow %lu class=%s title=%s", (unsigned long)w->h, w->cls, w->title);
	return 1;
}

void keybd_event(unsigned char vk, unsigned char scan, unsigned int flags, uintptr_t extra)
{
	(void)scan;
	(void)extra;
	if (foreground)
		logf_("key 0x%02X %s to %lu", vk, flags & 2 ? "up" : "down", (unsigned long)foreground);
	else
		logf_("key 0x%02X %s to none", vk, flags & 2 ? "up" : "down");
}

int SetCapture(int hWnd)
{
	int prev = capture;

	logf_("SetCapture %d", hWnd);
	capture = hWnd;
	return prev;
}

int ReleaseCapture(void)
{
	logf_("ReleaseCapture");
	capture = 0;
	return 1;
}

void *WindowFromPoint(POINT pt)
{
	int i, n = load();
	uintptr_t h = 0;

	for (i = 0; i < n; i++)
		if (pt.x >= wins[i].x && pt.x < wins[i].x + wins[i].w &&
		    pt.y >= wins[i].y && pt.y < wins[i].y + wins[i].ht)
			h = wins[i].h;
	logf_("WindowFromPoint %d,%d -> %lu", pt.x, pt.y, (unsigned long)h);
	return (void *)h;
}

static int get(const char *s, char *buf, int max)
{
	int len = (int)strlen(s);

	if (!buf || max <= 0)
		return 0;
	if (len > max - 1) {
		len = max - 1;
		while (len > 0 && (s[len] & 0xC0) == 0x80)
			len--;	/* do not cut a UTF-8 character */
	}
	memcpy(buf, s, len);
	buf[len] = 0;
	return len;
}

int GetClassName(void *hWnd, char *buf, int max)
{
	struct win *w = find(hWnd);

	return get(w ? w->cls : "", buf, max);
}

int GetWindowText(void *hWnd, char *buf, int max)
{
	struct win *w = find(hWnd);

	return get(w ? w->title : "", buf, max);
}
