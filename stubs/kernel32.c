/*
 * Stand-in for Windows' kernel32 INI functions, GetPrivateProfileString and
 * WritePrivateProfileString, as src/Ini/IniFile.cs calls them. Mono finds it as libkernel32.so
 * in a folder on LD_LIBRARY_PATH. Sections and keys match without regard to case; backslashes in
 * the path are folder separators.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_MAX_LENGTH 4096

static char *unixPath(const char *path) {
	char *result = strdup(path);
	for (char *p = result; *p; p++)
		if (*p == '\\') *p = '/';
	return result;
}

static char *trim(char *text) {
	while (isspace((unsigned char)*text)) text++;
	char *end = text + strlen(text);
	while (end > text && isspace((unsigned char)end[-1])) *--end = '\0';
	return text;
}

/* Returns the section's name if the line is a section header, else NULL. */
static char *sectionName(char *line) {
	line = trim(line);
	char *end = strchr(line, ']');
	if (*line != '[' || end == NULL) return NULL;
	*end = '\0';
	return trim(line + 1);
}

/* Returns the value if the line sets the key, else NULL. */
static char *keyValue(char *line, const char *key) {
	char *equals = strchr(line, '=');
	if (equals == NULL) return NULL;
	*equals = '\0';
	return strcasecmp(trim(line), key) == 0 ? trim(equals + 1) : NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
		char *retVal, int size, const char *filePath) {
	const char *found = def ? def : "";
	char line[LINE_MAX_LENGTH], value[LINE_MAX_LENGTH];
	char *path = unixPath(filePath);
	FILE *file = fopen(path, "r");
	free(path);
	if (file != NULL) {
		int inSection = 0;
		while (fgets(line, sizeof line, file)) {
			char copy[LINE_MAX_LENGTH];
			strcpy(copy, line);
			char *name = sectionName(copy);
			if (name != NULL) {
				inSection = strcasecmp(name, section) == 0;
			} else if (inSection && (name = keyValue(line, key)) != NULL) {
				strcpy(value, name);
				found = value;
				break;
			}
		}
		fclose(file);
	}
	if (size <= 0) return 0;
	strncpy(retVal, found, size - 1);
	retVal[size - 1] = '\0';
	return (int)strlen(retVal);
}

long WritePrivateProfileString(const char *section, const char *key, const char *val,
		const char *filePath) {
	char line[LINE_MAX_LENGTH];
	char *path = unixPath(filePath);
	char *text = NULL;
	size_t length = 0;
	FILE *out = open_memstream(&text, &length);
	FILE *file = fopen(path, "r");
	int inSection = 0, sectionSeen = 0, written = 0;
	if (file != NULL) {
		while (fgets(line, sizeof line, file)) {
			char copy[LINE_MAX_LENGTH];
			strcpy(copy, line);
			char *name = sectionName(copy);
			if (name != NULL) {
				if (inSection && !written) {
					fprintf(out, "%s=%s\n", key, val);
					written = 1;
				}
				inSection = strcasecmp(name, section) == 0;
				sectionSeen |= inSection;
			} else if (inSection && !written) {
				strcpy(copy, line);
				if (keyValue(copy, key) != NULL) {
					fprintf(out, "%s=%s\n", key, val);
					written = 1;
					continue;
				}
			}
			fputs(line, out);
			if (strchr(line, '\n') == NULL) fputc('\n', out);
		}
		fclose(file);
	}
	if (!written) {
		if (!sectionSeen) fprintf(out, "[%s]\n", section);
		fprintf(out, "%s=%s\n", key, val);
	}
	fclose(out);
	file = fopen(path, "w");
	free(path);
	if (file == NULL) {
		free(text);
		return 0;
	}
	fwrite(text, 1, length, file);
	fclose(file);
	free(text);
	return 1;
}
