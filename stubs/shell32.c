/* Stand-in for two Windows host calls, so that the program's file icons work under Mono on Linux:
 * SHGetFileInfo (shell32.dll) and DestroyIcon (User32.dll). It is built as libshell32.so, with
 * libUser32.so linked to it, which Mono loads for those names from LD_LIBRARY_PATH. An icon handle
 * under Mono is a libgdiplus image: here a plain page, tinted by the file's extension. */
#include <stdint.h>
#include <string.h>

typedef struct {
    void *hIcon;
    int iIcon;
    unsigned int dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

#define SHGFI_ICON 0x100
#define SHGFI_SMALLICON 0x1
#define PixelFormat32bppARGB 0x26200A

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
extern int GdipBitmapSetPixel(void *bitmap, int x, int y, unsigned int argb);
extern int GdipDisposeImage(void *image);

uintptr_t SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO *info, unsigned int size, unsigned int flags)
{
    int side = (flags & SHGFI_SMALLICON) ? 16 : 32;
    const char *extension = strrchr(path, '.');
    unsigned int colour = 0;
    void *bitmap = NULL;
    int x, y;
    if ((flags & SHGFI_ICON) == 0 || GdipCreateBitmapFromScan0(side, side, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0) {
        return 0;
    }
    for (; extension != NULL && *extension != '\0'; extension++) {
        colour = colour * 31 + (unsigned char)*extension;
    }
    colour = 0xFF808080 | (colour & 0x7F7F7F);
    for (y = 0; y < side; y++) {
        for (x = side / 8; x < side - side / 8; x++) {
            int edge = y == 0 || y == side - 1 || x == side / 8 || x == side - side / 8 - 1;
            GdipBitmapSetPixel(bitmap, x, y, edge ? 0xFF404040 : colour);
        }
    }
    info->hIcon = bitmap;
    return 1;
}

int DestroyIcon(void *icon)
{
    return GdipDisposeImage(icon) == 0;
}
