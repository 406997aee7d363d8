/*
 * Stand-in for the Windows libraries the suite calls (user32, kernel32, advapi32, winmm).
 * Mono maps those DLL names here through the <dllmap> entries of each assembly's .config file.
 * Each function gives the plainest neutral result: no window is ever found, messages go nowhere.
 */

int FindWindow(const char *lpClassName, const char *lpWindowName) { return 0; }

int SendMessage(int hWnd, int Msg, int wParam, void *lParam) { return 0; }

int PostMessage(void *hWnd, int Msg, void *wParam, void *lParam) { return 1; }

void keybd_event(unsigned char bVk, unsigned char bScan, unsigned int dwFlags, void *dwExtraInfo) { }

/* No key is ever held down. */
short GetAsyncKeyState(int vKey) { return 0; }

int RegisterHotKey(void *hWnd, int id, int fsModifiers, int vk) { return 1; }

int UnregisterHotKey(void *hWnd, int id) { return 1; }

int SetCursorPos(int x, int y) { return 1; }

void mouse_event(unsigned int dwFlags, int dx, int dy, unsigned int dwData, void *dwExtraInfo) { }

/* MCI: every command succeeds and nothing is played. */
int mciSendString(const char *command, char *returnString, int returnLength, void *hwndCallback) { return 0; }

/* No window is ever in front; bringing one forward succeeds. */
void *GetForegroundWindow(void) { return 0; }

int SetForegroundWindow(void *hWnd) { return 1; }

/* Shutdown: the token calls succeed, and ExitWindowsEx succeeds and shuts nothing down. */
void *GetCurrentProcess(void) { return (void *)-1; }

int OpenProcessToken(void *process, int access, void **token) { *token = (void *)1; return 1; }

int LookupPrivilegeValue(const char *host, const char *name, long long *luid) { *luid = 0; return 1; }

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, int length, void *previous, void *returnLength) { return 1; }

int ExitWindowsEx(int flags, int reason) { return 1; }

/*
 * win.ini: GetProfileString and WriteProfileString really read and write an ini file,
 * ~/.galvorio-win.ini ("[section]" lines, then "key=value" lines).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void ini_path(char *path, size_t size)
{
    const char *home = getenv("HOME");
    snprintf(path, size, "%s/.galvorio-win.ini", home ? home : ".");
}

/* Copies the value of key in section into value; 1 when found. */
static int ini_find(const char *section, const char *key, char *value, size_t size)
{
    char path[4096], line[4096];
    int in_section = 0, found = 0;
    ini_path(path, sizeof path);
    FILE *file = fopen(path, "r");
    if (!file) return 0;
    while (!found && fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') {
            in_section = strncmp(line + 1, section, strlen(section)) == 0 && line[strlen(section) + 1] == ']';
        } else if (in_section && strncmp(line, key, strlen(key)) == 0 && line[strlen(key)] == '=') {
            snprintf(value, size, "%s", line + strlen(key) + 1);
            found = 1;
        }
    }
    fclose(file);
    return found;
}

int GetProfileString(const char *section, const char *key, const char *def, char *returned, int size)
{
    if (!ini_find(section, key, returned, size))
        snprintf(returned, size, "%s", def ? def : "");
    return (int)strlen(returned);
}

int WriteProfileString(const char *section, const char *key, const char *value)
{
    char path[4096], line[4096];
    ini_path(path, sizeof path);
    FILE *file = fopen(path, "r");
    size_t length = 0, capacity = 4096;
    char *out = malloc(capacity);
    int in_section = 0, written = 0, has_section = 0;
    out[0] = 0;
#define APPEND(text) do { size_t n = strlen(text); while (length + n + 2 > capacity) out = realloc(out, capacity *= 2); memcpy(out + length, text, n); length += n; out[length] = 0; } while (0)
    while (file && fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') {
            if (in_section && !written) { APPEND(key); APPEND("="); APPEND(value); APPEND("\n"); written = 1; }
            in_section = strncmp(line + 1, section, strlen(section)) == 0 && line[strlen(section) + 1] == ']';
            has_section |= in_section;
        } else if (in_section && strncmp(line, key, strlen(key)) == 0 && line[strlen(key)] == '=') {
            if (!written) { APPEND(key); APPEND("="); APPEND(value); APPEND("\n"); written = 1; }
            continue;
        }
        APPEND(line);
        APPEND("\n");
    }
    if (file) fclose(file);
    if (!written) {
        if (!has_section) { APPEND("["); APPEND(section); APPEND("]\n"); }
        APPEND(key); APPEND("="); APPEND(value); APPEND("\n");
    }
    file = fopen(path, "w");
    if (file) { fputs(out, file); fclose(file); }
    free(out);
    return file != 0;
}
