/*
 * Stand-in for the Windows desktop calls (user32.dll, gdi32.dll) that the program makes and Mono
 * lacks. Mapped in through the dllmap lines of src/App.config on every system but Windows, where
 * the real libraries are used. It draws nothing: the layered splash window keeps Mono's own
 * painting, there is no focus window to report, and no clipboard listener to register.
 */
#include <stdint.h>

/* user32 */
intptr_t SendMessage(void *hWnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
void *GetFocus(void) { return 0; }
void *GetDC(void *hWnd) { return 0; }
int ReleaseDC(void *hWnd, void *hDC) { return 1; }
int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, void *psize, void *hdcSrc,
                        void *pptSrc, int crKey, void *pblend, int dwFlags) { return 1; }
int AddClipboardFormatListener(void *hwnd) { return 1; }
int RemoveClipboardFormatListener(void *hwnd) { return 1; }

/* gdi32 */
void *CreateCompatibleDC(void *hDC) { return 0; }
void *SelectObject(void *hDC, void *hObject) { return 0; }
int DeleteObject(void *hObject) { return 1; }
int DeleteDC(void *hDC) { return 1; }
