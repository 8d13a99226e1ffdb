/*
 * Stand-in for the Windows CE system DLLs coredll.dll and commdlg.dll
 * (device only): just the entry points the program P/Invokes, built as
 * libcoredll.so and reached through the <dllmap> entries of App.config.
 * Strings arrive as UTF-8 (Mono's default on Linux); BOOL is a 4-byte int.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <X11/Xlib.h>

typedef struct { int32_t x, y; } POINT;

/* coredll.dll: windows, messages, capture */

intptr_t SendMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t DefWindowProc(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
void *GetCapture(void) { return NULL; }
int SetForegroundWindow(void *hWnd) { return 1; }
int SetActiveWindow(void *hWnd) { return 1; }
int SipShowIM(uint32_t flags) { return 1; }
uint32_t GetLastError(void) { return 0; }

/* SM_CXSCREEN (0) / SM_CYSCREEN (1): the X server's default screen, else 240x320. */
int GetSystemMetrics(int index)
{
	int size = index == 0 ? 240 : index == 1 ? 320 : 0;
	Display *d;

	if ((index == 0 || index == 1) && (d = XOpenDisplay(NULL)) != NULL) {
		size = index == 0 ? DisplayWidth(d, DefaultScreen(d)) : DisplayHeight(d, DefaultScreen(d));
		XCloseDisplay(d);
	}
	return size;
}

/* One point: the pointer's screen position, at 4 times the pixel precision as on the device. */
int GetMouseMovePoints(POINT *points, uint32_t size, uint32_t *retrieved)
{
	Display *d;
	Window root, child;
	int rx, ry, wx, wy;
	unsigned int mask;
	int ok;

	*retrieved = 0;
	if (size < 1 || (d = XOpenDisplay(NULL)) == NULL)
		return 0;
	ok = XQueryPointer(d, DefaultRootWindow(d), &root, &child, &rx, &ry, &wx, &wy, &mask);
	XCloseDisplay(d);
	if (!ok)
		return 0;
	points[0].x = rx * 4;
	points[0].y = ry * 4;
	*retrieved = 1;
	return 1;
}

/* Timing, in nanoseconds */

int QueryPerformanceFrequency(int64_t *frequency) { *frequency = 1000000000; return 1; }

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec ts;

	clock_gettime(CLOCK_MONOTONIC, &ts);
	*count = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
	return 1;
}

/* Memory: LMEM_ZEROINIT (0x40) zeroes */

void *LocalAlloc(uint32_t flags, uint32_t size) { return (flags & 0x40) ? calloc(1, size) : malloc(size); }
void *LocalFree(void *mem) { free(mem); return NULL; }

/* Processes: nothing is started; say what was asked and report success. */

int CreateProcess(const char *image, const char *cmdLine, void *processAttributes, void *threadAttributes,
	int inheritHandles, int creationFlags, void *environment, const char *currentDir, void *startupInfo, void *processInfo)
{
	fprintf(stderr, "CreateProcess: %s %s\n", image ? image : "(null)", cmdLine ? cmdLine : "(null)");
	return 1;
}

/* commdlg.dll: the colour dialog accepts the colour it was given (rgbResult untouched). */

int ChooseColor(void *chooseColor) { return 1; }
uint32_t CommDlgExtendedError(void) { return 0; }
