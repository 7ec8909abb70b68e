/*
 * Stand-in for the comm library's native DLL supercom.dll, which can't be had here: plain C with
 * only the entry points that the project's managed code calls. Mono finds it through
 * SYRAVIO.Comm.dll.config, which maps each DLL name of the library to libsupercom.so
 * (protocol.c, s7.c and lsv2hn.c beside this file stand in for PROTOCOL.DLL, P_S7ISOTCP.DLL and
 * P_LSV2HN.DLL).
 *
 * It is the unlicensed library: ComLicense always refuses, and a TCP port (ComType
 * COMTYPE_WINSOCK_CLIENT or COMTYPE_WINSOCK_SERVER) is refused at ComInit with ComValid 0 and
 * ComResult CR_PREMIUM_ONLY.
 *
 * A serial port COMn (Com id n-1) is the Linux tty that the environment setting SYRAVIO_COMn
 * names (default /dev/ttyS<n-1>). Line settings go to termios; a reader thread per open port
 * fills the receive buffer and calls the event procedure that the library registered. Modem
 * lines that the tty can't carry (a pty has none) keep the state last set.
 */
#include "supercom.h"

#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <time.h>
#include <unistd.h>

#define CSPF_COMTYPE            0x0100
#define COMTYPE_RS232           0x00
#define COMTYPE_RS485           0x01
#define COMTYPE_WINSOCK_SERVER  0x15
#define COMTYPE_WINSOCK_CLIENT  0x16
#define CR_PREMIUM_ONLY         14
#define CR_NOT_AVAILABLE        2

#define PORT_UNAVAILABLE        0
#define PORT_AVAILABLE_READY    1
#define PORT_AVAILABLE_BUSY     2

#define EV_RXCHAR   0x00000001
#define EV_RXFLAG   0x00000002
#define EV_RXCOUNT  0x02000000
#define EV_TRIGGER  0x08000000

#define WSCF_TRIGGER_CLEAR  0x00040000
#define WSCF_TRIGGER_GET    0x00080000

port_t ports[MAX_COM];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;

static const uint8_t zmodem_trigger[] = { '*', '*', 0x18, 'B', '0', '0' };

int in_range(int com)
{
    return com >= 0 && com < MAX_COM;
}

int open_port(int com)
{
    return in_range(com) && ports[com].valid && ports[com].fd >= 0;
}

int32_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

static void port_path(int com, char *path, size_t size)
{
    char name[32];
    const char *setting;

    snprintf(name, sizeof name, "SYRAVIO_COM%d", com + 1);
    setting = getenv(name);
    if (setting != NULL && setting[0] != 0)
        snprintf(path, size, "%s", setting);
    else
        snprintf(path, size, "/dev/ttyS%d", com);
}

/* ---- receive buffer: callers hold the port's lock ---- */

static void rx_put(port_t *p, const uint8_t *data, int n)
{
    int i;
    for (i = 0; i < n; i++) {
        if (p->rxcount == p->rxsize) {
            p->errors |= 1;                    /* receive buffer overflow */
            break;
        }
        p->rx[(p->rxhead + p->rxcount) % p->rxsize] = data[i];
        p->rxcount++;
    }
}

int rx_take(port_t *p, uint8_t *out, int n)
{
    int i;
    for (i = 0; i < n && p->rxcount > 0; i++) {
        out[i] = p->rx[p->rxhead];
        p->rxhead = (p->rxhead + 1) % p->rxsize;
        p->rxcount--;
    }
    return i;
}

/* Waits up to ms milliseconds (negative: without limit) for one received byte. */
int rx_wait_byte(int com, uint8_t *out, int ms)
{
    port_t *p = &ports[com];
    int32_t start = now_ms();
    int got = 0;

    pthread_mutex_lock(&p->lock);
    while (p->fd >= 0 && !(got = rx_take(p, out, 1))) {
        struct timespec ts;
        int32_t left = ms < 0 ? 50 : ms - (now_ms() - start);
        if (left <= 0)
            break;
        clock_gettime(CLOCK_REALTIME, &ts);
        ts.tv_nsec += (long)(left > 50 ? 50 : left) * 1000000L;
        ts.tv_sec += ts.tv_nsec / 1000000000L;
        ts.tv_nsec %= 1000000000L;
        pthread_cond_timedwait(&p->cond, &p->lock, &ts);
    }
    pthread_mutex_unlock(&p->lock);
    return got;
}

int tx_write(int com, const uint8_t *data, int n)
{
    int done = 0;
    while (done < n) {
        ssize_t w = write(ports[com].fd, data + done, (size_t)(n - done));
        if (w < 0) {
            if (errno == EAGAIN || errno == EINTR) {
                usleep(1000);
                continue;
            }
            break;
        }
        done += (int)w;
    }
    return done;
}

static void raise_event(int com, int32_t events)
{
    comm_proc_t proc = ports[com].proc;
    if (proc != NULL && events != 0)
        proc((uint8_t)com, events);
}

/* Marks a trigger as signaled when the received bytes end with it. */
static int check_triggers(port_t *p, uint8_t c)
{
    int i;
    memmove(p->recent, p->recent + 1, sizeof p->recent - 1);
    p->recent[sizeof p->recent - 1] = c;
    for (i = 0; i < p->ntriggers; i++) {
        int len = p->triggers[i].len;
        if (memcmp(p->recent + sizeof p->recent - len, p->triggers[i].data, (size_t)len) == 0) {
            p->signaled = i + 1;
            return 1;
        }
    }
    return 0;
}

static void *reader(void *arg)
{
    int com = (int)(intptr_t)arg;
    port_t *p = &ports[com];
    uint8_t buf[512];

    while (p->running) {
        struct timeval tv = { 0, 50000 };
        fd_set set;
        int32_t events = 0;
        ssize_t n;
        int i;

        FD_ZERO(&set);
        FD_SET(p->fd, &set);
        if (select(p->fd + 1, &set, NULL, NULL, &tv) <= 0)
            continue;
        n = read(p->fd, buf, sizeof buf);
        if (n <= 0) {
            usleep(10000);
            continue;
        }
        pthread_mutex_lock(&p->lock);
        for (i = 0; i < n; i++) {
            if (p->nulldiscard && buf[i] == 0)
                continue;
            rx_put(p, &buf[i], 1);
            if ((p->eventmask & EV_RXFLAG) && buf[i] == p->eventchar)
                events |= EV_RXFLAG;
            if (p->ntriggers > 0 && check_triggers(p, buf[i]))
                events |= EV_TRIGGER;
        }
        if (p->eventmask & EV_RXCHAR)
            events |= EV_RXCHAR;
        if ((p->eventmask & EV_RXCOUNT) && p->xthreshold > 0 && p->rxcount >= p->xthreshold)
            events |= EV_RXCOUNT;
        pthread_cond_broadcast(&p->cond);
        pthread_mutex_unlock(&p->lock);
        raise_event(com, events);
    }
    return NULL;
}

/* ---- licence and configuration ---- */

int ComLicense(const char *serial)
{
    (void)serial;
    return 0;
}

/* The configuration structures all start with a 16-bit flag word and the ComType byte. */
uint8_t ComGetSetConfig(int com, void *config)
{
    int16_t flags;

    if (!in_range(com) || config == NULL)
        return 0;
    memcpy(&flags, config, sizeof flags);
    if (flags & CSPF_COMTYPE)
        ports[com].comtype = ((uint8_t *)config)[2];
    else
        ((uint8_t *)config)[2] = ports[com].comtype;
    return 1;
}

static speed_t to_speed(int baud)
{
    switch (baud) {
    case 300: return B300;
    case 1200: return B1200;
    case 2400: return B2400;
    case 4800: return B4800;
    case 19200: return B19200;
    case 38400: return B38400;
    case 57600: return B57600;
    case 115200: return B115200;
    case 230400: return B230400;
    default: return B9600;
    }
}

/* Applies the stored line settings; parity is 'N','E','O','M','S', flow the handshake bits. */
int apply_line(int com)
{
    port_t *p = &ports[com];
    struct termios t;

    if (tcgetattr(p->fd, &t) != 0)
        return 0;
    cfmakeraw(&t);
    cfsetispeed(&t, to_speed(p->baud));
    cfsetospeed(&t, to_speed(p->baud));
    t.c_cflag &= ~(tcflag_t)(CSIZE | CSTOPB | PARENB | PARODD | CMSPAR | CRTSCTS);
    t.c_cflag |= CLOCAL | CREAD;
    t.c_cflag |= p->databits == 5 ? CS5 : p->databits == 6 ? CS6 : p->databits == 7 ? CS7 : CS8;
    if (p->stopbits == 2)
        t.c_cflag |= CSTOPB;
    switch (p->parity) {
    case 'E': t.c_cflag |= PARENB; break;
    case 'O': t.c_cflag |= PARENB | PARODD; break;
    case 'M': t.c_cflag |= PARENB | PARODD | CMSPAR; break;
    case 'S': t.c_cflag |= PARENB | CMSPAR; break;
    default: break;
    }
    if (p->flow & 16)
        t.c_cflag |= CRTSCTS;
    t.c_iflag &= ~(tcflag_t)(IXON | IXOFF);
    if (p->flow & 128) {
        t.c_iflag |= IXON | IXOFF;
        t.c_cc[VSTART] = p->xon;
        t.c_cc[VSTOP] = p->xoff;
    }
    return tcsetattr(p->fd, TCSANOW, &t) == 0;
}

void ComSetCOMName(const char *name)
{
    (void)name;
}

void ComInit(int com)
{
    port_t *p;
    char path[256];

    if (!in_range(com))
        return;
    p = &ports[com];
    pthread_mutex_lock(&table_lock);
    if (!p->initialized) {
        pthread_mutex_init(&p->lock, NULL);
        pthread_cond_init(&p->cond, NULL);
        p->fd = -1;
        p->initialized = 1;
    }
    pthread_mutex_unlock(&table_lock);
    if (p->valid)
        return;
    if (p->comtype == COMTYPE_WINSOCK_CLIENT || p->comtype == COMTYPE_WINSOCK_SERVER) {
        p->result = CR_PREMIUM_ONLY;
        return;
    }
    if (p->comtype != COMTYPE_RS232 && p->comtype != COMTYPE_RS485) {
        p->result = CR_NOT_AVAILABLE;
        return;
    }
    port_path(com, path, sizeof path);
    p->fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (p->fd < 0) {
        p->result = CR_NOT_AVAILABLE;
        return;
    }
    if (p->rxsize == 0) {
        p->rxsize = 4096;
        p->txsize = 4096;
    }
    p->rx = calloc((size_t)p->rxsize, 1);
    p->rxhead = p->rxcount = 0;
    if (p->baud == 0) {
        p->baud = 9600;
        p->databits = 8;
        p->stopbits = 1;
        p->parity = 'N';
    }
    p->xon = 0x11;
    p->xoff = 0x13;
    p->eventmask = 0x1F9;
    p->dtr = p->rts = 1;
    p->brk = 0;
    p->errors = 0;
    p->ntriggers = 0;
    p->signaled = 0;
    apply_line(com);
    p->result = 0;
    p->valid = 1;
    p->running = 1;
    pthread_create(&p->thread, NULL, reader, (void *)(intptr_t)com);
}

void ComReset(int com)
{
    port_t *p;
    if (!open_port(com))
        return;
    p = &ports[com];
    p->running = 0;
    pthread_join(p->thread, NULL);
    pthread_mutex_lock(&p->lock);
    close(p->fd);
    p->fd = -1;
    p->valid = 0;
    free(p->rx);
    p->rx = NULL;
    p->rxcount = 0;
    p->proc = NULL;
    pthread_cond_broadcast(&p->cond);
    pthread_mutex_unlock(&p->lock);
}

uint8_t ComValid(int com)
{
    return in_range(com) && ports[com].valid;
}

int16_t ComResult(int com)
{
    return in_range(com) ? ports[com].result : 0;
}

int16_t ComPortPresent(int com)
{
    char path[256];
    if (!in_range(com))
        return PORT_UNAVAILABLE;
    if (ports[com].valid)
        return PORT_AVAILABLE_BUSY;
    port_path(com, path, sizeof path);
    return access(path, R_OK | W_OK) == 0 ? PORT_AVAILABLE_READY : PORT_UNAVAILABLE;
}

void ComSetState(int com, int baud, uint8_t databits, uint8_t stopbits, uint8_t parity, uint8_t flow)
{
    port_t *p;
    if (!open_port(com))
        return;
    p = &ports[com];
    p->baud = baud;
    p->databits = databits;
    p->stopbits = stopbits;
    p->parity = parity;
    p->flow = flow;
    if (!apply_line(com))
        p->result = CR_NOT_AVAILABLE;
}

void ComGetState(int com, int *baud, uint8_t *databits, uint8_t *stopbits, uint8_t *parity, uint8_t *flow)
{
    port_t *p;
    if (!in_range(com))
        return;
    p = &ports[com];
    *baud = p->baud;
    *databits = p->databits;
    *stopbits = p->stopbits;
    *parity = p->parity;
    *flow = p->flow;
}

int ComSetDataStopParity(int com, uint8_t databits, uint8_t stopbits, uint8_t parity)
{
    if (!open_port(com))
        return 0;
    tcdrain(ports[com].fd);
    ports[com].databits = databits;
    ports[com].stopbits = stopbits;
    ports[com].parity = parity;
    return apply_line(com);
}

/* Milliseconds for one character, times 10000 (T9BIT divides by 10000). */
int ComGetCharTime(int com)
{
    port_t *p;
    int bits;
    if (!in_range(com) || ports[com].baud == 0)
        return 0;
    p = &ports[com];
    bits = 1 + p->databits + p->stopbits + (p->parity != 'N' ? 1 : 0);
    return (int)(bits * 10000000LL / p->baud);
}

/* ---- events ---- */

comm_proc_t ComGetSetEventProc(int com, comm_proc_t proc)
{
    comm_proc_t previous;
    if (!in_range(com))
        return NULL;
    previous = ports[com].proc;
    ports[com].proc = proc;
    return previous;
}

/* No window messages here: the procedure is handed on as it is. */
void *ComDelegate(int com, int type, void *hwnd, void *proc)
{
    (void)com;
    (void)type;
    (void)hwnd;
    return proc;
}

int ComGetSetEventMask(int com, int mask, uint8_t eventchar)
{
    int previous;
    if (!in_range(com))
        return 0;
    previous = ports[com].eventmask;
    if (mask != -1) {
        ports[com].eventmask = mask;
        ports[com].eventchar = eventchar;
    }
    return previous;
}

typedef struct {
    int32_t dwFlags;
    int32_t dwXThreshold;
    void *pBuffer;
    int32_t dwBufferLen;
    int32_t dwRes1;
    int32_t dwRes2;
    uint8_t cEventChar;
} event_data_t;

int ComGetSetEventMaskEx(int com, int mask, event_data_t *data)
{
    int previous;
    if (!in_range(com))
        return 0;
    previous = ports[com].eventmask;
    if (mask == -1) {
        if (data != NULL) {
            data->dwXThreshold = ports[com].xthreshold;
            data->cEventChar = ports[com].eventchar;
        }
    } else {
        ports[com].eventmask = mask;
        if (data != NULL)
            ports[com].xthreshold = data->dwXThreshold;
    }
    return previous;
}

void ComSetXONXOFFChars(int com, uint8_t xon, uint8_t xoff)
{
    if (!open_port(com))
        return;
    ports[com].xon = xon;
    ports[com].xoff = xoff;
    apply_line(com);
}

int16_t ComGetXONXOFFChars(int com)
{
    return in_range(com) ? (int16_t)(ports[com].xon | (ports[com].xoff << 8)) : 0;
}

int ComFilterInit(int com, int flags, int action)
{
    if (!in_range(com))
        return 0;
    ports[com].nulldiscard = action == 1 && (flags & 0x01000000) != 0;
    return 1;
}

uint8_t ComEnableFIFO(int com, uint8_t threshold)
{
    (void)threshold;
    return open_port(com);
}

uint8_t ComDisableFIFO(int com)
{
    return open_port(com);
}

/* ---- buffers, reading and writing ---- */

void ComSetBufSize(int com, int rxsize, int txsize)
{
    port_t *p;
    uint8_t *rx;
    if (!open_port(com) || rxsize <= 0)
        return;
    p = &ports[com];
    pthread_mutex_lock(&p->lock);
    rx = calloc((size_t)rxsize, 1);
    p->rxcount = rx_take(p, rx, rxsize);
    free(p->rx);
    p->rx = rx;
    p->rxhead = 0;
    p->rxsize = rxsize;
    p->txsize = txsize;
    pthread_mutex_unlock(&p->lock);
}

int ComBufSize(int com, uint8_t dir)
{
    if (!in_range(com))
        return 0;
    return dir == 0 ? ports[com].rxsize : ports[com].txsize;
}

int ComBufCount(int com, uint8_t dir)
{
    int n = 0;
    if (!open_port(com))
        return 0;
    if (dir == 0)
        return ports[com].rxcount;
    ioctl(ports[com].fd, TIOCOUTQ, &n);
    return n;
}

int ComHWBufCount(int com, uint8_t dir)
{
    int n = 0;
    if (!open_port(com))
        return 0;
    ioctl(ports[com].fd, dir == 0 ? FIONREAD : TIOCOUTQ, &n);
    return n;
}

void ComBufClear(int com, uint8_t dir)
{
    port_t *p;
    if (!open_port(com))
        return;
    p = &ports[com];
    if (dir == 0) {
        pthread_mutex_lock(&p->lock);
        p->rxhead = p->rxcount = 0;
        pthread_mutex_unlock(&p->lock);
        tcflush(p->fd, TCIFLUSH);
    } else {
        tcflush(p->fd, TCOFLUSH);
    }
}

uint8_t ComWrite(int com, uint8_t c)
{
    return open_port(com) && tx_write(com, &c, 1) == 1;
}

int ComWriteEx(int com, const uint8_t *data, int count)
{
    return open_port(com) ? tx_write(com, data, count) : 0;
}

uint8_t ComRead(int com, uint8_t *c)
{
    int got;
    if (!open_port(com))
        return 0;
    pthread_mutex_lock(&ports[com].lock);
    got = rx_take(&ports[com], c, 1);
    pthread_mutex_unlock(&ports[com].lock);
    return (uint8_t)got;
}

int ComReadEx(int com, uint8_t *data, int count)
{
    int got;
    if (!open_port(com))
        return 0;
    pthread_mutex_lock(&ports[com].lock);
    got = rx_take(&ports[com], data, count);
    pthread_mutex_unlock(&ports[com].lock);
    return got;
}

uint8_t RS_RXInTime(int com, uint8_t *c, int wait)
{
    return open_port(com) ? (uint8_t)rx_wait_byte(com, c, wait) : 0;
}

void RS_RXPInTime(int com, uint8_t *data, int16_t len, int onechtimeout, int16_t *result)
{
    int16_t n = 0;
    if (open_port(com))
        while (n < len && rx_wait_byte(com, &data[n], onechtimeout))
            n++;
    *result = n;
}

void RS_TXPInTime(int com, const uint8_t *data, int16_t len, int onechtimeout, int16_t *result)
{
    (void)onechtimeout;
    *result = open_port(com) ? (int16_t)tx_write(com, data, len) : 0;
}

void RS_Delay(int ms)
{
    if (ms > 0)
        usleep((useconds_t)ms * 1000);
}

int ComGetSysTime(void)
{
    return now_ms();
}

int ComGetElapsedTime(int start)
{
    return now_ms() - start;
}

uint8_t RS_ErrorState(int com)
{
    uint8_t e;
    if (!in_range(com))
        return 0;
    e = ports[com].errors;
    ports[com].errors = 0;
    return e;
}

/* Sends the byte at mode_pos with the ninth bit set (mark parity), the others with it clear. */
int RS_TXPacket9BitCond(int com, const uint8_t *data, int count, int onechtimeout, int mode_pos)
{
    port_t *p;
    uint8_t parity;
    int i, sent = 0;
    (void)onechtimeout;
    if (!open_port(com))
        return 0;
    p = &ports[com];
    parity = p->parity;
    for (i = 0; i < count; i++) {
        uint8_t want = i == mode_pos ? 'M' : 'S';
        if (p->parity != want) {
            tcdrain(p->fd);
            p->parity = want;
            apply_line(com);
        }
        sent += tx_write(com, &data[i], 1);
    }
    tcdrain(p->fd);
    p->parity = parity;
    apply_line(com);
    return sent;
}

int RS_TXPacket9Bit(int com, const uint8_t *data, int count, int onechtimeout)
{
    return RS_TXPacket9BitCond(com, data, count, onechtimeout, 0);
}

/* ---- modem lines and break ---- */

static void modem_line(int com, int bit, uint8_t *state, int on)
{
    *state = (uint8_t)on;
    ioctl(ports[com].fd, on ? TIOCMBIS : TIOCMBIC, &bit);
}

void ComDTROn(int com) { if (open_port(com)) modem_line(com, TIOCM_DTR, &ports[com].dtr, 1); }
void ComDTROff(int com) { if (open_port(com)) modem_line(com, TIOCM_DTR, &ports[com].dtr, 0); }
void ComRTSOn(int com) { if (open_port(com)) modem_line(com, TIOCM_RTS, &ports[com].rts, 1); }
void ComRTSOff(int com) { if (open_port(com)) modem_line(com, TIOCM_RTS, &ports[com].rts, 0); }
uint8_t ComStateDTR(int com) { return open_port(com) && ports[com].dtr; }
uint8_t ComStateRTS(int com) { return open_port(com) && ports[com].rts; }

static uint8_t modem_input(int com, int bit)
{
    int lines = 0;
    if (!open_port(com) || ioctl(ports[com].fd, TIOCMGET, &lines) != 0)
        return 0;
    return (lines & bit) != 0;
}

uint8_t ComStateCTS(int com) { return modem_input(com, TIOCM_CTS); }
uint8_t ComStateDSR(int com) { return modem_input(com, TIOCM_DSR); }

uint8_t RS_Carrier(int com)
{
    return modem_input(com, TIOCM_CD);
}

void ComBreakOn(int com)
{
    if (open_port(com)) {
        ports[com].brk = 1;
        ioctl(ports[com].fd, TIOCSBRK, 0);
    }
}

void ComBreakOff(int com)
{
    if (open_port(com)) {
        ports[com].brk = 0;
        ioctl(ports[com].fd, TIOCCBRK, 0);
    }
}

/* ---- triggers, strings and data packets ---- */

uint8_t TriggerAdd(int com, const uint8_t *data, int len)
{
    port_t *p;
    if (!open_port(com) || len <= 0 || len > TRIGGER_MAX)
        return 0;
    p = &ports[com];
    if (p->ntriggers == MAX_TRIGGERS)
        return 0;
    memcpy(p->triggers[p->ntriggers].data, data, (size_t)len);
    p->triggers[p->ntriggers].len = len;
    p->ntriggers++;
    return 1;
}

uint8_t TriggerDel(int com, const uint8_t *data, int len)
{
    port_t *p;
    int i;
    if (!open_port(com))
        return 0;
    p = &ports[com];
    for (i = 0; i < p->ntriggers; i++) {
        if (p->triggers[i].len == len && memcmp(p->triggers[i].data, data, (size_t)len) == 0) {
            p->triggers[i] = p->triggers[--p->ntriggers];
            return 1;
        }
    }
    return 0;
}

void TriggerGetZMODEM(int id, uint8_t *buf, int *len)
{
    (void)id;
    memcpy(buf, zmodem_trigger, sizeof zmodem_trigger);
    *len = (int)sizeof zmodem_trigger;
}

uint8_t TriggerIsZMODEM(const uint8_t *buf, int len)
{
    return len == (int)sizeof zmodem_trigger && memcmp(buf, zmodem_trigger, sizeof zmodem_trigger) == 0;
}

/* Kermit and extended XMODEM triggers are not available in the stand-in. */
void TriggerGetKERMIT(uint8_t *buf, int *len) { (void)buf; *len = 0; }
void TriggerGetEXMODEM(uint8_t *buf, int *len) { (void)buf; *len = 0; }
uint8_t TriggerIsKERMIT(const uint8_t *buf, int len) { (void)buf; (void)len; return 0; }
uint8_t TriggerIsEXMODEM(const uint8_t *buf, int len) { (void)buf; (void)len; return 0; }

/*
 * With WSCF_TRIGGER_CLEAR the triggers are dropped; with WSCF_TRIGGER_GET the trigger last seen
 * is returned. Otherwise waits up to *timeout ms (negative: without limit) for the given bytes and
 * returns what was received up to and including them.
 */
int RS_WaitString(int com, uint8_t *ret, int *retlen, const uint8_t *wanted, int wantedlen, int *timeout, int flags)
{
    port_t *p;
    int n = 0, limit, wait;
    int32_t start = now_ms();

    if (!open_port(com))
        return 0;
    p = &ports[com];
    if (flags & WSCF_TRIGGER_CLEAR) {
        p->ntriggers = 0;
        p->signaled = 0;
        return 1;
    }
    if (flags & WSCF_TRIGGER_GET) {
        int which = p->signaled;
        if (which == 0 || which > p->ntriggers || ret == NULL || retlen == NULL)
            return 0;
        memcpy(ret, p->triggers[which - 1].data, (size_t)p->triggers[which - 1].len);
        *retlen = p->triggers[which - 1].len;
        p->signaled = 0;
        return 1;
    }
    if (ret == NULL || retlen == NULL || wanted == NULL || wantedlen <= 0)
        return 0;
    limit = *retlen;
    wait = timeout != NULL ? *timeout : -1;
    while (n < limit) {
        int left = wait < 0 ? -1 : wait - (now_ms() - start);
        if (wait >= 0 && left <= 0)
            break;
        if (!rx_wait_byte(com, &ret[n], left))
            break;
        n++;
        if (n >= wantedlen && memcmp(ret + n - wantedlen, wanted, (size_t)wantedlen) == 0) {
            *retlen = n;
            if (timeout != NULL)
                *timeout = now_ms() - start;
            return 1;
        }
    }
    *retlen = n;
    return 0;
}

/*
 * Collects one packet that starts with start and ends with end (either may be empty) within
 * *timeout ms. Returns 0x00010001 (start 1 and end 1 matched) when whole, else 0.
 */
int RS_GetDataPacket(int com, uint8_t *ret, int *retlen, const uint8_t *startstr, int startlen,
                     const uint8_t *endstr, int endlen, int maxchars, int *timeout)
{
    int n = 0, started = startlen <= 0, limit = *retlen, wait = timeout != NULL ? *timeout : -1;
    int32_t begin = now_ms();
    uint8_t c;

    if (!open_port(com))
        return 0;
    if (maxchars > 0 && maxchars < limit)
        limit = maxchars;
    while (n < limit) {
        int left = wait <= 0 ? -1 : wait - (now_ms() - begin);
        if (wait > 0 && left <= 0)
            break;
        if (!rx_wait_byte(com, &c, left < 0 ? 50 : left)) {
            if (!open_port(com))
                break;
            continue;
        }
        ret[n++] = c;
        if (!started) {
            if (n >= startlen && memcmp(ret + n - startlen, startstr, (size_t)startlen) == 0) {
                memmove(ret, ret + n - startlen, (size_t)startlen);
                n = startlen;
                started = 1;
            } else if (n == limit) {
                n = 0;
            }
            continue;
        }
        if (endlen > 0 && n >= startlen + endlen && memcmp(ret + n - endlen, endstr, (size_t)endlen) == 0) {
            *retlen = n;
            if (timeout != NULL)
                *timeout = now_ms() - begin;
            return 0x00010001;
        }
    }
    *retlen = n;
    return 0;
}

/* ---- connection state and library settings ---- */

/* Serial lines here are direct: nothing dials, so no connection is ever in progress. */
int RS_ConnectState(int com)
{
    (void)com;
    return 0;
}

/* Hangs up a serial line by dropping DTR for a moment. */
void RSH_HangUp(int com)
{
    if (!open_port(com))
        return;
    ComDTROff(com);
    usleep(100000);
    ComDTROn(com);
}

/* Background jobs other than file transfers (which the transfer queue reports) don't exist here. */
int RS_JobProcessing(int com)
{
    (void)com;
    return 0;
}

static uint8_t yield_state, priority = 2;

uint8_t RS_GetYieldState(void)
{
    return yield_state;
}

void RS_SetYieldState(uint8_t state)
{
    yield_state = state;
}

/* Sets the priority of the library's threads and hands back the one it replaces. */
uint8_t ComGetSetPriority(uint8_t *value)
{
    uint8_t previous = priority;
    priority = *value;
    *value = previous;
    return 1;
}

/* The port's handle is its file descriptor. */
void *ComGethCom(int com)
{
    return open_port(com) ? (void *)(intptr_t)ports[com].fd : NULL;
}
