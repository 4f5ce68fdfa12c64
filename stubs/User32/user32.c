/* Stand-in for the three user32.dll calls that CustomCtxMenu makes (GetSystemMenu, InsertMenu,
 * SetMenuItemBitmaps). Mono has no Windows window menu, so there is no menu to return and nothing
 * is inserted: each call reports that, as user32 does for a window without a system menu. */
#include <stdint.h>

void *GetSystemMenu(void *hWnd, int bRevert) { return 0; }

int InsertMenu(void *hMenu, uint32_t wPosition, uint32_t wFlags, uint32_t wIDNewItem, const char *lpNewItem) { return 0; }

int SetMenuItemBitmaps(void *hMenu, uint32_t uPosition, uint32_t uFlags, void *hBitmapUnchecked, void *hBitmapChecked) { return 0; }
