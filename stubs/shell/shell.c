/* Stand-in for Windows' shell32 (ShellExecuteA) and user32 (GetDesktopWindow), which Help >
   Manual calls. Built into libshell32.so and libuser32.so beside PrimeWorks.exe. */
#include <spawn.h>
#include <unistd.h>

extern char **environ;

/* Opens the file with the desktop's opener: 42 when the opener started, 2 when the file is
   missing, 5 when it can't be read, 31 when no opener could be started. */
unsigned int ShellExecuteA(unsigned int hWnd, const char *lpszOp, const char *lpszFile,
	const char *lpszParams, const char *lpszDir, unsigned int FsShowCmd)
{
	pid_t pid;
	char *argv[] = { "xdg-open", (char *)lpszFile, 0 };

	if (access(lpszFile, F_OK) != 0)
		return 2;
	if (access(lpszFile, R_OK) != 0)
		return 5;
	if (posix_spawnp(&pid, "xdg-open", 0, 0, argv, environ) != 0)
		return 31;
	return 42;
}

unsigned int GetDesktopWindow(void)
{
	return 0;
}
