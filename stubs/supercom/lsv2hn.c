/*
 * Stand-in for P_LSV2HN.DLL (Heidenhain LSV-2): only the entry points that the Heidenhain
 * wrappers call. HN_SetLicense always refuses and hands out no communication handle (0), and
 * every call that needs one answers with an error code, as an unlicensed DLL does.
 */
#include "supercom.h"

#define HN_ERR_NO_LICENSE 1

short HN_GetVersion(void) { return 0x0100; }
int HN_SetLicense(const char *serial) { (void)serial; return 0; }
int HN_GetTNCVersionEx(int com, char *ret) { (void)com; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetTNCSIKKey(int com, char *ret) { (void)com; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetTimes(int com, const char *param, char *ret) { (void)com; (void)param; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetMachineParameters(int com, const char *which, char *ret) { (void)com; (void)which; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_SetMachineParameters(int com, int mode, const char *values) { (void)com; (void)mode; (void)values; return HN_ERR_NO_LICENSE; }
int HN_ActivateAndRun(int com, const char *file) { (void)com; (void)file; return HN_ERR_NO_LICENSE; }
int HN_Activate(int com, const char *file) { (void)com; (void)file; return HN_ERR_NO_LICENSE; }
int HN_DataGetValue(int com, const char *name, uint8_t *type, char *ret) { (void)com; (void)name; (void)type; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_DataSetValue(int com, const char *name, uint8_t type, const char *value) { (void)com; (void)name; (void)type; (void)value; return HN_ERR_NO_LICENSE; }
int HN_DataSetTypeToName(uint8_t type, char *ret) { (void)type; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetRunInfoEx(int com, int request, char *ret) { (void)com; (void)request; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetOverrides(int com, char *ret) { (void)com; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetSpindleSpeedW(int com, char *ret) { (void)com; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetSpindleSpeedDW(int com, char *ret) { (void)com; (void)ret; return HN_ERR_NO_LICENSE; }
int HN_GetLog(int com, void *start, void *end, const char *file, int options, int *maxrun, void *proc)
{
    (void)com; (void)start; (void)end; (void)file; (void)options; (void)maxrun; (void)proc;
    return HN_ERR_NO_LICENSE;
}
int HN_ExtractToolData(int com, const char *file, const char *path, char *ret, int *count)
{
    (void)com; (void)file; (void)path; (void)ret; (void)count;
    return HN_ERR_NO_LICENSE;
}
int HN_ExtractToolDataEx(int com, int options, const char *file, const char *path, char *ret, int *count)
{
    (void)com; (void)options; (void)file; (void)path; (void)ret; (void)count;
    return HN_ERR_NO_LICENSE;
}
int HN_UpdateToolData(int com, const char *file, const char *path, char *ret, int *count)
{
    (void)com; (void)file; (void)path; (void)ret; (void)count;
    return HN_ERR_NO_LICENSE;
}
