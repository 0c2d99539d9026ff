/*
 * Stand-in for the keyboard: User32's GetKeyState, which does not exist off Windows. Mono loads
 * this as libUser32.so for DllImport("User32.dll"). On the first call it starts a thread that
 * reads the terminal's standard input byte by byte (canonical mode and echo off, restored at
 * exit) and maps the arrows, letters and Enter to their virtual-key codes; a key then reads as
 * down (0x80) for about a tenth of a second after it arrives, and up (0) otherwise.
 */
#include <pthread.h>
#include <stdlib.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

static struct termios saved;
static volatile double pressed_at[256];
static pthread_once_t once = PTHREAD_ONCE_INIT;

static double now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec + t.tv_nsec / 1e9;
}

static void restore(void)
{
	tcsetattr(STDIN_FILENO, TCSANOW, &saved);
}

static void *reader(void *arg)
{
	unsigned char c, seq[2];
	int key;
	(void)arg;
	while (read(STDIN_FILENO, &c, 1) == 1)
	{
		key = 0;
		/* Arrows come as ESC [ A..D, or ESC O A..D in the terminal's application mode. */
		if (c == 27 && read(STDIN_FILENO, seq, 2) == 2 && (seq[0] == '[' || seq[0] == 'O'))
			switch (seq[1])
			{
				case 'A': key = 38; break;
				case 'B': key = 40; break;
				case 'C': key = 39; break;
				case 'D': key = 37; break;
			}
		else if (c == '\r' || c == '\n')
			key = 13;
		else if (c >= 'a' && c <= 'z')
			key = c - 'a' + 'A';
		else if (c >= 'A' && c <= 'Z')
			key = c;
		if (key)
			pressed_at[key] = now();
	}
	return NULL;
}

static void start(void)
{
	struct termios t;
	pthread_t thread;
	if (tcgetattr(STDIN_FILENO, &saved) == 0)
	{
		t = saved;
		t.c_lflag &= ~(ICANON | ECHO);
		t.c_cc[VMIN] = 1;
		t.c_cc[VTIME] = 0;
		tcsetattr(STDIN_FILENO, TCSANOW, &t);
		atexit(restore);
	}
	pthread_create(&thread, NULL, reader, NULL);
	pthread_detach(thread);
}

unsigned char GetKeyState(unsigned char key)
{
	pthread_once(&once, start);
	return now() - pressed_at[key] < 0.1 ? 0x80 : 0;
}
