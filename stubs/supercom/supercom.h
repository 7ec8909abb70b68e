/* Shared state of the comm library's stand-in (see supercom.c). */
#ifndef SUPERCOM_STANDIN_H
#define SUPERCOM_STANDIN_H

#include <pthread.h>
#include <stdint.h>
#include <termios.h>

#define MAX_COM       255
#define MAX_TRIGGERS  8
#define TRIGGER_MAX   32

typedef int32_t (*comm_proc_t)(uint8_t com, int32_t events);

typedef struct {
    uint8_t data[TRIGGER_MAX];
    int len;
} trigger_t;

typedef struct {
    int initialized;
    uint8_t comtype;
    uint8_t valid;
    int16_t result;
    int fd;
    pthread_t thread;
    volatile int running;
    pthread_mutex_t lock;
    pthread_cond_t cond;
    uint8_t *rx;
    int rxsize, rxhead, rxcount, txsize;
    int baud;
    uint8_t databits, stopbits, parity, flow, xon, xoff;
    uint8_t dtr, rts, brk, errors, nulldiscard;
    int eventmask, xthreshold;
    uint8_t eventchar;
    comm_proc_t proc;
    trigger_t triggers[MAX_TRIGGERS];
    int ntriggers, signaled;
    uint8_t recent[TRIGGER_MAX];
} port_t;

extern port_t ports[MAX_COM];

int in_range(int com);
int open_port(int com);
int32_t now_ms(void);
int rx_wait_byte(int com, uint8_t *out, int ms);
int tx_write(int com, const uint8_t *data, int n);
int apply_line(int com);

#endif
