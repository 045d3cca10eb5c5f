/* A stand-in for StrCmpLogicalW of Windows' shlwapi.dll (not served on Linux), built as
   shlwapi.dll.so beside the test assembly: runs of digits compare by value, the rest
   character by character ignoring case. Strings are UTF-16. */
#include <stdint.h>
#include <wctype.h>

static int is_digit(uint16_t c) { return c >= '0' && c <= '9'; }

int StrCmpLogicalW(const uint16_t *x, const uint16_t *y)
{
    while (*x && *y) {
        if (is_digit(*x) && is_digit(*y)) {
            while (*x == '0') x++;
            while (*y == '0') y++;
            const uint16_t *xs = x, *ys = y;
            while (is_digit(*x)) x++;
            while (is_digit(*y)) y++;
            long lx = x - xs, ly = y - ys;
            if (lx != ly) return lx < ly ? -1 : 1;
            for (; xs < x; xs++, ys++)
                if (*xs != *ys) return *xs < *ys ? -1 : 1;
            continue;
        }
        wint_t cx = towlower(*x), cy = towlower(*y);
        if (cx != cy) return cx < cy ? -1 : 1;
        x++;
        y++;
    }
    return *x ? 1 : *y ? -1 : 0;
}
