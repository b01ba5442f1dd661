/* Stand-in for Windows' path rules under Mono (what MONO_IOMAP=all did before Mono 6 dropped it):
   loaded with LD_PRELOAD, it turns the backslashes of a file path into slashes before the C library
   opens, tests, creates or removes the file, so the game's "Content\\..." paths resolve on Linux. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <unistd.h>

#define MAP(p) char mapped_[4096]; const char *p##_m = map_path(p, mapped_)
static const char *map_path(const char *path, char *buffer)
{
    size_t i, n;
    if (path == NULL || strchr(path, '\\') == NULL || (n = strlen(path)) >= 4096) return path;
    for (i = 0; i <= n; i++) buffer[i] = path[i] == '\\' ? '/' : path[i];
    return buffer;
}
#define REAL(name) static __typeof__(&name) real_; if (!real_) real_ = (__typeof__(&name))dlsym(RTLD_NEXT, #name)

int open(const char *path, int flags, ...)
{
    va_list args; mode_t mode; REAL(open); MAP(path);
    va_start(args, flags); mode = va_arg(args, mode_t); va_end(args);
    return real_(path_m, flags, mode);
}
int open64(const char *path, int flags, ...)
{
    va_list args; mode_t mode; REAL(open64); MAP(path);
    va_start(args, flags); mode = va_arg(args, mode_t); va_end(args);
    return real_(path_m, flags, mode);
}
int stat(const char *path, struct stat *buf) { REAL(stat); MAP(path); return real_(path_m, buf); }
int lstat(const char *path, struct stat *buf) { REAL(lstat); MAP(path); return real_(path_m, buf); }
int stat64(const char *path, struct stat64 *buf) { REAL(stat64); MAP(path); return real_(path_m, buf); }
int lstat64(const char *path, struct stat64 *buf) { REAL(lstat64); MAP(path); return real_(path_m, buf); }
int access(const char *path, int mode) { REAL(access); MAP(path); return real_(path_m, mode); }
int unlink(const char *path) { REAL(unlink); MAP(path); return real_(path_m); }
int mkdir(const char *path, mode_t mode) { REAL(mkdir); MAP(path); return real_(path_m, mode); }
int rmdir(const char *path) { REAL(rmdir); MAP(path); return real_(path_m); }
DIR *opendir(const char *path) { REAL(opendir); MAP(path); return real_(path_m); }
FILE *fopen(const char *path, const char *mode) { REAL(fopen); MAP(path); return real_(path_m, mode); }
int rename(const char *from, const char *to)
{
    char mapped_to[4096]; REAL(rename); MAP(from);
    return real_(from_m, map_path(to, mapped_to));
}
