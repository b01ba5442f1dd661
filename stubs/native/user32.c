/* Stand-in for Windows' user32.dll SystemParametersInfo, which the game calls for the accessibility
   key settings (sticky, filter and toggle keys). There is no system setting here: an SPI_SET* action
   keeps a copy of the structure it is given, the matching SPI_GET* action hands that copy back (a
   structure never set is left as the caller filled it), and every call reports success. Mono maps
   user32.dll to this library through the exe's config (dllmap). */
#include <string.h>

#define MAX_SIZE 64

struct setting { unsigned int get_action; unsigned int size; unsigned char data[MAX_SIZE]; };

/* One entry per structure, named by its SPI_GET* action; its SPI_SET* action is one more:
   filter keys 0x32/0x33, toggle keys 0x34/0x35, sticky keys 0x3A/0x3B. */
static struct setting settings[] = { { 0x32, 0, { 0 } }, { 0x34, 0, { 0 } }, { 0x3A, 0, { 0 } } };

/* The structures start with cbSize, their size in bytes. */
static unsigned int struct_size(const void *p)
{
    unsigned int size;
    memcpy(&size, p, sizeof size);
    return size < MAX_SIZE ? size : MAX_SIZE;
}

int SystemParametersInfo(unsigned int action, unsigned int param, void *pv, unsigned int winini)
{
    (void)param; (void)winini;
    if (pv == 0) return 1;
    for (unsigned int i = 0; i < sizeof settings / sizeof settings[0]; i++) {
        struct setting *s = &settings[i];
        if (action == s->get_action + 1) {
            s->size = struct_size(pv);
            memcpy(s->data, pv, s->size);
        } else if (action == s->get_action) {
            unsigned int size = struct_size(pv);
            memcpy(pv, s->data, size < s->size ? size : s->size);
        }
    }
    return 1;
}

int SystemParametersInfoA(unsigned int action, unsigned int param, void *pv, unsigned int winini)
{
    return SystemParametersInfo(action, param, pv, winini);
}

int SystemParametersInfoW(unsigned int action, unsigned int param, void *pv, unsigned int winini)
{
    return SystemParametersInfo(action, param, pv, winini);
}
