/*
 * Stand-in for P_S7ISOTCP.DLL (S7 over ISO-on-TCP): only the entry points that TSComS7 calls.
 * The S7 session runs over the library's TCP client port, which the unlicensed stand-in refuses,
 * so no session is ever open.
 */
#include "supercom.h"

uint8_t RS_S7GetSetConfig(int com, const char *config)
{
    (void)config;
    return open_port(com);
}

uint8_t RS_S7OpenSession(int com)
{
    (void)com;
    return 0;
}

uint8_t RS_S7Ready(int com)
{
    (void)com;
    return 0;
}

uint8_t RS_S7CloseSession(int com)
{
    (void)com;
    return 0;
}
