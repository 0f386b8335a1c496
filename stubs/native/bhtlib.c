/*
 * Stand-in for Denso's bhtlib.dll (the BHT terminal's device library): only the entry points that
 * 001_OBSADEX calls. It keeps the device's state in memory, so what is set reads back; what the
 * device reports comes from environment variables with defaults.
 * Scanning: while the bar is enabled, each new line appended to the scan file (BHT_SCAN_FILE,
 * default scan.txt in the working folder) is one barcode; it is stored and the named event
 * EVT_BAR_END is set. A line appended while the bar is disabled waits for the next enable.
 * Built by stubs/native/Native.targets into libbhtlib.so beside the program.
 */
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define SUCCESS 0x00
#define FILE_NOT_FOUND 0x02
#define TOO_MANY_OPEN_FILES 0x04
#define INVALID_HANDLE_VALUE 0x06
#define NOT_SUPPORTED 0x32
#define INVALID_PARAMETER 0x57

#define MAX_CODE 8320

void stub_set_named_event(const char *name);	/* libcoredll.so */

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---------- environment ---------- */

static const char *env_or(const char *name, const char *fallback)
{
	const char *value = getenv(name);
	return value != NULL && value[0] != '\0' ? value : fallback;
}

static unsigned env_uint(const char *name, unsigned fallback)
{
	const char *value = getenv(name);
	return value != NULL && value[0] != '\0' ? (unsigned)strtoul(value, NULL, 0) : fallback;
}

/* ---------- system settings (BHT_Get/SetSysSettingDW, WCS) ---------- */

typedef struct {
	unsigned code;
	unsigned min, max;
	int writable;
	unsigned value;
	const char *env;	/* reported by the device: read from the environment */
} setting_dw;

static setting_dw settings_dw[] = {
	{ 2, 0, 0xFFFFFFFF, 0, 65536, "BHT_RAM_SIZE" },	/* RAM size */
	{ 3, 0, 0xFFFFFFFF, 0, 131072, "BHT_ROM_SIZE" },	/* ROM size */
	{ 1280, 0, 15, 1, 0, NULL },	/* scanner: CR time */
	{ 1281, 0, 1, 1, 0, NULL },	/* invert */
	{ 1282, 0, 255, 1, 0, NULL },	/* decode level */
	{ 1283, 2, 20, 1, 2, NULL },	/* min digits ITF */
	{ 1284, 1, 20, 1, 1, NULL },	/* min digits STF */
	{ 1285, 3, 20, 1, 3, NULL },	/* min digits NW7 */
	{ 1286, 0, 2, 1, 0, NULL },	/* marker */
	{ 1287, 0, 1, 1, 0, NULL },	/* reverse */
	{ 1288, 0, 1, 1, 0, NULL },	/* view finder */
	{ 1289, 0, 2, 1, 0, NULL },	/* scan mode */
	{ 1290, 0, 0xFFFF, 1, 0, NULL },	/* option data */
};

typedef struct {
	unsigned code;
	int writable;
	char value[64];
	const char *env;
	const char *fallback;
} setting_wcs;

static setting_wcs settings_wcs[] = {
	{ 0, 0, "", "BHT_OS_VERSION", "5.00" },
	{ 4, 0, "", "BHT_MACHINE_NAME", "BHT-1306" },
	{ 5, 0, "", "BHT_MACHINE_NUMBER", "1306" },
	{ 6, 1, "", "BHT_SERIAL_NUMBER", "00001" },
};

#define COUNT(a) (sizeof(a) / sizeof((a)[0]))

static setting_dw *find_dw(unsigned code)
{
	for (size_t i = 0; i < COUNT(settings_dw); i++)
		if (settings_dw[i].code == code)
			return &settings_dw[i];
	return NULL;
}

static setting_wcs *find_wcs(unsigned code)
{
	for (size_t i = 0; i < COUNT(settings_wcs); i++)
		if (settings_wcs[i].code == code) {
			if (settings_wcs[i].value[0] == '\0')
				snprintf(settings_wcs[i].value, sizeof settings_wcs[i].value, "%s",
					env_or(settings_wcs[i].env, settings_wcs[i].fallback));
			return &settings_wcs[i];
		}
	return NULL;
}

unsigned BHT_GetSysSettingDW(unsigned code, unsigned *value)
{
	pthread_mutex_lock(&lock);
	setting_dw *s = find_dw(code);
	if (s != NULL)
		*value = s->env != NULL ? env_uint(s->env, s->value) : s->value;
	pthread_mutex_unlock(&lock);
	return s != NULL ? SUCCESS : NOT_SUPPORTED;
}

unsigned BHT_SetSysSettingDW(unsigned code, unsigned value)
{
	unsigned result = SUCCESS;
	pthread_mutex_lock(&lock);
	setting_dw *s = find_dw(code);
	if (s == NULL || !s->writable)
		result = NOT_SUPPORTED;
	else if (value < s->min || value > s->max)
		result = INVALID_PARAMETER;
	else
		s->value = value;
	pthread_mutex_unlock(&lock);
	return result;
}

/* strings are 8-bit here (Mono marshals them so); len is the number of characters to give */
unsigned BHT_GetSysSettingWCS(unsigned code, char *buffer, unsigned len, unsigned *actual)
{
	pthread_mutex_lock(&lock);
	setting_wcs *s = find_wcs(code);
	if (s != NULL) {
		size_t n = strlen(s->value);
		if (n > len)
			n = len;
		memcpy(buffer, s->value, n);
		buffer[n] = '\0';
		*actual = (unsigned)n;
	}
	pthread_mutex_unlock(&lock);
	return s != NULL ? SUCCESS : NOT_SUPPORTED;
}

unsigned BHT_SetSysSettingWCS(unsigned code, const char *value, unsigned len)
{
	unsigned result = SUCCESS;
	pthread_mutex_lock(&lock);
	setting_wcs *s = find_wcs(code);
	if (s == NULL || !s->writable)
		result = NOT_SUPPORTED;
	else if (value == NULL || len == 0 || len >= sizeof s->value || strlen(value) != len)
		result = INVALID_PARAMETER;
	else
		snprintf(s->value, sizeof s->value, "%s", value);
	pthread_mutex_unlock(&lock);
	return result;
}

/* ---------- barcode scanner ---------- */

static int bar_enabled;
static int watcher_started;
static long scan_offset = -1;	/* where the next unread line of the scan file starts */
static char bar_data[MAX_CODE + 1];
static unsigned bar_len, bar_pos;	/* stored code and how much of it has been read */
static unsigned bar_type, last_type, last_len;

static const char *scan_file(void)
{
	return env_or("BHT_SCAN_FILE", "scan.txt");
}

static long file_size(const char *path)
{
	struct stat st;
	return stat(path, &st) == 0 ? (long)st.st_size : 0;
}

/* lines written before the program started are not barcodes */
__attribute__((constructor)) static void remember_scan_offset(void)
{
	scan_offset = file_size(scan_file());
}

static const char CODE39[] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

/* the code type the scanner reports: EAN/UPC for 8, 12 or 13 digits, Code 39 where its
 * characters allow, Code 128 otherwise */
static unsigned code_type(const char *code, size_t len)
{
	size_t digits = 0, code39 = 0;
	for (size_t i = 0; i < len; i++) {
		digits += isdigit((unsigned char)code[i]) != 0;
		code39 += code[i] != '\0' && strchr(CODE39, code[i]) != NULL;
	}
	if (digits == len && (len == 8 || len == 12 || len == 13))
		return 'E';
	return code39 == len ? 'A' : 'V';
}

/* takes the next complete line of the scan file, if the bar is enabled and the last code was read */
static void take_next_line(void)
{
	const char *path = scan_file();
	long size = file_size(path);
	if (size < scan_offset)
		scan_offset = 0;	/* the file was truncated or replaced */
	if (!bar_enabled || bar_pos < bar_len || size <= scan_offset)
		return;
	FILE *f = fopen(path, "rb");
	if (f == NULL)
		return;
	char line[MAX_CODE + 2];
	fseek(f, scan_offset, SEEK_SET);
	if (fgets(line, sizeof line, f) != NULL && strchr(line, '\n') != NULL) {
		scan_offset += (long)strlen(line);
		line[strcspn(line, "\r\n")] = '\0';
		size_t len = strlen(line);
		if (len > 0) {
			memcpy(bar_data, line, len);
			bar_len = last_len = (unsigned)len;
			bar_pos = 0;
			bar_type = last_type = code_type(line, len);
			stub_set_named_event("EVT_BAR_END");
		}
	}
	fclose(f);
}

static void *watch_scan_file(void *unused)
{
	(void)unused;
	for (;;) {
		pthread_mutex_lock(&lock);
		take_next_line();
		pthread_mutex_unlock(&lock);
		usleep(50000);
	}
	return NULL;
}

unsigned BHT_EnableBar(const char *mode, const char *types)
{
	unsigned result = SUCCESS;
	pthread_mutex_lock(&lock);
	if (bar_enabled)
		result = TOO_MANY_OPEN_FILES;
	else if (mode == NULL || types == NULL || mode[0] == '\0' || strchr("FMCR", mode[0]) == NULL || types[0] == '\0')
		result = INVALID_PARAMETER;
	else {
		bar_enabled = 1;
		bar_len = bar_pos = 0;
		if (!watcher_started) {
			pthread_t thread;
			watcher_started = pthread_create(&thread, NULL, watch_scan_file, NULL) == 0;
			if (watcher_started)
				pthread_detach(thread);
		}
	}
	pthread_mutex_unlock(&lock);
	return result;
}

unsigned BHT_DisableBar(void)
{
	pthread_mutex_lock(&lock);
	int was_enabled = bar_enabled;
	bar_enabled = 0;
	bar_len = bar_pos = 0;	/* an unread code is dropped, as the device does */
	pthread_mutex_unlock(&lock);
	return was_enabled ? SUCCESS : INVALID_HANDLE_VALUE;
}

unsigned BHT_GetBarType(unsigned *type, unsigned *len)
{
	pthread_mutex_lock(&lock);
	*type = bar_pos < bar_len ? bar_type : 0;
	*len = bar_len - bar_pos;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

typedef struct {
	unsigned type;
	unsigned len;
} code_info;

unsigned BHT_GetBarInfo(code_info *info, unsigned *num)
{
	pthread_mutex_lock(&lock);
	if (*num > 0 && last_len > 0) {
		info[0].type = last_type;
		info[0].len = last_len;
		*num = 1;
	} else
		*num = 0;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

/* copies up to len characters of the stored code, as UTF-16 (wide) or bytes */
static unsigned read_bar(void *buffer, int wide, unsigned len, unsigned *actual)
{
	pthread_mutex_lock(&lock);
	if (!bar_enabled) {
		pthread_mutex_unlock(&lock);
		*actual = 0;
		return INVALID_HANDLE_VALUE;
	}
	unsigned n = bar_len - bar_pos;
	if (n > len)
		n = len;
	for (unsigned i = 0; i < n; i++) {
		unsigned char c = (unsigned char)bar_data[bar_pos + i];
		if (wide)
			((uint16_t *)buffer)[i] = c;
		else
			((unsigned char *)buffer)[i] = c;
	}
	bar_pos += n;
	*actual = n;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

unsigned BHT_ReadBar(uint16_t *buffer, unsigned len, unsigned *actual)
{
	return read_bar(buffer, 1, len, actual);
}

unsigned BHT_ReadBarEx(unsigned data_type, void *buffer, unsigned len, unsigned *actual)
{
	if (data_type > 1) {
		*actual = 0;
		return INVALID_PARAMETER;
	}
	return read_bar(buffer, data_type == 1, len, actual);
}

/* check digits: EAN/UPC (and ITF) modulo 10 with weights 3 and 1 from the right, Code 39 modulo 43 */
unsigned BHT_GetBarChkdgt(const char *data, unsigned type, unsigned *check)
{
	size_t len = data != NULL ? strlen(data) : 0;
	unsigned sum = 0;
	if (len == 0)
		return INVALID_PARAMETER;
	if (type == 'E' || type == 'I') {
		for (size_t i = 0; i < len; i++) {
			if (!isdigit((unsigned char)data[len - 1 - i]))
				return INVALID_PARAMETER;
			sum += (unsigned)(data[len - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
		}
		*check = (10 - sum % 10) % 10;
		return SUCCESS;
	}
	if (type == 'A') {
		for (size_t i = 0; i < len; i++) {
			const char *p = data[i] != '\0' ? strchr(CODE39, data[i]) : NULL;
			if (p == NULL)
				return INVALID_PARAMETER;
			sum += (unsigned)(p - CODE39);
		}
		*check = sum % 43;	/* the value of the check character */
		return SUCCESS;
	}
	return INVALID_PARAMETER;
}
