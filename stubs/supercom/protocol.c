/*
 * Stand-in for PROTOCOL.DLL (file transfer), with only the entry points that the managed
 * classes call. XMODEM (checksum, CRC and 1K blocks) runs for real over the port, one transfer
 * a port at a time, in its own thread; every other protocol answers as not available. The
 * transfer queue (TFQ) holds the running transfer and the last result.
 */
#include "supercom.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define PROTOCOL_XMODEM     1
#define PROTOCOL_XMODEMCRC  2
#define PROTOCOL_XMODEM1K   3

#define FILE_ERROR      2
#define FILE_SENDING    3
#define FILE_RECEIVING  4
#define FILE_COMPLETE   6

#define ERR_NONE            0
#define ERR_NOT_AVAILABLE   1
#define ERR_FILE            2
#define ERR_TIMEOUT         3
#define ERR_CANCELED        4

#define SOH 0x01
#define STX 0x02
#define EOT 0x04
#define ACK 0x06
#define NAK 0x15
#define CAN 0x18
#define SUB 0x1A

#define QUEUE_GETDATA   2
#define QUEUE_CLEAR     8
#define QUEUE_STOP      16
#define QUEUE_FILESIZE  128
#define QUEUE_STATUS    512

typedef int32_t (*file_proc_t)(uint8_t com, int16_t action, int32_t data, void *fdata);

/* Layout of TFDATA (Pack=1): name, protocol, size; the rest stays zero. */
#define TFDATA_SIZE      1024
#define TFDATA_PROTOCOL  512
#define TFDATA_FILESIZE  514

typedef struct {
    int32_t Com, nFunction, XProtocol, nErrorCode;
    void *InfoProc;
    char *pFileName;
    int64_t FileSize;
    int32_t dwRes1, dwRes2;
    void *pRes;
} xfdata_t;

typedef struct {
    int32_t dwFlags, dwAt, dwRes1, TotalFileCount;
    int64_t TotalFileSize;
    void *pRes0, *pRes1;
    xfdata_t XData;
} queuedata_t;

typedef struct {
    int com, send, protocol;
    char name[512];
    file_proc_t proc;
    volatile int running, stop;
    int error;
    long size;
    pthread_t thread;
} transfer_t;

static transfer_t transfers[MAX_COM];

static uint16_t crc16(const uint8_t *data, int n)
{
    uint16_t crc = 0;
    int i, b;
    for (i = 0; i < n; i++) {
        crc ^= (uint16_t)(data[i] << 8);
        for (b = 0; b < 8; b++)
            crc = (uint16_t)(crc & 0x8000 ? (crc << 1) ^ 0x1021 : crc << 1);
    }
    return crc;
}

static void report(transfer_t *t, int16_t action, int32_t data)
{
    uint8_t fdata[TFDATA_SIZE];
    int16_t protocol = (int16_t)t->protocol;
    int32_t size = (int32_t)t->size;
    if (t->proc == NULL)
        return;
    memset(fdata, 0, sizeof fdata);
    snprintf((char *)fdata, 512, "%s", t->name);
    memcpy(fdata + TFDATA_PROTOCOL, &protocol, sizeof protocol);
    memcpy(fdata + TFDATA_FILESIZE, &size, sizeof size);
    t->proc((uint8_t)t->com, action, data, fdata);
}

static int get(transfer_t *t, uint8_t *c, int ms)
{
    return !t->stop && rx_wait_byte(t->com, c, ms);
}

static int xmodem_send(transfer_t *t)
{
    FILE *f = fopen(t->name, "rb");
    int blocksize = t->protocol == PROTOCOL_XMODEM1K ? 1024 : 128, crc = 0, tries;
    uint8_t block[3 + 1024 + 2], c, number = 1;
    size_t n;

    if (f == NULL)
        return ERR_FILE;
    for (tries = 0; tries < 60 && !t->stop; tries++) {    /* receiver asks with NAK or 'C' */
        if (get(t, &c, 1000) && (c == NAK || c == 'C')) {
            crc = c == 'C';
            break;
        }
    }
    if (tries == 60 || t->stop) {
        fclose(f);
        return t->stop ? ERR_CANCELED : ERR_TIMEOUT;
    }
    while ((n = fread(block + 3, 1, (size_t)blocksize, f)) > 0) {
        int len = 3 + blocksize;
        memset(block + 3 + n, SUB, (size_t)blocksize - n);
        block[0] = blocksize == 1024 ? STX : SOH;
        block[1] = number;
        block[2] = (uint8_t)~number;
        if (crc) {
            uint16_t sum = crc16(block + 3, blocksize);
            block[len++] = (uint8_t)(sum >> 8);
            block[len++] = (uint8_t)sum;
        } else {
            uint8_t sum = 0;
            int i;
            for (i = 0; i < blocksize; i++)
                sum = (uint8_t)(sum + block[3 + i]);
            block[len++] = sum;
        }
        for (tries = 0; tries < 10; tries++) {
            tx_write(t->com, block, len);
            if (get(t, &c, 10000) && c == ACK)
                break;
            if (c == CAN || t->stop) {
                fclose(f);
                return ERR_CANCELED;
            }
        }
        if (tries == 10) {
            fclose(f);
            return ERR_TIMEOUT;
        }
        t->size += (long)n;
        number++;
    }
    fclose(f);
    for (tries = 0; tries < 10; tries++) {
        c = EOT;
        tx_write(t->com, &c, 1);
        if (get(t, &c, 5000) && c == ACK)
            return ERR_NONE;
    }
    return ERR_TIMEOUT;
}

static int xmodem_receive(transfer_t *t)
{
    FILE *f = fopen(t->name, "wb");
    int crc = t->protocol != PROTOCOL_XMODEM, tries = 0, started = 0;
    uint8_t block[1024 + 2], c, expected = 1, ask = crc ? 'C' : NAK;

    if (f == NULL)
        return ERR_FILE;
    tx_write(t->com, &ask, 1);
    while (!t->stop) {
        int blocksize, i, ok = 1;
        uint8_t number, inverse;
        if (!get(t, &c, started ? 10000 : 1000)) {
            if (started || ++tries >= 60)
                break;
            tx_write(t->com, &ask, 1);            /* keep asking until the sender starts */
            continue;
        }
        if (c == EOT) {
            c = ACK;
            tx_write(t->com, &c, 1);
            fclose(f);
            return ERR_NONE;
        }
        if (c == CAN)
            break;
        if (c != SOH && c != STX)
            continue;
        blocksize = c == STX ? 1024 : 128;
        ok = get(t, &number, 1000) && get(t, &inverse, 1000) && (uint8_t)~number == inverse;
        for (i = 0; ok && i < blocksize + (crc ? 2 : 1); i++)
            ok = get(t, &block[i], 1000);
        if (ok && crc) {
            uint16_t sum = crc16(block, blocksize);
            ok = block[blocksize] == (uint8_t)(sum >> 8) && block[blocksize + 1] == (uint8_t)sum;
        } else if (ok) {
            uint8_t sum = 0;
            for (i = 0; i < blocksize; i++)
                sum = (uint8_t)(sum + block[i]);
            ok = block[blocksize] == sum;
        }
        if (!ok) {
            c = NAK;
            tx_write(t->com, &c, 1);
            continue;
        }
        if (number == expected) {
            fwrite(block, 1, (size_t)blocksize, f);
            t->size += blocksize;
            expected++;
            started = 1;
        }
        c = ACK;
        tx_write(t->com, &c, 1);
    }
    fclose(f);
    return t->stop ? ERR_CANCELED : ERR_TIMEOUT;
}

static void *run_transfer(void *arg)
{
    transfer_t *t = arg;
    report(t, t->send ? FILE_SENDING : FILE_RECEIVING, 0);
    t->error = t->send ? xmodem_send(t) : xmodem_receive(t);
    t->running = 0;
    report(t, t->error == ERR_NONE ? FILE_COMPLETE : FILE_ERROR, t->error);
    return NULL;
}

static int start_transfer(int com, int send, int16_t protocol, const char *name, file_proc_t proc)
{
    transfer_t *t;
    int p = protocol & 0xFF;

    if (!open_port(com) || name == NULL)
        return 0;
    t = &transfers[com];
    if (t->running)
        return 0;
    if (t->thread)
        pthread_join(t->thread, NULL);
    memset(t, 0, sizeof *t);
    t->com = com;
    t->send = send;
    t->protocol = p;
    t->proc = proc;
    snprintf(t->name, sizeof t->name, "%s", name);
    if (p != PROTOCOL_XMODEM && p != PROTOCOL_XMODEMCRC && p != PROTOCOL_XMODEM1K) {
        t->error = ERR_NOT_AVAILABLE;
        report(t, FILE_ERROR, t->error);
        return 0;
    }
    t->running = 1;
    pthread_create(&t->thread, NULL, run_transfer, t);
    return 1;
}

int RS_TXFileEx(int com, int16_t protocol, const char *name, file_proc_t proc)
{
    return start_transfer(com, 1, protocol, name, proc);
}

int RS_RXFileEx(int com, int16_t protocol, const char *name, file_proc_t proc)
{
    return start_transfer(com, 0, protocol, name, proc);
}

/* Without data: the number of queued transfers. */
int RS_GetSetTFQ(int com, queuedata_t *q)
{
    transfer_t *t;
    if (!in_range(com))
        return 0;
    t = &transfers[com];
    if (q == NULL)
        return t->running;
    if (q->dwFlags & QUEUE_STOP) {
        if (q->dwFlags & QUEUE_STATUS)
            return t->stop;
        t->stop = t->running;
        return 1;
    }
    if (q->dwFlags & QUEUE_STATUS)
        return t->running;
    if (q->dwFlags & QUEUE_CLEAR) {
        t->stop = t->running;
        return 1;
    }
    if (q->dwFlags & QUEUE_FILESIZE) {
        q->TotalFileSize = t->size;
        return 1;
    }
    if (q->dwFlags & QUEUE_GETDATA) {
        if (t->name[0] == 0)
            return 0;
        q->XData.Com = com;
        q->XData.XProtocol = t->protocol;
        q->XData.nErrorCode = t->error;
        q->XData.pFileName = t->name;
        q->XData.FileSize = t->size;
        return 1;
    }
    return 0;
}
