/*
 * STAND-IN for tmconn.dll, the client library of the telemechanics server. Neither the server nor
 * its library can be had here, so this small library answers the calls the project's jobs make,
 * from an in-process table of points. It is not the product's library and not its protocol.
 *
 * Built by QUANOVAN.Soldario.TmsClient's project as libtmconn.so beside the programs, where
 * Mono finds it for DllImport("tmconn.dll"):
 *     gcc -shared -fPIC -O2 -o libtmconn.so tmconn.c -lpthread -ldl
 *
 * The table is read at first use from the file named by TMCONN_STUB_DATA, else tmconn-stub.txt
 * beside this library. One entry a line, '#' starts a comment; names run to the end of the line:
 *     pipe   NAME                          the one pipe that connects
 *     status CH RTU POINT STATE FLAGS NAME  switch: STATE 1 on, 0 off; FLAGS as the server sends
 *     analog CH RTU POINT VALUE FLAGS NAME  analog value
 *     load   CH RTU POINT  CH RTU POINT     the analog (second address) is the status point's load
 *     total  CH RTU POINT NAME              analog reading the sum of the loads of the points on
 *     block  CH RTU POINT CMD REASON        control conditions forbid command CMD (0 off, 1 on)
 * A point's hardware-key reads always fail: the stand-in of a licence device refuses.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef struct { short Ch, RTU, Point; } TAdrTm;
typedef struct { short Status; short Flags; } TStatusPoint;
typedef struct { float asFloat; short Flags; } TAnalogPoint;

enum { KIND_STATUS, KIND_ANALOG, KIND_TOTAL };
enum { TM_STATUS = 2, TM_ANALOG = 3 };
enum { RC_OK = 0, RC_NO_CONNECTION = 1, RC_NO_OBJECT = 2, RC_BLOCKED = 3 };

typedef struct {
	int kind;
	short ch, rtu, point;
	short state, flags;
	float value;
	int load;              /* index of the load analog of a status point, -1 if none */
	char name[128];
} Point;

typedef struct { int point; int cmd; char reason[128]; } Block;

#define MAX_POINTS 4096
#define MAX_BLOCKS 256
#define MAX_CONNECTIONS 64

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int loaded;
static char pipe_name[65];
static Point points[MAX_POINTS];
static int point_count;
static Block blocks[MAX_BLOCKS];
static int block_count;
static int connected[MAX_CONNECTIONS];
static char *last_text[MAX_CONNECTIONS];

static int find_point(short ch, short rtu, short point, int kind)
{
	for (int i = 0; i < point_count; i++)
		if (points[i].ch == ch && points[i].rtu == rtu && points[i].point == point &&
		    (points[i].kind == kind || (kind == KIND_ANALOG && points[i].kind == KIND_TOTAL)))
			return i;
	return -1;
}

static void copy_rest(char *dst, size_t size, const char *src)
{
	while (*src == ' ' || *src == '\t') src++;
	snprintf(dst, size, "%s", src);
	dst[strcspn(dst, "\r\n")] = 0;
}

static void load_table(void)
{
	char path[4096];
	const char *env = getenv("TMCONN_STUB_DATA");
	if (env && *env) {
		snprintf(path, sizeof path, "%s", env);
	} else {
		Dl_info info;
		path[0] = 0;
		if (dladdr((void *)load_table, &info) && info.dli_fname) {
			snprintf(path, sizeof path, "%s", info.dli_fname);
			char *slash = strrchr(path, '/');
			if (slash) slash[1] = 0; else path[0] = 0;
		}
		strncat(path, "tmconn-stub.txt", sizeof path - strlen(path) - 1);
	}
	loaded = 1;
	FILE *f = fopen(path, "r");
	if (!f) return;
	char line[512];
	while (fgets(line, sizeof line, f)) {
		int ch, rtu, pt, ch2, rtu2, pt2, state, flags, cmd, n = 0;
		float value;
		Point *p = &points[point_count];
		if (line[0] == '#') continue;
		if (sscanf(line, " pipe %64s", pipe_name) == 1) continue;
		if (point_count < MAX_POINTS &&
		    sscanf(line, " status %d %d %d %d %d%n", &ch, &rtu, &pt, &state, &flags, &n) == 5 && n) {
			*p = (Point){ KIND_STATUS, ch, rtu, pt, state, flags, 0, -1, "" };
			copy_rest(p->name, sizeof p->name, line + n);
			point_count++;
		} else if (point_count < MAX_POINTS &&
		    sscanf(line, " analog %d %d %d %f %d%n", &ch, &rtu, &pt, &value, &flags, &n) == 5 && n) {
			*p = (Point){ KIND_ANALOG, ch, rtu, pt, 0, flags, value, -1, "" };
			copy_rest(p->name, sizeof p->name, line + n);
			point_count++;
		} else if (point_count < MAX_POINTS &&
		    sscanf(line, " total %d %d %d%n", &ch, &rtu, &pt, &n) == 3 && n) {
			*p = (Point){ KIND_TOTAL, ch, rtu, pt, 0, 0, 0, -1, "" };
			copy_rest(p->name, sizeof p->name, line + n);
			point_count++;
		} else if (sscanf(line, " load %d %d %d %d %d %d", &ch, &rtu, &pt, &ch2, &rtu2, &pt2) == 6) {
			int s = find_point(ch, rtu, pt, KIND_STATUS), a = find_point(ch2, rtu2, pt2, KIND_ANALOG);
			if (s >= 0 && a >= 0) points[s].load = a;
		} else if (block_count < MAX_BLOCKS &&
		    sscanf(line, " block %d %d %d %d%n", &ch, &rtu, &pt, &cmd, &n) == 4 && n) {
			int s = find_point(ch, rtu, pt, KIND_STATUS);
			if (s < 0) continue;
			blocks[block_count].point = s;
			blocks[block_count].cmd = cmd;
			copy_rest(blocks[block_count].reason, sizeof blocks[block_count].reason, line + n);
			block_count++;
		}
	}
	fclose(f);
}

/* Every entry point takes the lock and loads the table at first use. */
static void enter(void)
{
	pthread_mutex_lock(&lock);
	if (!loaded) load_table();
}

static void leave(void) { pthread_mutex_unlock(&lock); }

static int valid_cid(int cid) { return cid >= 0 && cid < MAX_CONNECTIONS && connected[cid]; }

static float total_of_loads(void)
{
	float sum = 0;
	for (int i = 0; i < point_count; i++)
		if (points[i].kind == KIND_STATUS && points[i].state && points[i].load >= 0)
			sum += points[points[i].load].value;
	return sum;
}

int tmcConnect(const char *server, const char *pipe, const char *user, void *callback, void *param)
{
	int cid = -1;
	(void)server; (void)user; (void)callback; (void)param;
	enter();
	if (pipe && pipe_name[0] && strcasecmp(pipe, pipe_name) == 0)
		for (int i = 0; i < MAX_CONNECTIONS; i++)
			if (!connected[i]) { connected[i] = 1; cid = i; break; }
	leave();
	return cid;
}

void tmcDisconnect(int cid)
{
	enter();
	if (valid_cid(cid)) {
		connected[cid] = 0;
		free(last_text[cid]);
		last_text[cid] = NULL;
	}
	leave();
}

int tmcConnState(int cid)
{
	enter();
	int state = valid_cid(cid);
	leave();
	return state;
}

int tmcGetCurrentServer(int cid, char *machine, unsigned cb_machine, char *pipe, unsigned cb_pipe)
{
	enter();
	int ok = valid_cid(cid);
	if (ok) {
		char host[256] = "";
		gethostname(host, sizeof host - 1);
		snprintf(machine, cb_machine + 1, "%s", host);
		snprintf(pipe, cb_pipe + 1, "%s", pipe_name);
	}
	leave();
	return ok;
}

void tmcStatusByListEx(int cid, short count, const TAdrTm *adr, TStatusPoint *result, unsigned utime)
{
	(void)utime;
	enter();
	for (int i = 0; valid_cid(cid) && i < count; i++) {
		int p = find_point(adr[i].Ch, adr[i].RTU, adr[i].Point, KIND_STATUS);
		if (p < 0) continue;
		result[i].Status = points[p].state;
		result[i].Flags = points[p].flags;
	}
	leave();
}

void tmcAnalogByList(int cid, short count, const TAdrTm *adr, TAnalogPoint *result, unsigned utime, short retro)
{
	(void)utime; (void)retro;
	enter();
	for (int i = 0; valid_cid(cid) && i < count; i++) {
		int p = find_point(adr[i].Ch, adr[i].RTU, adr[i].Point, KIND_ANALOG);
		if (p < 0) continue;
		result[i].asFloat = points[p].kind == KIND_TOTAL ? total_of_loads() : points[p].value;
		result[i].Flags = points[p].flags;
	}
	leave();
}

short tmcControlByStatus(int cid, short ch, short rtu, short point, short cmd)
{
	short rc = RC_OK;
	enter();
	int p = find_point(ch, rtu, point, KIND_STATUS);
	if (!valid_cid(cid))
		rc = RC_NO_CONNECTION;
	else if (p < 0)
		rc = RC_NO_OBJECT;
	else {
		for (int b = 0; b < block_count; b++)
			if (blocks[b].point == p && blocks[b].cmd == (cmd ? 1 : 0)) rc = RC_BLOCKED;
		if (rc == RC_OK) points[p].state = cmd ? 1 : 0;
	}
	leave();
	return rc;
}

char *tmcDecodeTcError(unsigned short status)
{
	switch (status) {
	case RC_OK: return strdup("Команда выполнена");
	case RC_NO_CONNECTION: return strdup("Нет соединения с сервером");
	case RC_NO_OBJECT: return strdup("Объект не найден");
	case RC_BLOCKED: return strdup("Команда запрещена условиями ТУ");
	default: return strdup("Неизвестная ошибка");
	}
}

/* 1 allowed, 0 blocked, -1 unknown point; the condition lines stay for tmcGetLastErrorText. */
int tmcExecuteControlScript(int cid, short ch, short rtu, short point, short cmd)
{
	int result = -1;
	enter();
	int p = find_point(ch, rtu, point, KIND_STATUS);
	if (valid_cid(cid) && p >= 0) {
		char text[4096] = "";
		result = 1;
		for (int b = 0; b < block_count; b++)
			if (blocks[b].point == p && blocks[b].cmd == (cmd ? 1 : 0)) {
				result = 0;
				snprintf(text + strlen(text), sizeof text - strlen(text), "0%s\r\n", blocks[b].reason);
			}
		if (result == 1)
			snprintf(text, sizeof text, "1Условия ТУ выполнены\r\n");
		free(last_text[cid]);
		last_text[cid] = strdup(text);
	}
	leave();
	return result;
}

int tmcGetLastErrorText(int cid, char **pp)
{
	enter();
	pp[0] = valid_cid(cid) && last_text[cid] ? strdup(last_text[cid]) : NULL;
	leave();
	return pp[0] ? 0 : -1;
}

void tmcFreeMemory(void *mem)
{
	free(mem);
}

short tmcGetObjectName(int cid, unsigned short type, short ch, short rtu, short point, char *buf, int buflen)
{
	enter();
	int p = valid_cid(cid) ? find_point(ch, rtu, point, type == TM_STATUS ? KIND_STATUS : KIND_ANALOG) : -1;
	if (p >= 0 && (type == TM_STATUS || type == TM_ANALOG))
		snprintf(buf, buflen, "%s", points[p].name);
	leave();
	return (p >= 0 && (type == TM_STATUS || type == TM_ANALOG)) ? 0 : 1;
}

int tmcKeyReadScratchPad(unsigned key_type, unsigned port, void *key_id, void *scratch_pad)
{
	(void)key_type; (void)port; (void)key_id; (void)scratch_pad;
	return 0;
}
