/* A stand-in for Windows' user32.dll, not the real one: the two calls that SetControlEnabled makes.
 * GetWindowLong returns the value last set for that window handle and index (0 before any);
 * SetWindowLong stores the new value and returns the old one. */
#include <stdint.h>
#include <stdlib.h>

struct window_long {
    intptr_t hwnd;
    int index;
    int value;
    struct window_long *next;
};

static struct window_long *longs;

static struct window_long *find(intptr_t hwnd, int index)
{
    struct window_long *l;

    for (l = longs; l != NULL; l = l->next)
        if (l->hwnd == hwnd && l->index == index)
            return l;
    return NULL;
}

int GetWindowLong(intptr_t hwnd, int index)
{
    struct window_long *l = find(hwnd, index);

    return l != NULL ? l->value : 0;
}

int SetWindowLong(intptr_t hwnd, int index, int value)
{
    struct window_long *l = find(hwnd, index);
    int old;

    if (l == NULL) {
        l = calloc(1, sizeof *l);
        l->hwnd = hwnd;
        l->index = index;
        l->next = longs;
        longs = l;
    }
    old = l->value;
    l->value = value;
    return old;
}
