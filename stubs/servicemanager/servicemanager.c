/*
 * Stand-in for the Windows service manager (Advapi32.dll) and for Kernel32's
 * GetLastError/SetLastError, written for running pdrinstall and pdruninstall
 * under Mono: each program's .exe.config maps both DLL names to this library.
 *
 * The service table lasts between runs as the text file services.txt in the
 * folder named by PDR_SERVICES_DIR, by default the folder the program is
 * started in. One line a service, tab-separated: name, display name, type,
 * start type, state, binary path.
 *
 * A failing call also leaves its code in errno, where Mono reads the last
 * error for a DllImport with SetLastError = true.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define SERVICE_STOPPED 1
#define SERVICE_RUNNING 4
#define SERVICE_CONTROL_STOP 1
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_SERVICE_CONTROL 1052
#define ERROR_SERVICE_ALREADY_RUNNING 1056
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_EXISTS 1073
#define MAX_SERVICES 64
#define MAX_HANDLES 64

typedef struct {
	int dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode;
	int dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint;
} SERVICE_STATUS;

struct service {
	char name[64], display[128];
	int type, start, state;
	char path[260];
};

static unsigned last_error;
static struct service table[MAX_SERVICES];
static int count;
/* open handle h is slot h-1: a service name, or "" for the manager */
static char handles[MAX_HANDLES][64];
static int used[MAX_HANDLES];

unsigned GetLastError(void) { return last_error; }
void SetLastError(unsigned code) { last_error = code; }

static int fail(unsigned code)
{
	last_error = errno = code;
	return 0;
}

static const char *table_file(void)
{
	static char path[4096];
	const char *dir = getenv("PDR_SERVICES_DIR");

	if (!dir)
		dir = ".";
	mkdir(dir, 0777);
	snprintf(path, sizeof path, "%s/services.txt", dir);
	return path;
}

static void load(void)
{
	FILE *f = fopen(table_file(), "r");
	struct service *s = table;

	count = 0;
	if (!f)
		return;
	while (count < MAX_SERVICES && fscanf(f, "%63[^\t]\t%127[^\t]\t%d\t%d\t%d\t%259[^\n]\n",
			s->name, s->display, &s->type, &s->start, &s->state, s->path) == 6) {
		s++;
		count++;
	}
	fclose(f);
}

static int save(void)
{
	FILE *f = fopen(table_file(), "w");
	int i;

	if (!f)
		return fail(ERROR_ACCESS_DENIED);
	for (i = 0; i < count; i++)
		fprintf(f, "%s\t%s\t%d\t%d\t%d\t%s\n", table[i].name, table[i].display,
			table[i].type, table[i].start, table[i].state, table[i].path);
	fclose(f);
	return 1;
}

static struct service *find(const char *name)
{
	int i;

	load();
	for (i = 0; i < count; i++)
		if (!strcmp(table[i].name, name))
			return &table[i];
	return NULL;
}

/* copies the UTF-16 string at w */
static void copy_string(char *to, int size, const uint16_t *w)
{
	while (*w && --size > 0)
		*to++ = (char)*w++;
	*to = 0;
}

static intptr_t open_handle(const char *name)
{
	int h;

	for (h = 0; h < MAX_HANDLES && used[h]; h++)
		;
	if (h == MAX_HANDLES)
		return fail(ERROR_NOT_ENOUGH_MEMORY);
	used[h] = 1;
	strcpy(handles[h], name);
	return h + 1;
}

static const char *handle_name(intptr_t h)
{
	return h > 0 && h <= MAX_HANDLES && used[h - 1] ? handles[h - 1] : NULL;
}

static int is_manager(intptr_t h)
{
	const char *name = handle_name(h);

	return name && !*name;
}

/* the table entry behind a service handle, or NULL with the error set */
static struct service *service_of(intptr_t h)
{
	const char *name = handle_name(h);
	struct service *s;

	if (!name || !*name) {
		fail(ERROR_INVALID_HANDLE);
		return NULL;
	}
	s = find(name);
	if (!s)
		fail(ERROR_SERVICE_DOES_NOT_EXIST);
	return s;
}

static void status_of(struct service *s, SERVICE_STATUS *status)
{
	memset(status, 0, sizeof *status);
	status->dwServiceType = s->type;
	status->dwCurrentState = s->state;
}

intptr_t OpenSCManager(void *machine, void *database, int access)
{
	return open_handle("");
}

intptr_t OpenService(intptr_t manager, const uint16_t *name, int access)
{
	char n[64];

	if (!is_manager(manager))
		return fail(ERROR_INVALID_HANDLE);
	copy_string(n, sizeof n, name);
	if (!find(n))
		return fail(ERROR_SERVICE_DOES_NOT_EXIST);
	return open_handle(n);
}

intptr_t CreateService(intptr_t manager, const uint16_t *name, const uint16_t *display, int access,
	int type, int start, int error_control, const uint16_t *path, void *group, void *tag,
	void *dependencies, void *start_name, void *password)
{
	struct service *s;
	char n[64];

	if (!is_manager(manager))
		return fail(ERROR_INVALID_HANDLE);
	copy_string(n, sizeof n, name);
	if (find(n))
		return fail(ERROR_SERVICE_EXISTS);
	if (count == MAX_SERVICES)
		return fail(ERROR_NOT_ENOUGH_MEMORY);
	s = &table[count++];
	strcpy(s->name, n);
	copy_string(s->display, sizeof s->display, display);
	copy_string(s->path, sizeof s->path, path);
	s->type = type;
	s->start = start;
	s->state = SERVICE_STOPPED;
	if (!save())
		return 0;
	return open_handle(n);
}

int StartService(intptr_t service, int argc, const char *args)
{
	struct service *s = service_of(service);

	if (!s)
		return 0;
	if (s->state == SERVICE_RUNNING)
		return fail(ERROR_SERVICE_ALREADY_RUNNING);
	s->state = SERVICE_RUNNING;
	return save();
}

int ControlService(intptr_t service, int control, SERVICE_STATUS *status)
{
	struct service *s = service_of(service);

	if (!s)
		return 0;
	if (control != SERVICE_CONTROL_STOP)
		return fail(ERROR_INVALID_SERVICE_CONTROL);
	if (s->state != SERVICE_RUNNING)
		return fail(ERROR_SERVICE_NOT_ACTIVE);
	s->state = SERVICE_STOPPED;
	status_of(s, status);
	return save();
}

int QueryServiceStatus(intptr_t service, SERVICE_STATUS *status)
{
	struct service *s = service_of(service);

	if (!s)
		return 0;
	status_of(s, status);
	return 1;
}

int DeleteService(intptr_t service)
{
	struct service *s = service_of(service);

	if (!s)
		return 0;
	*s = table[--count];
	return save();
}

int CloseServiceHandle(intptr_t h)
{
	if (!handle_name(h))
		return fail(ERROR_INVALID_HANDLE);
	used[h - 1] = 0;
	return 1;
}
