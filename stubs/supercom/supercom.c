/*
 * Stand-in for the comm library's native DLLs (supercom.dll and PROTOCOL.DLL), which can't be
 * had here: plain C with only the entry points that the project's managed code calls. Mono finds
 * it through SYRAVIO.Comm.dll.config, which maps each DLL name to libsupercom.so.
 *
 * It is the unlicensed library: ComLicense always refuses, and a TCP port (ComType
 * COMTYPE_WINSOCK_CLIENT or COMTYPE_WINSOCK_SERVER) is refused at ComInit with ComValid 0 and
 * ComResult CR_PREMIUM_ONLY.
 */
#include <stdint.h>
#include <string.h>

#define MAX_COM                 255
#define CSPF_COMTYPE            0x0100
#define COMTYPE_WINSOCK_SERVER  0x15
#define COMTYPE_WINSOCK_CLIENT  0x16
#define CR_PREMIUM_ONLY         14

typedef struct {
    uint8_t comtype;
    uint8_t valid;
    int16_t result;
} port_t;

static port_t ports[MAX_COM];

static int in_range(int com)
{
    return com >= 0 && com < MAX_COM;
}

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
    if (flags & CSPF_COMTYPE) {
        ports[com].comtype = ((uint8_t *)config)[2];
        return 1;
    }
    return 0;
}

void ComInit(int com)
{
    if (!in_range(com))
        return;
    if (ports[com].comtype == COMTYPE_WINSOCK_CLIENT || ports[com].comtype == COMTYPE_WINSOCK_SERVER) {
        ports[com].valid = 0;
        ports[com].result = CR_PREMIUM_ONLY;
    }
}

uint8_t ComValid(int com)
{
    return in_range(com) && ports[com].valid;
}

int16_t ComResult(int com)
{
    return in_range(com) ? ports[com].result : 0;
}

uint8_t RS_Carrier(int com)
{
    return in_range(com) && ports[com].valid;
}
