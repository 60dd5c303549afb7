/*
 * Stand-in for Windows' user32.dll on Linux, where there is none: the two calls that
 * EduVNC's server makes to pass a viewer's clicks and keys on. Each prints its arguments
 * on one line to stderr instead of pressing anything.
 * Build: gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c
 * Mono finds it for "user32.dll" when LD_LIBRARY_PATH points at stubs/.
 */
#include <stdint.h>
#include <stdio.h>

void mouse_event(uint32_t flags, int32_t dx, int32_t dy, int32_t data, uintptr_t extra)
{
    fprintf(stderr, "mouse_event flags=0x%x dx=%d dy=%d data=%d extra=%lu\n", flags, dx, dy, data, (unsigned long)extra);
}

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra)
{
    fprintf(stderr, "keybd_event vk=0x%02x scan=%u flags=0x%x extra=%lu\n", vk, scan, flags, (unsigned long)extra);
}
