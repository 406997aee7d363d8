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
