/*
 * Stand-in for Denso's bhtlib.dll (the BHT terminal's device library): only the entry points that
 * Denso's class library (src/DNWA) calls. It keeps the device's state in memory, so what is set reads
 * back; what the device reports comes from environment variables with defaults, read at each call.
 * Scanning: while the bar is enabled, each new line appended to the scan file (BHT_SCAN_FILE,
 * default scan.txt in the working folder) is one barcode; it is stored and the named event
 * EVT_BAR_END is set. A line appended while the bar is disabled waits for the next enable.
 * Beeps, vibration, shutdown and system modification are printed on stderr.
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
#define NOT_ENOUGH_MEMORY 0x08
#define NOT_READY 0x15
#define NOT_SUPPORTED 0x32
#define INVALID_PARAMETER 0x57
#define NOT_FOUND 0x490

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
	{ 0x0100, 0, 255, 1, 3, NULL },	/* power: standby time */
	{ 0x0101, 0, 0xFFFF, 1, 180, NULL },	/* auto power off on battery */
	{ 0x0102, 0, 0xFFFF, 1, 0, NULL },	/* auto power off on external power */
	{ 0x0103, 0, 4, 1, 0, NULL },	/* CPU clock: normal 0, fast 4 */
	{ 0x0104, 0, 1, 1, 1, NULL },	/* suspend, slot 0 */
	{ 0x0105, 0, 1, 1, 1, NULL },	/* suspend, slot 1 */
	{ 0x0300, 0, 3, 1, 3, NULL },	/* alarm device: buzzer 1 | vibrator 2 */
	{ 0x0301, 0, 5, 1, 3, NULL },	/* volume */
	{ 0x0302, 0, 5, 1, 3, NULL },	/* key volume */
	{ 0x0303, 0, 5, 1, 3, NULL },	/* tap volume */
	{ 0x0304, 0, 1, 1, 1, NULL },	/* TRG key switch */
	{ 0x0305, 0, 5, 1, 3, NULL },	/* half key volume */
	{ 0x0306, 0, 1, 1, 1, NULL },	/* laser key switch */
	{ 0x0400, 0, 255, 1, 3, NULL },	/* backlight: on time on battery */
	{ 0x0401, 0, 255, 1, 0, NULL },	/* control key */
	{ 0x0403, 0, 255, 1, 60, NULL },	/* on time on AC */
	{ 0x0404, 0, 4, 1, 2, NULL },	/* brightness */
	{ 0x0405, 0, 1, 1, 1, NULL },	/* power save */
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
	{ 0x0600, 0, 1, 1, 0, NULL },	/* keys: shift mode */
	{ 0x0601, 0, 0x800000FF, 1, 0, NULL },	/* M1 .. M5 modes (or 0x80000000 | a user's key code) */
	{ 0x0602, 0, 0x800000FF, 1, 0, NULL },
	{ 0x0603, 0, 0x800000FF, 1, 0, NULL },
	{ 0x0604, 0, 0x800000FF, 1, 0, NULL },
	{ 0x0605, 0, 0x800000FF, 1, 0, NULL },
	{ 0x0606, 0, 1, 1, 0, NULL },	/* input method */
	{ 0x0607, 0, 0xFFFF, 1, 0, NULL },	/* power-down timer */
	{ 0x0608, 0, 0x800000FF, 1, 0, NULL },	/* M3h .. M5h modes */
	{ 0x0609, 0, 0x800000FF, 1, 0, NULL },
	{ 0x060A, 0, 0x800000FF, 1, 0, NULL },
	{ 0x060C, 0, 1, 1, 0, NULL },	/* IM during alert (OS 5 numbering) */
	{ 0x060E, 0, 0, 0, 0x10, NULL },	/* keyboard type: 30 keys with capitals */
	{ 0x060F, 0, 0, 0, 0, NULL },	/* handle: none */
	{ 0x0700, 0, 1, 1, 1, NULL },	/* icons: battery, shift, standby, wireless, SIP, alphabet */
	{ 0x0701, 0, 1, 1, 1, NULL },
	{ 0x0702, 0, 1, 1, 1, NULL },
	{ 0x0703, 0, 1, 1, 1, NULL },
	{ 0x0704, 0, 1, 1, 1, NULL },
	{ 0x0705, 0, 1, 1, 1, NULL },
};

typedef struct {
	unsigned code;
	unsigned max_len;	/* longest value that may be written; 0: read-only */
	int written;
	char value[64];
	const char *env;
	const char *fallback;
} setting_wcs;

static setting_wcs settings_wcs[] = {
	{ 0, 0, 0, "", "BHT_OS_VERSION", "5.00" },
	{ 4, 0, 0, "", "BHT_MACHINE_NAME", "BHT-1306" },
	{ 5, 0, 0, "", "BHT_MACHINE_NUMBER", "1306" },
	{ 6, 6, 0, "", "BHT_SERIAL_NUMBER", "00001" },
};

#define COUNT(a) (sizeof(a) / sizeof((a)[0]))

static unsigned os_major(void)
{
	return (unsigned)strtoul(env_or("BHT_OS_VERSION", "5.00"), NULL, 10);
}

/* Before OS 5 the key settings from 0x060B on are numbered one or two lower */
static setting_dw *find_dw(unsigned code)
{
	static const unsigned before_os5[] = { 0x060C, 0x060E, 0x060F };
	if (code >= 0x060B && code <= 0x060F && os_major() < 5)
		code = code <= 0x060D ? before_os5[code - 0x060B] : 0;
	for (size_t i = 0; i < COUNT(settings_dw); i++)
		if (settings_dw[i].code == code)
			return &settings_dw[i];
	return NULL;
}

static setting_wcs *find_wcs(unsigned code)
{
	for (size_t i = 0; i < COUNT(settings_wcs); i++)
		if (settings_wcs[i].code == code)
			return &settings_wcs[i];
	return NULL;
}

/* what the device reports, unless the program has written it */
static const char *wcs_value(const setting_wcs *s)
{
	return s->written ? s->value : env_or(s->env, s->fallback);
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
		const char *value = wcs_value(s);
		size_t n = strlen(value);
		if (n > len)
			n = len;
		memcpy(buffer, value, n);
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
	if (s == NULL || s->max_len == 0)
		result = NOT_SUPPORTED;
	else if (value == NULL || len == 0 || len > s->max_len || strlen(value) != len)
		result = INVALID_PARAMETER;
	else {
		snprintf(s->value, sizeof s->value, "%s", value);
		s->written = 1;
	}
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

/* ---------- beeper and vibrator ---------- */

/* on and off times are in 100 ms; a frequency of 0, 1 or 2 is one of the device's three tones */
static unsigned sound(unsigned bit, const char *what, unsigned on, unsigned off, unsigned count, unsigned freq)
{
	static const unsigned tones[] = { 698, 1396, 2793 };
	if (on > 255 || off > 255 || count > 255 || (freq > 2 && freq < 40) || freq > 32767)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	unsigned devices = find_dw(0x0300)->value;
	pthread_mutex_unlock(&lock);
	if ((devices & bit) == 0)
		return SUCCESS;	/* not an alarm device: disregarded */
	if (on == 0 || count == 0)
		fprintf(stderr, "bhtlib: %s off\n", what);
	else if (bit == 1)
		fprintf(stderr, "bhtlib: buzzer %u Hz, on %u ms, off %u ms, %u times\n",
			freq <= 2 ? tones[freq] : freq, on * 100, off * 100, count);
	else
		fprintf(stderr, "bhtlib: vibrator on %u ms, off %u ms, %u times\n", on * 100, off * 100, count);
	return SUCCESS;
}

unsigned BHT_StartBeeperOnly(unsigned on, unsigned off, unsigned short count, unsigned short freq)
{
	return sound(1, "buzzer", on, off, count, freq);
}

unsigned BHT_StartVibrationOnly(unsigned on, unsigned off, unsigned short count)
{
	return sound(2, "vibrator", on, off, count, 0);
}

/* ---------- backlight and LEDs ---------- */

static unsigned backlight;	/* 0 on, 1 off, 2 off by power saving */
static unsigned led_lit[2];	/* per device (bar, RF-ID): the colour bits that are on */
static unsigned led_usage[2] = { 2, 1 };	/* RF-ID reader 1 | application 2 */

unsigned BHT_GetBltStatus(unsigned *status)
{
	*status = backlight;
	return SUCCESS;
}

unsigned BHT_SetBltStatus(unsigned status)
{
	if (status > 2)
		return INVALID_PARAMETER;
	backlight = status;
	return SUCCESS;
}

unsigned BHT_GetNLedStatusEx(unsigned device, unsigned *status)
{
	if (device > 1)
		return INVALID_PARAMETER;
	*status = led_lit[device];
	return SUCCESS;
}

/* colours: red 0x01, green 0x02, blue 0x04, yellow 0x10 */
static unsigned led_switch(unsigned device, unsigned colours, int on)
{
	if (device > 1 || colours == 0 || (colours & ~0x17u) != 0)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	led_lit[device] = on ? led_lit[device] | colours : led_lit[device] & ~colours;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

unsigned BHT_SetNLedOn(unsigned device, unsigned colours)
{
	return led_switch(device, colours, 1);
}

unsigned BHT_SetNLedOff(unsigned device, unsigned colours)
{
	return led_switch(device, colours, 0);
}

unsigned BHT_GetNLedControl(unsigned device, unsigned *usage)
{
	if (device > 1)
		return INVALID_PARAMETER;
	*usage = led_usage[device];
	return SUCCESS;
}

unsigned BHT_SetNLedControl(unsigned device, unsigned usage)
{
	if (device > 1 || usage == 0 || (usage & ~3u) != 0)
		return INVALID_PARAMETER;
	led_usage[device] = usage;
	return SUCCESS;
}

/* ---------- batteries, power, system modification ---------- */

/* BHT_AC_ONLINE (0 offline, 1 online, 2 backup); per battery n: BHT_BATTERYn_LEVEL (0 high ..
 * 4 critical, 128 no battery), BHT_BATTERYn_VOLTAGE (mV), BHT_BATTERYn_CHEMISTRY (4 Li-ion) */
static unsigned power_status(int n, uint16_t *ac, uint16_t *level, uint16_t *voltage, uint16_t *chemistry)
{
	char name[32];
	*ac = (uint16_t)env_uint("BHT_AC_ONLINE", 0);
	snprintf(name, sizeof name, "BHT_BATTERY%d_LEVEL", n);
	*level = (uint16_t)env_uint(name, 0);
	snprintf(name, sizeof name, "BHT_BATTERY%d_VOLTAGE", n);
	*voltage = *level == 0x80 ? 0 : (uint16_t)env_uint(name, 3700);
	snprintf(name, sizeof name, "BHT_BATTERY%d_CHEMISTRY", n);
	*chemistry = *level == 0x80 ? 0xFF : (uint16_t)env_uint(name, 4);
	return SUCCESS;
}

unsigned BHT_GetPowerStatus(uint16_t *ac, uint16_t *level, uint16_t *voltage, uint16_t *chemistry)
{
	return power_status(1, ac, level, voltage, chemistry);
}

unsigned BHT_GetPowerStatus2nd(uint16_t *ac, uint16_t *level, uint16_t *voltage, uint16_t *chemistry)
{
	return power_status(2, ac, level, voltage, chemistry);
}

unsigned BHT_ShutdownSystem(unsigned mode)
{
	static const char *modes[] = { "warm (end)", "suspend", "cold boot, registry cleared",
		"cold boot, registry kept", "registry from the system modification", "cold, flash files cleared" };
	if (mode >= COUNT(modes))
		return INVALID_PARAMETER;
	fprintf(stderr, "bhtlib: shutdown: %s\n", modes[mode]);
	return SUCCESS;
}

unsigned BHT_SystemModify(const char *file, unsigned mode)
{
	struct stat st;
	if (file == NULL || file[0] == '\0' || mode != 0)
		return INVALID_PARAMETER;
	if (stat(file, &st) != 0 || !S_ISREG(st.st_mode))
		return FILE_NOT_FOUND;
	fprintf(stderr, "bhtlib: system modification from %s at the next power off\n", file);
	return SUCCESS;
}

/* ---------- wireless LAN (RF) ----------
 * The link is what the environment reports: BHT_RF_LINK (0 unsynchronized .. 4 excellent, default
 * 3), BHT_RF_STRENGTH (default 70), BHT_RF_BEACON (default 100), BHT_RF_CHANNEL (default 1),
 * BHT_RF_AP_MAC. Open counts the normal opens and keeps the continuous one; Synchronize needs it.
 * Parameters go to the NIC, or in ZEROCONFIG edit mode those of a profile to the profile that
 * SET_PROFILE last selected (adding it if new). COMMIT_PROFILE keeps the profiles (the registry),
 * UPDATE_PROFILE reloads what was last kept. */

enum { RF_POWERSAVE = 1, RF_AUTH = 3, RF_CONTROLLER = 10, RF_ENCRYPTION, RF_EAP, RF_PRIORITY, RF_KEY_INDEX };
enum { RF_VERSION = 1, RF_MAC, RF_SSID1, RF_DEST_MAC1 = 7, RF_HW_VERSION = 13, RF_FW_VERSION, RF_PSK, RF_WEPKEY1 };
enum { EDIT_NIC = 1, EDIT_ZEROCONFIG = 2 };

#define MAX_PROFILES 8
#define PROFILE_SIZE 72	/* SSID: 32 UTF-16 characters, 4 reserved, infrastructure mode */

typedef struct {
	unsigned char key[PROFILE_SIZE];	/* SSID and mode as the caller packs them */
	unsigned auth, encryption, eap, priority, key_index;
	char wep_key[27], psk[65];
} profile_t;

static profile_t profiles[MAX_PROFILES], kept[MAX_PROFILES];
static int profile_count, kept_count;
static unsigned char selected[PROFILE_SIZE];
static unsigned rf_opens, rf_continuous, edit_mode = EDIT_NIC;
static unsigned nic_powersave, nic_auth, nic_controller, transmit_key = 1;
static char nic_ssid[33], nic_dest_mac[18], nic_wep[4][27];

static int rf_link(void)
{
	return (int)env_uint("BHT_RF_LINK", 3);
}

static int is_hex(const char *s, size_t len)
{
	for (size_t i = 0; i < len; i++)
		if (!isxdigit((unsigned char)s[i]))
			return 0;
	return 1;
}

static int valid_wep(const char *key)
{
	size_t n = strlen(key);
	return n == 5 || n == 13 || ((n == 10 || n == 26) && is_hex(key, n));
}

static int valid_psk(const char *key)
{
	size_t n = strlen(key);
	return (n >= 8 && n <= 63) || (n == 64 && is_hex(key, n));
}

/* xx:xx:xx:xx:xx:xx (or with '-') */
static int valid_mac(const char *mac)
{
	if (strlen(mac) != 17)
		return 0;
	for (int i = 0; i < 17; i++)
		if (i % 3 == 2 ? mac[i] != ':' && mac[i] != '-' : !isxdigit((unsigned char)mac[i]))
			return 0;
	return 1;
}

static void copy_out(char *buffer, const char *value, unsigned *len)
{
	size_t n = strlen(value) < 256 ? strlen(value) : 255;
	memcpy(buffer, value, n);
	buffer[n] = '\0';
	if (len != NULL)
		*len = (unsigned)n;
}

static profile_t *find_profile(const unsigned char *key)
{
	for (int i = 0; i < profile_count; i++)
		if (memcmp(profiles[i].key, key, PROFILE_SIZE) == 0)
			return &profiles[i];
	return NULL;
}

/* the profile a parameter call addresses, or NULL for the NIC's own */
static unsigned target(unsigned scoped, profile_t **profile)
{
	*profile = NULL;
	if (!scoped)
		return SUCCESS;
	if (edit_mode != EDIT_ZEROCONFIG)
		return NOT_SUPPORTED;
	*profile = find_profile(selected);
	return *profile != NULL ? SUCCESS : NOT_FOUND;
}

static unsigned *int_param(unsigned param, unsigned *result)
{
	profile_t *p;
	*result = target(param >= RF_ENCRYPTION || (param == RF_AUTH && edit_mode == EDIT_ZEROCONFIG), &p);
	if (*result != SUCCESS)
		return NULL;
	switch (param) {
	case RF_POWERSAVE: return &nic_powersave;
	case RF_AUTH: return p != NULL ? &p->auth : &nic_auth;
	case RF_CONTROLLER: return &nic_controller;
	case RF_ENCRYPTION: return &p->encryption;
	case RF_EAP: return &p->eap;
	case RF_PRIORITY: return &p->priority;
	case RF_KEY_INDEX: return &p->key_index;
	}
	*result = NOT_SUPPORTED;
	return NULL;
}

static int valid_int(unsigned param, unsigned value)
{
	switch (param) {
	case RF_POWERSAVE: return value <= 5;
	case RF_AUTH: return value == 0 || (value >= 4 && value <= 6) || (edit_mode == EDIT_NIC && value <= 2);
	case RF_CONTROLLER: return value <= 1;
	case RF_ENCRYPTION: case RF_EAP: return value <= 3;
	case RF_PRIORITY: return value <= 255;
	default: return value >= 1 && value <= 4;	/* key index */
	}
}

unsigned BHT_RF_OpenEx(unsigned mode)
{
	if (mode > 1)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	if (mode == 0)
		rf_opens++;
	else
		rf_continuous = 1;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

unsigned BHT_RF_CloseEx(unsigned mode)
{
	if (mode > 1)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	if (mode == 1)
		rf_continuous = 0;
	else if (rf_opens > 0)
		rf_opens--;
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

/* waits up to timeout ms (-1: until linked, 0: only checks) for a link; sync is 1 when linked */
unsigned BHT_RF_Synchronize(int timeout, int *sync)
{
	*sync = 0;
	if (timeout < -1)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	int open = rf_opens > 0 || rf_continuous;
	pthread_mutex_unlock(&lock);
	if (!open)
		return NOT_READY;
	for (int waited = 0; rf_link() == 0; waited += 50) {
		if (timeout != -1 && waited >= timeout)
			return SUCCESS;
		usleep(50000);
	}
	*sync = 1;
	return SUCCESS;
}

unsigned BHT_RF_GetSiteSurvey(unsigned *strength, unsigned *beacon, unsigned *link)
{
	*strength = env_uint("BHT_RF_STRENGTH", 70);
	*beacon = env_uint("BHT_RF_BEACON", 100);
	*link = (unsigned)rf_link();
	return SUCCESS;
}

/* rate (1, 2, 5.5, 11 Mbps as 1..4; 128 without a link), channel (2), rate in kbps (4) */
unsigned BHT_RF_GetInfoInt(unsigned type, unsigned *info)
{
	static const unsigned kbps[] = { 1000, 2000, 5500, 11000 };
	unsigned strength = env_uint("BHT_RF_STRENGTH", 70);
	unsigned rate = strength >= 50 ? 4 : strength >= 30 ? 3 : strength >= 15 ? 2 : 1;
	int linked = rf_link() > 0;
	if (type == 1)
		*info = linked ? rate : 128;
	else if (type == 2)
		*info = linked ? env_uint("BHT_RF_CHANNEL", 1) : 0;
	else if (type == 4)
		*info = linked ? kbps[rate - 1] : 0;
	else
		return NOT_SUPPORTED;
	return SUCCESS;
}

/* the access point's MAC address (3) */
unsigned BHT_RF_GetInfoStr(unsigned type, char *info)
{
	if (type != 3)
		return NOT_SUPPORTED;
	copy_out(info, rf_link() > 0 ? env_or("BHT_RF_AP_MAC", "00:0B:86:13:06:01") : "", NULL);
	return SUCCESS;
}

unsigned BHT_RF_GetParamInt(unsigned param, unsigned *data, unsigned *len)
{
	unsigned result;
	pthread_mutex_lock(&lock);
	unsigned *value = int_param(param, &result);
	if (value != NULL) {
		*data = *value;
		*len = sizeof *data;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

unsigned BHT_RF_SetParamInt(unsigned param, const unsigned *data, unsigned len)
{
	unsigned result;
	pthread_mutex_lock(&lock);
	unsigned *value = int_param(param, &result);
	if (value != NULL && (len != sizeof *data || !valid_int(param, *data)))
		result = INVALID_PARAMETER;
	else if (value != NULL)
		*value = *data;
	pthread_mutex_unlock(&lock);
	return result;
}

unsigned BHT_RF_GetParamStr(unsigned param, char *data, unsigned *len)
{
	const char *value = param == RF_VERSION ? "2.10" : param == RF_MAC ? "00:10:EA:13:06:01"
		: param == RF_SSID1 ? nic_ssid : param == RF_DEST_MAC1 ? nic_dest_mac
		: param == RF_HW_VERSION ? "1.00" : param == RF_FW_VERSION ? "2.10" : NULL;
	if (value == NULL)
		return NOT_SUPPORTED;
	pthread_mutex_lock(&lock);
	copy_out(data, value, len);
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

unsigned BHT_RF_SetParamStr(unsigned param, const char *data, unsigned len)
{
	profile_t *p;
	unsigned result;
	if (data == NULL || strlen(data) != len)
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	result = target(param == RF_PSK || param == RF_WEPKEY1, &p);
	if (result == SUCCESS) {
		if (param == RF_SSID1 && len >= 1 && len <= 32)
			strcpy(nic_ssid, data);
		else if (param == RF_DEST_MAC1 && valid_mac(data))
			strcpy(nic_dest_mac, data);
		else if (param == RF_WEPKEY1 && valid_wep(data))
			strcpy(p->wep_key, data);
		else if (param == RF_PSK && valid_psk(data))
			strcpy(p->psk, data);
		else	/* a bad value, or a parameter that cannot be written */
			result = param == RF_SSID1 || param == RF_DEST_MAC1 || p != NULL ? INVALID_PARAMETER : NOT_SUPPORTED;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

unsigned BHT_RF_SetWepKey(unsigned index, const char *key)
{
	if (index < 1 || index > 4 || key == NULL || !valid_wep(key))
		return INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	strcpy(nic_wep[index - 1], key);
	pthread_mutex_unlock(&lock);
	return SUCCESS;
}

unsigned BHT_RF_GetTransmitWepKey(unsigned *index)
{
	*index = transmit_key;
	return SUCCESS;
}

/* only a key that has been set can be the one to transmit with */
unsigned BHT_RF_SetTransmitWepKey(unsigned index)
{
	unsigned result = INVALID_PARAMETER;
	pthread_mutex_lock(&lock);
	if (index >= 1 && index <= 4 && nic_wep[index - 1][0] != '\0') {
		transmit_key = index;
		result = SUCCESS;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

static uint32_t read_u32(const unsigned char *p)
{
	uint32_t v;
	memcpy(&v, p, sizeof v);
	return v;
}

/* a profile's key: a non-empty SSID and mode 0 (infrastructure) or 1 (ad hoc) */
static int valid_key(const unsigned char *in, unsigned size)
{
	return in != NULL && size >= PROFILE_SIZE && (in[0] != 0 || in[1] != 0) && read_u32(in + 68) <= 1;
}

unsigned BHT_RF_IoControl(unsigned code, const unsigned char *in, unsigned in_size,
	unsigned char *out, unsigned out_size, unsigned *returned)
{
	unsigned result = SUCCESS;
	profile_t *p;
	*returned = 0;
	pthread_mutex_lock(&lock);
	switch (code) {
	case 1:	/* update: reload the kept profiles */
		memcpy(profiles, kept, sizeof profiles);
		profile_count = kept_count;
		break;
	case 2:	/* commit: keep the profiles */
		memcpy(kept, profiles, sizeof kept);
		kept_count = profile_count;
		break;
	case 3:	/* edit mode */
		if (in == NULL || in_size < 4 || (read_u32(in) != EDIT_NIC && read_u32(in) != EDIT_ZEROCONFIG))
			result = INVALID_PARAMETER;
		else
			edit_mode = read_u32(in);
		break;
	case 4:	/* select the profile, adding it if new */
		if (!valid_key(in, in_size))
			result = INVALID_PARAMETER;
		else if (find_profile(in) == NULL && profile_count == MAX_PROFILES)
			result = NOT_ENOUGH_MEMORY;
		else {
			if (find_profile(in) == NULL) {
				p = &profiles[profile_count++];
				memset(p, 0, sizeof *p);
				memcpy(p->key, in, PROFILE_SIZE);
				p->key_index = 1;
			}
			memcpy(selected, in, PROFILE_SIZE);
		}
		break;
	case 5:	/* remove */
		if (!valid_key(in, in_size))
			result = INVALID_PARAMETER;
		else if ((p = find_profile(in)) == NULL)
			result = NOT_FOUND;
		else {
			profile_count--;
			memmove(p, p + 1, (size_t)(profiles + profile_count - p) * sizeof *p);
		}
		break;
	case 6:	/* count */
		if (out == NULL || out_size < 4)
			result = INVALID_PARAMETER;
		else {
			uint32_t n = (uint32_t)profile_count;
			memcpy(out, &n, sizeof n);
			*returned = sizeof n;
		}
		break;
	case 7:	/* the key of the n-th profile, from 1 */
		if (in == NULL || in_size < 4 || out == NULL || out_size < PROFILE_SIZE)
			result = INVALID_PARAMETER;
		else if (read_u32(in) < 1 || read_u32(in) > (uint32_t)profile_count)
			result = NOT_FOUND;
		else {
			memcpy(out, profiles[read_u32(in) - 1].key, PROFILE_SIZE);
			*returned = PROFILE_SIZE;
		}
		break;
	default:
		result = NOT_SUPPORTED;
	}
	pthread_mutex_unlock(&lock);
	return result;
}
