/*
 * Stand-in for Windows CE's coredll.dll on a Denso BHT terminal: only the entry points that
 * Denso's class library (src/DNWA) calls. Events and waits are real (pthreads); PostMessage is handed
 * to the managed MessageWindow stand-in through the callback it registers (StubSetPostMessageCallback).
 * Built by stubs/native/Native.targets into libcoredll.so beside the program.
 */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define ERROR_INVALID_HANDLE 6
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu
#define MAX_EVENTS 256
#define HANDLE_BASE 0x1000

enum { EVENT_PULSE = 1, EVENT_RESET = 2, EVENT_SET = 3 };

typedef struct {
	int refs;
	int manual;
	int state;
	char name[64];
} event_t;

/* a handle is HANDLE_BASE + slot; each slot points at an event object */
static event_t events[MAX_EVENTS];
static int handles[MAX_EVENTS];	/* event index + 1, 0 = free */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;

typedef void (*post_callback)(intptr_t hwnd, unsigned msg, unsigned wparam, unsigned lparam);
static post_callback post_cb;

static event_t *event_of(intptr_t handle)
{
	intptr_t slot = handle - HANDLE_BASE;
	if (slot < 0 || slot >= MAX_EVENTS || handles[slot] == 0)
		return NULL;
	return &events[handles[slot] - 1];
}

static intptr_t new_handle(int event_index)
{
	for (int slot = 0; slot < MAX_EVENTS; slot++) {
		if (handles[slot] == 0) {
			handles[slot] = event_index + 1;
			events[event_index].refs++;
			return HANDLE_BASE + slot;
		}
	}
	return 0;
}

/* lpEventAttributes is a pointer on the device; the caller passes an int, so it is ignored */
intptr_t CreateEventW(int attributes, int manual_reset, int initial_state, const char *name)
{
	(void)attributes;
	intptr_t handle = 0;
	pthread_mutex_lock(&lock);
	if (name != NULL && name[0] != '\0') {
		for (int i = 0; i < MAX_EVENTS; i++) {
			if (events[i].refs > 0 && strcmp(events[i].name, name) == 0) {
				handle = new_handle(i);
				pthread_mutex_unlock(&lock);
				return handle;
			}
		}
	}
	for (int i = 0; i < MAX_EVENTS; i++) {
		if (events[i].refs == 0) {
			events[i].manual = manual_reset;
			events[i].state = initial_state;
			strncpy(events[i].name, name ? name : "", sizeof events[i].name - 1);
			events[i].name[sizeof events[i].name - 1] = '\0';
			handle = new_handle(i);
			break;
		}
	}
	pthread_mutex_unlock(&lock);
	return handle;
}

int EventModify(intptr_t handle, unsigned func)
{
	pthread_mutex_lock(&lock);
	event_t *ev = event_of(handle);
	int ok = ev != NULL && func >= EVENT_PULSE && func <= EVENT_SET;
	if (ok) {
		ev->state = func != EVENT_RESET;
		pthread_cond_broadcast(&changed);
	}
	pthread_mutex_unlock(&lock);
	if (!ok)
		errno = ERROR_INVALID_HANDLE;
	return ok;
}

/* Sets the named event if anyone has created it; the terminal's driver calls this. */
void stub_set_named_event(const char *name)
{
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_EVENTS; i++) {
		if (events[i].refs > 0 && strcmp(events[i].name, name) == 0) {
			events[i].state = 1;
			pthread_cond_broadcast(&changed);
		}
	}
	pthread_mutex_unlock(&lock);
}

int CloseHandle(intptr_t handle)
{
	pthread_mutex_lock(&lock);
	event_t *ev = event_of(handle);
	if (ev != NULL) {
		if (--ev->refs == 0)
			ev->name[0] = '\0';
		handles[handle - HANDLE_BASE] = 0;
		pthread_cond_broadcast(&changed);
	}
	pthread_mutex_unlock(&lock);
	if (ev == NULL)
		errno = ERROR_INVALID_HANDLE;
	return ev != NULL;
}

unsigned WaitForMultipleObjects(unsigned count, const intptr_t *list, int wait_all, unsigned ms)
{
	struct timespec deadline;
	clock_gettime(CLOCK_REALTIME, &deadline);
	deadline.tv_sec += ms / 1000;
	deadline.tv_nsec += (long)(ms % 1000) * 1000000L;
	if (deadline.tv_nsec >= 1000000000L) {
		deadline.tv_sec++;
		deadline.tv_nsec -= 1000000000L;
	}

	pthread_mutex_lock(&lock);
	for (;;) {
		unsigned signalled = 0, first = WAIT_FAILED;
		for (unsigned i = 0; i < count; i++) {
			event_t *ev = event_of(list[i]);
			if (ev == NULL) {
				pthread_mutex_unlock(&lock);
				errno = ERROR_INVALID_HANDLE;
				return WAIT_FAILED;
			}
			if (ev->state) {
				signalled++;
				if (first == WAIT_FAILED)
					first = i;
			}
		}
		if (wait_all ? signalled == count : signalled > 0) {
			for (unsigned i = 0; i < count; i++) {
				event_t *ev = event_of(list[i]);
				if (!ev->manual && (wait_all || i == first))
					ev->state = 0;
			}
			pthread_mutex_unlock(&lock);
			return wait_all ? 0 : first;
		}
		if (ms == INFINITE)
			pthread_cond_wait(&changed, &lock);
		else if (pthread_cond_timedwait(&changed, &lock, &deadline) == ETIMEDOUT) {
			pthread_mutex_unlock(&lock);
			return WAIT_TIMEOUT;
		}
	}
}

void StubSetPostMessageCallback(post_callback cb)
{
	post_cb = cb;
}

int PostMessage(intptr_t hwnd, unsigned msg, unsigned wparam, unsigned lparam)
{
	if (post_cb == NULL || hwnd == 0) {
		errno = ERROR_INVALID_HANDLE;
		return 0;
	}
	post_cb(hwnd, msg, wparam, lparam);
	return 1;
}

/* OSVERSIONINFOW: size, major, minor, build, platform, then 128 UTF-16 chars of CSD version.
 * The version comes from BHT_OS_VERSION ("major.minor", default 5.00) and BHT_OS_BUILD. */
int GetVersionExW(unsigned char *info)
{
	const char *version = getenv("BHT_OS_VERSION");
	const char *build = getenv("BHT_OS_BUILD");
	uint32_t fields[4] = { 5, 0, 1400, 3 /* VER_PLATFORM_WIN32_CE */ };
	if (info == NULL)
		return 0;
	if (version != NULL) {
		char *end;
		fields[0] = (uint32_t)strtoul(version, &end, 10);
		fields[1] = *end == '.' ? (uint32_t)strtoul(end + 1, NULL, 10) : 0;
	}
	if (build != NULL)
		fields[2] = (uint32_t)strtoul(build, NULL, 10);
	memcpy(info + 4, fields, sizeof fields);
	memset(info + 20, 0, 256);
	return 1;
}
