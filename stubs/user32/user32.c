/*
 * user32.dll の代役 (stand-in) : Windows の user32.dll はこの環境 (Debian, X11) には無いので、
 * clsMousePointWindow が呼ぶ GetCursorPos と SendInput だけを XTest で X ディスプレイに対して行う。
 * libuser32.so としてビルドし、formLupe.exe と同じ場所に置くと Mono が DllImport("user32.dll") で読む。
 */
#include <stdint.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/extensions/XTest.h>

#define MOUSEEVENTF_MOVE       0x0001
#define MOUSEEVENTF_LEFTDOWN   0x0002
#define MOUSEEVENTF_LEFTUP     0x0004
#define MOUSEEVENTF_RIGHTDOWN  0x0008
#define MOUSEEVENTF_RIGHTUP    0x0010
#define MOUSEEVENTF_MIDDLEDOWN 0x0020
#define MOUSEEVENTF_MIDDLEUP   0x0040
#define MOUSEEVENTF_WHEEL      0x0800
#define MOUSEEVENTF_ABSOLUTE   0x8000
#define WHEEL_DELTA            120

/* Windows の POINT : LONG x, y */
typedef struct { int32_t X, Y; } POINT;

/* Windows の MOUSEINPUT と INPUT : dwExtraInfo は ULONG_PTR なので、共用体 (一番大きいのは MOUSEINPUT) の位置と INPUT の大きさは 32 ビットと 64 ビットで違う */
typedef struct { int32_t dx, dy, mouseData; uint32_t dwFlags, time; uintptr_t dwExtraInfo; } MOUSEINPUT;
typedef struct { uint32_t type; MOUSEINPUT mi; } INPUT;

int GetCursorPos(POINT *lpPoint)
{
    Display *d = XOpenDisplay(NULL);
    if (d == NULL) return 0;
    Window root, child;
    int x, y, wx, wy;
    unsigned int mask;
    int ok = XQueryPointer(d, DefaultRootWindow(d), &root, &child, &x, &y, &wx, &wy, &mask);
    XCloseDisplay(d);
    if (!ok) return 0;
    lpPoint->X = x;
    lpPoint->Y = y;
    return 1;
}

static void button(Display *d, int flags, int down, int up, unsigned int b)
{
    if (flags & down) XTestFakeButtonEvent(d, b, True, CurrentTime);
    if (flags & up) XTestFakeButtonEvent(d, b, False, CurrentTime);
}

unsigned int SendInput(unsigned int nInputs, const INPUT *pInputs, int cbSize)
{
    /* Windows と同じく、cbSize が INPUT の大きさでなければ何もしない */
    if (cbSize != sizeof(INPUT)) return 0;
    Display *d = XOpenDisplay(NULL);
    if (d == NULL) return 0;
    int screen = DefaultScreen(d);
    for (unsigned int i = 0; i < nInputs; i++) {
        const MOUSEINPUT *mi = &pInputs[i].mi;
        int flags = mi->dwFlags;
        if ((flags & (MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE)) == (MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE)) {
            /* 0..65535 を画面の画素に写す */
            int x = (int)(((long long)mi->dx * DisplayWidth(d, screen) + 32768) / 65536);
            int y = (int)(((long long)mi->dy * DisplayHeight(d, screen) + 32768) / 65536);
            XTestFakeMotionEvent(d, screen, x, y, CurrentTime);
        }
        button(d, flags, MOUSEEVENTF_LEFTDOWN, MOUSEEVENTF_LEFTUP, 1);
        button(d, flags, MOUSEEVENTF_RIGHTDOWN, MOUSEEVENTF_RIGHTUP, 3);
        button(d, flags, MOUSEEVENTF_MIDDLEDOWN, MOUSEEVENTF_MIDDLEUP, 2);
        if (flags & MOUSEEVENTF_WHEEL) {
            /* 正は奥へ (ボタン 4)、負は手前へ (ボタン 5) */
            unsigned int b = mi->mouseData > 0 ? 4 : 5;
            for (int n = abs(mi->mouseData) / WHEEL_DELTA; n > 0; n--) {
                XTestFakeButtonEvent(d, b, True, CurrentTime);
                XTestFakeButtonEvent(d, b, False, CurrentTime);
            }
        }
    }
    XSync(d, False);
    XCloseDisplay(d);
    return nInputs;
}
