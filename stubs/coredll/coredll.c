/*
 * Stand-in for the Windows CE system DLLs coredll.dll and commdlg.dll
 * (device only): just the entry points the program P/Invokes, built as
 * libcoredll.so and reached through the <dllmap> entries of App.config.
 * ChooseColor shows the basic colours in an X window and waits for a tap on
 * one (picked) or for the window's closing (Alt+F4: cancelled).
 * Strings arrive as UTF-8 (Mono's default on Linux); BOOL is a 4-byte int.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <X11/Xlib.h>

typedef struct { int32_t x, y; } POINT;

/* coredll.dll: windows, messages, capture */

intptr_t SendMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
void *GetCapture(void) { return NULL; }
int SetForegroundWindow(void *hWnd) { return 1; }
int SipShowIM(uint32_t flags) { return 1; }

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

/* commdlg.dll: the colour dialog */

/* CHOOSECOLOR as the program's class lays it out (lCustData is an int there). */
typedef struct {
	int32_t lStructSize;
	void *hwndOwner, *hInstance;
	uint32_t rgbResult;
	void *lpCustColors;
	uint32_t Flags;
	int32_t lCustData;
	void *lpfnHook, *lpTemplateName;
} CHOOSECOLOR;

/* The basic colours of the Windows colour dialog, 6 rows of 8, as COLORREF (0x00BBGGRR). */
static const uint32_t basicColors[48] = {
	0x8080FF, 0x80FFFF, 0x80FF80, 0x80FF00, 0xFFFF80, 0xFF8000, 0xC080FF, 0xFF80FF,
	0x0000FF, 0x00FFFF, 0x00FF80, 0x40FF00, 0xFFFF00, 0xC08000, 0xC08080, 0xFF00FF,
	0x404080, 0x4080FF, 0x00FF00, 0x808000, 0x804000, 0xFF8080, 0x400080, 0x8000FF,
	0x000080, 0x0080FF, 0x008000, 0x408000, 0xFF0000, 0xA00000, 0x800080, 0xFF0080,
	0x000040, 0x004080, 0x004000, 0x404000, 0x800000, 0x400000, 0x400040, 0x800040,
	0x000000, 0x008080, 0x408080, 0x808080, 0x808040, 0xC0C0C0, 0x400040, 0xFFFFFF,
};

#define CELL 28	/* a cell and its 4-pixel gap */

/*
 * Modal: a window of the 48 colours over the program, until a tap on a cell
 * (rgbResult = its colour, TRUE) or its closing (WM_DELETE_WINDOW: FALSE, rgbResult kept).
 * A plain top-level window: matchbox shows it full-screen, as the device did, and
 * closes it with Alt+F4 (which it would send to the program's window for a dialog).
 * The screen is 24-bit TrueColor (Xvfb 240x320x24): a pixel is 0xRRGGBB.
 */
int ChooseColor(CHOOSECOLOR *cc)
{
	Display *d;
	Window w;
	Atom deleteWindow;
	XEvent e;
	GC gc;
	int i, chosen = -1, closed = 0, width = 8 * CELL + 4, height = 6 * CELL + 4;

	if ((d = XOpenDisplay(NULL)) == NULL)
		return 0;
	w = XCreateSimpleWindow(d, DefaultRootWindow(d), (DisplayWidth(d, DefaultScreen(d)) - width) / 2,
		(DisplayHeight(d, DefaultScreen(d)) - height) / 2, width, height, 1, 0, 0xD4D0C8);	/* grey, for the white cell */
	XSelectInput(d, w, ExposureMask | ButtonPressMask);
	deleteWindow = XInternAtom(d, "WM_DELETE_WINDOW", False);
	XSetWMProtocols(d, w, &deleteWindow, 1);
	XStoreName(d, w, "Couleur");
	XMapRaised(d, w);
	gc = XCreateGC(d, w, 0, NULL);
	while (chosen < 0 && !closed) {
		XNextEvent(d, &e);
		if (e.type == Expose && e.xexpose.count == 0)
			for (i = 0; i < 48; i++) {
				uint32_t c = basicColors[i];
				XSetForeground(d, gc, (c & 0xFF) << 16 | (c & 0xFF00) | c >> 16);
				XFillRectangle(d, w, gc, 4 + i % 8 * CELL, 4 + i / 8 * CELL, CELL - 4, CELL - 4);
			}
		else if (e.type == ButtonPress && e.xbutton.x % CELL >= 4 && e.xbutton.y % CELL >= 4
			&& e.xbutton.x / CELL < 8 && e.xbutton.y / CELL < 6)
			chosen = e.xbutton.y / CELL * 8 + e.xbutton.x / CELL;
		else if (e.type == ClientMessage && (Atom)e.xclient.data.l[0] == deleteWindow)
			closed = 1;
	}
	XFreeGC(d, gc);
	XDestroyWindow(d, w);
	XCloseDisplay(d);
	if (closed)
		return 0;
	cc->rgbResult = basicColors[chosen];
	return 1;
}
uint32_t CommDlgExtendedError(void) { return 0; }
