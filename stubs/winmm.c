/*
 * Stand-in for Windows' winmm mciSendString, answering the commands that src/Mp3Player.cs sends:
 * open "<file>" type mpegvideo alias <name>, play <name> [REPEAT], stop, close,
 * status <name> mode and setaudio <name> volume to <n>. Mono finds it as libwinmm.so in a folder
 * on LD_LIBRARY_PATH. There is no sound: a track counts as playing for WINMM_TRACK_SECONDS seconds
 * (3 when unset), and for ever with REPEAT. Each command is appended, with its result, to the file
 * that WINMM_LOG names.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_DUPLICATE_ALIAS 289
#define DEVICES 8

static struct {
	char alias[64];
	int playing, repeat;
	double started;
} devices[DEVICES];

static double now(void) {
	struct timespec time;
	clock_gettime(CLOCK_MONOTONIC, &time);
	return time.tv_sec + time.tv_nsec / 1e9;
}

static int find(const char *alias) {
	for (int i = 0; i < DEVICES; i++)
		if (devices[i].alias[0] && strcasecmp(devices[i].alias, alias) == 0) return i;
	return -1;
}

static int isPlaying(int device) {
	const char *seconds = getenv("WINMM_TRACK_SECONDS");
	double length = seconds ? atof(seconds) : 3;
	return devices[device].playing && (devices[device].repeat || now() - devices[device].started < length);
}

static long run(const char *command, char *returnString, int returnLength) {
	char verb[32] = "", alias[64] = "", rest[64] = "";
	if (strncasecmp(command, "open \"", 6) == 0) {
		const char *end = strchr(command + 6, '"');
		const char *aliasWord = strstr(command, " alias ");
		if (end == NULL || aliasWord == NULL || sscanf(aliasWord + 7, "%63s", alias) != 1) return MCIERR_UNRECOGNIZED_COMMAND;
		char *path = strndup(command + 6, end - command - 6);
		for (char *p = path; *p; p++)
			if (*p == '\\') *p = '/';
		int exists = access(path, R_OK) == 0;
		free(path);
		if (!exists) return MCIERR_FILE_NOT_FOUND;
		if (find(alias) >= 0) return MCIERR_DUPLICATE_ALIAS;
		int device;
		for (device = 0; device < DEVICES && devices[device].alias[0]; device++) {}
		if (device == DEVICES) return MCIERR_DUPLICATE_ALIAS;
		strcpy(devices[device].alias, alias);
		devices[device].playing = 0;
		return 0;
	}
	if (sscanf(command, "%31s %63s %63[^\n]", verb, alias, rest) < 2) return MCIERR_UNRECOGNIZED_COMMAND;
	int device = find(alias);
	if (device < 0) return MCIERR_INVALID_DEVICE_NAME;
	if (strcasecmp(verb, "play") == 0) {
		devices[device].playing = 1;
		devices[device].repeat = strcasecmp(rest, "repeat") == 0;
		devices[device].started = now();
	} else if (strcasecmp(verb, "stop") == 0) {
		devices[device].playing = 0;
	} else if (strcasecmp(verb, "close") == 0) {
		devices[device].alias[0] = '\0';
	} else if (strcasecmp(verb, "status") == 0 && strcasecmp(rest, "mode") == 0) {
		if (returnString != NULL && returnLength > 0)
			snprintf(returnString, returnLength, "%s", isPlaying(device) ? "playing" : "stopped");
	} else if (strcasecmp(verb, "setaudio") != 0 || strncasecmp(rest, "volume to ", 10) != 0) {
		return MCIERR_UNRECOGNIZED_COMMAND;
	}
	return 0;
}

long mciSendString(const char *command, char *returnString, int returnLength, void *callback) {
	long result = run(command, returnString, returnLength);
	const char *logName = getenv("WINMM_LOG");
	FILE *log = logName ? fopen(logName, "a") : NULL;
	if (log != NULL) {
		fprintf(log, "%s\t%ld\n", command, result);
		fclose(log);
	}
	return result;
}
