/*
 * Stand-in for the Windows Mobile device: the coredll.dll and toolhelp.dll entry points that
 * WinSDK.cs calls, and the keyboard driver's control window. It is not the device; it lets the
 * program run on this machine. Built twice, as libcoredll.so and libtoolhelp.so.
 *
 * Settings, read from the environment:
 *   KBDSTUB_DRIVER=off        the driver is not running: FindWindow does not find its window
 *   KBDSTUB_KEYS=65,66        key codes pressed, one per learning mode, in this order
 *   KBDSTUB_KEY_DELAY=5000    milliseconds from the start of learning mode to the key press
 *   KBDSTUB_FOREGROUND_CLASS, KBDSTUB_FOREGROUND_TEXT, KBDSTUB_FOREGROUND_PID
 *                             another program's window put in front (class, text, owning process)
 * The driver's FN and Shift codes and the key names come from keyboard.txt beside this library.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <libgen.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/utsname.h>
#include <unistd.h>

typedef intptr_t (*wndproc_t)(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam);

#define GWL_WNDPROC (-4)
#define WM_COPYDATA 0x004A
#define DRIVER_WND ((void *)0x7FFF0001)
#define FOREIGN_WND ((void *)0x7FFF0002)

/* ---- window messages ---------------------------------------------------------------- */

static uint16_t *msg_names[256];
static int msg_count;

static int wcs16_eq(const uint16_t *a, const char *b)
{
	while (*a && *b && *a == (unsigned char)*b) { a++; b++; }
	return *a == 0 && *b == 0;
}

uint32_t RegisterWindowMessage(const uint16_t *name)
{
	int i, len;
	for (i = 0; i < msg_count; i++) {
		const uint16_t *a = msg_names[i], *b = name;
		while (*a && *a == *b) { a++; b++; }
		if (*a == 0 && *b == 0) return 0xC000 + i;
	}
	if (msg_count == 256) return 0;
	for (len = 0; name[len]; len++) ;
	msg_names[msg_count] = malloc((len + 1) * sizeof(uint16_t));
	memcpy(msg_names[msg_count], name, (len + 1) * sizeof(uint16_t));
	return 0xC000 + msg_count++;
}

static uint32_t message_id(const char *name)
{
	uint16_t buf[64];
	int i;
	for (i = 0; name[i] && i < 63; i++) buf[i] = (unsigned char)name[i];
	buf[i] = 0;
	return RegisterWindowMessage(buf);
}

static struct { void *wnd; wndproc_t proc; } procs[256];

static intptr_t nothing_proc(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
	return 0;
}

static wndproc_t find_proc(void *wnd)
{
	int i;
	for (i = 0; i < 256; i++)
		if (procs[i].wnd == wnd && procs[i].proc) return procs[i].proc;
	return NULL;
}

void *GetWindowLong(void *wnd, int index)
{
	wndproc_t proc = find_proc(wnd);
	if (index != GWL_WNDPROC) return NULL;
	return (void *)(proc ? proc : nothing_proc);
}

void *SetWindowLong(void *wnd, int index, void *value)
{
	int i, free_slot = -1;
	void *old = GetWindowLong(wnd, index);
	if (index != GWL_WNDPROC) return NULL;
	for (i = 0; i < 256; i++) {
		if (procs[i].wnd == wnd) { procs[i].proc = (wndproc_t)value; return old; }
		if (free_slot < 0 && procs[i].wnd == NULL) free_slot = i;
	}
	if (free_slot >= 0) { procs[free_slot].wnd = wnd; procs[free_slot].proc = (wndproc_t)value; }
	return old;
}

intptr_t CallWindowProc(void *proc, void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
	return ((wndproc_t)proc)(wnd, msg, wParam, lParam);
}

static intptr_t driver_proc(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam);

intptr_t SendMessage(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
	wndproc_t proc = wnd == DRIVER_WND ? driver_proc : find_proc(wnd);
	return proc ? proc(wnd, msg, wParam, lParam) : 0;
}

intptr_t PostMessage(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
	SendMessage(wnd, msg, wParam, lParam);
	return 1;
}

/* ---- the keyboard driver ------------------------------------------------------------ */

static int fn_code, shift_code, keyboard_read;
static char *key_names[256];

static void read_keyboard(void)
{
	Dl_info info;
	char path[4096], line[256];
	FILE *f;
	if (keyboard_read) return;
	keyboard_read = 1;
	if (!dladdr((void *)read_keyboard, &info)) return;
	snprintf(path, sizeof(path), "%s", info.dli_fname);
	snprintf(line, sizeof(line), "%s", dirname(path));
	snprintf(path, sizeof(path), "%s/keyboard.txt", line);
	if (!(f = fopen(path, "r"))) return;
	while (fgets(line, sizeof(line), f)) {
		char *eq = strchr(line, '='), *end = line + strcspn(line, "\r\n");
		*end = 0;
		if (line[0] == '#' || !eq) continue;
		*eq = 0;
		if (!strcmp(line, "fn")) fn_code = atoi(eq + 1);
		else if (!strcmp(line, "shift")) shift_code = atoi(eq + 1);
		else if (isdigit((unsigned char)line[0]) && atoi(line) < 256) key_names[atoi(line)] = strdup(eq + 1);
	}
	fclose(f);
}

struct copydata { uint32_t dwData; uint32_t cbData; void *lpData; };

/* MainForm reads lParam as a 32-bit int, so the copy data must lie below 2 GiB. */
static void *low_alloc(size_t size)
{
	uintptr_t hint;
	for (hint = 0x10000000; hint < 0x70000000; hint += 0x08000000) {
		void *p = mmap((void *)hint, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
		if (p == MAP_FAILED) continue;
		if ((uintptr_t)p + size < 0x80000000u) return p;
		munmap(p, size);
	}
	return NULL;
}

static void send_key_names(void *wnd)
{
	size_t size = sizeof(struct copydata), n = 0;
	int code, last = -1;
	struct copydata *cds;
	char *data;
	for (code = 0; code < 256; code++)
		if (key_names[code]) last = code;
	for (code = 0; code <= last; code++)
		size += (key_names[code] ? strlen(key_names[code]) : 0) + 1;
	if (!(cds = low_alloc(size))) return;
	data = (char *)(cds + 1);
	for (code = 0; code <= last; code++) {
		if (key_names[code]) { strcpy(data + n, key_names[code]); n += strlen(key_names[code]); }
		data[n++] = 1;
	}
	cds->dwData = 0;
	cds->cbData = n;
	cds->lpData = data;
	SendMessage(wnd, WM_COPYDATA, 0, (int32_t)(intptr_t)cds);
	munmap(cds, size);
}

/* The device's keyboard presses the next listed key, down then up, to the learning window; the
 * list keeps the keys not yet pressed. */
static void press_next_key(void *wnd)
{
	const char *keys = getenv("KBDSTUB_KEYS"), *rest;
	int code;
	if (!keys || !*keys) return;
	code = atoi(keys);
	rest = strchr(keys, ',');
	setenv("KBDSTUB_KEYS", rest ? rest + 1 : "", 1);
	SendMessage(wnd, message_id("_KEY_EVENT_MESSAGE_"), 1, code);
	SendMessage(wnd, message_id("_KEY_EVENT_MESSAGE_"), 2, code);
}

/* Each change of learning mode ends the wait of a press not yet made. */
static volatile int learning_mode;

struct learning { void *wnd; int mode; };

/* As on the device, the key comes while the learning window waits, from another thread. */
static void *press_later(void *arg)
{
	struct learning *l = arg;
	const char *delay = getenv("KBDSTUB_KEY_DELAY");
	usleep((delay ? atoi(delay) : 5000) * 1000);
	if (l->mode == learning_mode) press_next_key(l->wnd);
	free(l);
	return NULL;
}

static intptr_t driver_proc(void *wnd, uint32_t msg, uint32_t wParam, int32_t lParam)
{
	read_keyboard();
	if (msg == message_id("_KBD_CNTRL_GET_FN_KEY_CODE_")) return fn_code;
	if (msg == message_id("_KBD_CNTRL_GET_SHIFT_KEY_CODE_")) return shift_code;
	if (msg == message_id("_KBD_CNTRL_REQUEST_KEY_NAMES_")) send_key_names((void *)(intptr_t)lParam);
	if (msg == message_id("_KEY_LEARNING_MODE_MESSAGE_")) {
		learning_mode++;
		if (wParam == 1) {
			pthread_t thread;
			struct learning *l = malloc(sizeof(*l));
			l->wnd = (void *)(intptr_t)lParam;
			l->mode = learning_mode;
			if (pthread_create(&thread, NULL, press_later, l) == 0) pthread_detach(thread);
			else free(l);
		}
	}
	if (msg == message_id("_KBD_CNTRL_SETTINGS_CHANGED_MESSAGE_"))
		fprintf(stderr, "keyboard driver: settings changed, rereading them\n");
	return 0;
}

void *FindWindow(const uint16_t *cls, const uint16_t *name)
{
	const char *driver = getenv("KBDSTUB_DRIVER");
	if (cls && wcs16_eq(cls, "_KDB_CNTRL_EVENTS_WND_CLASS_") && !(driver && !strcmp(driver, "off")))
		return DRIVER_WND;
	return NULL;
}

/* ---- the window in front ------------------------------------------------------------ */

static void *foreground;

int SetForegroundWindow(void *wnd)
{
	foreground = wnd;
	return 1;
}

void *GetForegroundWindow(void)
{
	return getenv("KBDSTUB_FOREGROUND_CLASS") ? FOREIGN_WND : foreground;
}

/* Copies UTF-8 text into a UTF-16 buffer of max characters; gives the characters written. */
static int copy_utf16(const char *src, uint16_t *dst, int max)
{
	const unsigned char *s = (const unsigned char *)(src ? src : "");
	int n = 0;
	if (max <= 0) return 0;
	while (*s && n < max - 1) {
		if (*s < 0x80) dst[n++] = *s++;
		else if ((*s & 0xE0) == 0xC0 && s[1]) { dst[n++] = ((s[0] & 0x1F) << 6) | (s[1] & 0x3F); s += 2; }
		else if ((*s & 0xF0) == 0xE0 && s[1] && s[2]) { dst[n++] = ((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); s += 3; }
		else s++;
	}
	dst[n] = 0;
	return n;
}

int GetClassName(void *wnd, uint16_t *buf, int max)
{
	return copy_utf16(wnd == FOREIGN_WND ? getenv("KBDSTUB_FOREGROUND_CLASS") : "", buf, max);
}

int GetWindowText(void *wnd, uint16_t *buf, int max)
{
	return copy_utf16(wnd == FOREIGN_WND ? getenv("KBDSTUB_FOREGROUND_TEXT") : "", buf, max);
}

void *GetWindowThreadProcessId(void *wnd, uint32_t *pid)
{
	const char *foreign = getenv("KBDSTUB_FOREGROUND_PID");
	*pid = wnd == FOREIGN_WND && foreign ? (uint32_t)atoi(foreign) : (uint32_t)getpid();
	return (void *)1;
}

int SystemParametersInfo(int action, int size, char *buf, int winini)
{
	struct utsname u;
	const char *value;
	if (uname(&u) != 0 || !buf) return 0;
	switch (action) {
	case 257: value = u.sysname; break;   /* SPI_GETPLATFORMTYPE */
	case 258: snprintf(buf, size, "%s %s %s", u.sysname, u.release, u.machine); return 1; /* SPI_GETOEMINFO */
	case 259: value = u.release; break;   /* SPI_GETPROJECTNAME */
	case 260: value = u.version; break;   /* SPI_GETPLATFORMNAME */
	case 261: value = u.nodename; break;  /* SPI_GETBOOTMENAME */
	case 262: value = u.machine; break;   /* SPI_GETPLATFORMMANUFACTURER */
	default: return 0;
	}
	snprintf(buf, size, "%s", value);
	return 1;
}

/* ---- toolhelp: this machine's processes from /proc ---------------------------------- */

/* The layout Mono marshals WinSDK.PROCESSENTRY32 to on Linux (CharSet.Auto is UTF-8 there). */
typedef struct {
	uint32_t dwSize, cntUsage, th32ProcessID;
	void *th32DefaultHeapID;
	uint32_t th32ModuleID, cntThreads, th32ParentProcessID;
	int32_t pcPriClassBase;
	uint32_t dwFlags;
	char szExeFile[260];
	uint32_t th32MemoryBase, th32AccessKey;
} PROCESSENTRY32;

static struct snapshot { int used, count, next; PROCESSENTRY32 *entries; } snapshots[16];

void *CreateToolhelp32Snapshot(uint32_t flags, uint32_t pid)
{
	int slot, cap = 64;
	struct snapshot *s;
	struct dirent *e;
	DIR *proc;
	for (slot = 0; slot < 16 && snapshots[slot].used; slot++) ;
	if (slot == 16 || !(proc = opendir("/proc"))) return (void *)(intptr_t)-1;
	s = &snapshots[slot];
	s->used = 1;
	s->count = s->next = 0;
	s->entries = malloc(cap * sizeof(PROCESSENTRY32));
	while ((e = readdir(proc))) {
		char path[300], exe[4096];
		PROCESSENTRY32 *p;
		ssize_t len;
		FILE *f;
		if (!isdigit((unsigned char)e->d_name[0])) continue;
		if (s->count == cap) s->entries = realloc(s->entries, (cap *= 2) * sizeof(PROCESSENTRY32));
		p = &s->entries[s->count];
		memset(p, 0, sizeof(*p));
		p->dwSize = sizeof(*p);
		p->th32ProcessID = atoi(e->d_name);
		snprintf(path, sizeof(path), "/proc/%s/exe", e->d_name);
		len = readlink(path, exe, sizeof(exe) - 1);
		if (len > 0) {
			exe[len] = 0;
			snprintf(p->szExeFile, sizeof(p->szExeFile), "%s", basename(exe));
		} else {
			snprintf(path, sizeof(path), "/proc/%s/comm", e->d_name);
			if (!(f = fopen(path, "r"))) continue;
			if (fgets(p->szExeFile, sizeof(p->szExeFile), f)) p->szExeFile[strcspn(p->szExeFile, "\n")] = 0;
			fclose(f);
		}
		s->count++;
	}
	closedir(proc);
	return (void *)(intptr_t)(slot + 1);
}

static int next_process(void *snapshot, PROCESSENTRY32 *entry, int first)
{
	intptr_t slot = (intptr_t)snapshot - 1;
	struct snapshot *s;
	if (slot < 0 || slot >= 16 || !snapshots[slot].used) return 0;
	s = &snapshots[slot];
	if (first) s->next = 0;
	if (s->next >= s->count) return 0;
	*entry = s->entries[s->next++];
	return 1;
}

int Process32First(void *snapshot, PROCESSENTRY32 *entry)
{
	return next_process(snapshot, entry, 1);
}

int Process32Next(void *snapshot, PROCESSENTRY32 *entry)
{
	return next_process(snapshot, entry, 0);
}

int CloseToolhelp32Snapshot(void *snapshot)
{
	intptr_t slot = (intptr_t)snapshot - 1;
	if (slot < 0 || slot >= 16 || !snapshots[slot].used) return 0;
	free(snapshots[slot].entries);
	snapshots[slot].used = 0;
	return 1;
}
