/*
 * Stand-in for CCDSDK.dll, the device SDK under the managed API
 * Selnevel.iW.Wrapper.CCDSDK.Managed.CIwCCDAPI (SelneveliWWrapperCCDSDKManaged/src/CIwCCDAPI.cs).
 * Built with gcc as libCCDSDK.so so that Mono finds it for DllImport("CCDSDK.dll").
 * Only the entry points CIwCCDAPI declares, written from those declarations.
 *
 * A plain device: it holds the items set on it in memory, per context, and knows nothing else.
 *   - After SelnevelDeviceModeInit it reports the API version 5.00 (item 1, IwItemID.IW_Item_API_VERSION).
 *   - An item never set is not there: reading it or its size returns iwArgumentOutOfRange.
 *   - It offers no lists of choices: every count is 0.
 *   - Execute (dialogs, account checks) does nothing and succeeds; FactoryReset drops the item set.
 * Return codes are those of IwReturnCode; sizes are in bytes.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define CCDAPI __declspec(dllexport) uint32_t __stdcall
#else
#define CCDAPI __attribute__((visibility("default"))) uint32_t
#endif

typedef uint16_t wchar16;

#define RC_SUCCESS                0u  /* IwReturnCode.Success */
#define RC_INVALID_PARAM          1u  /* IwReturnCode.InvalidParam */
#define RC_ARGUMENT_OUT_OF_RANGE  2u  /* IwReturnCode.iwArgumentOutOfRange */
#define RC_WRONG_OBJECT_STATE     3u  /* IwReturnCode.CiwRcWRONGOBJECTSTATE */

#define ITEM_API_VERSION  1u           /* IwItemID.IW_Item_API_VERSION */
#define API_VERSION       0x00050000u  /* CIwCCD2Define.IW_API_VERSION_V2_VALUE_5 */

typedef struct item {
    uint32_t id;
    uint32_t size;
    unsigned char *data;
    struct item *next;
} item_t;

typedef struct {
    int initialized;
    item_t *items;
} context_t;

/* ---------------------------------------------------------------- items */

static item_t *find_item(context_t *ctx, uint32_t id)
{
    item_t *item;
    for (item = ctx->items; item != NULL; item = item->next) {
        if (item->id == id) {
            return item;
        }
    }
    return NULL;
}

static uint32_t store_item(context_t *ctx, uint32_t id, const void *data, uint32_t size)
{
    item_t *item = find_item(ctx, id);
    unsigned char *copy = malloc(size > 0 ? size : 1);
    if (copy == NULL) {
        return RC_INVALID_PARAM;
    }
    if (size > 0) {
        memcpy(copy, data, size);
    }
    if (item == NULL) {
        item = calloc(1, sizeof(item_t));
        if (item == NULL) {
            free(copy);
            return RC_INVALID_PARAM;
        }
        item->id = id;
        item->next = ctx->items;
        ctx->items = item;
    } else {
        free(item->data);
    }
    item->data = copy;
    item->size = size;
    return RC_SUCCESS;
}

static void drop_item(context_t *ctx, uint32_t id)
{
    item_t **link;
    for (link = &ctx->items; *link != NULL; link = &(*link)->next) {
        if ((*link)->id == id) {
            item_t *item = *link;
            *link = item->next;
            free(item->data);
            free(item);
            return;
        }
    }
}

static void drop_all(context_t *ctx)
{
    while (ctx->items != NULL) {
        drop_item(ctx, ctx->items->id);
    }
}

/* Checks shared by the item calls: a context, started by SelnevelDeviceModeInit. */
static uint32_t check_started(context_t *ctx)
{
    if (ctx == NULL) {
        return RC_INVALID_PARAM;
    }
    return ctx->initialized ? RC_SUCCESS : RC_WRONG_OBJECT_STATE;
}

/* ---------------------------------------------------------------- entry points */

CCDAPI SelnevelDeviceModeCreate(void **o_context)
{
    if (o_context == NULL) {
        return RC_INVALID_PARAM;
    }
    *o_context = calloc(1, sizeof(context_t));
    return *o_context != NULL ? RC_SUCCESS : RC_INVALID_PARAM;
}

CCDAPI SelnevelDeviceModeDestroy(void *i_context)
{
    context_t *ctx = i_context;
    if (ctx == NULL) {
        return RC_INVALID_PARAM;
    }
    drop_all(ctx);
    free(ctx);
    return RC_SUCCESS;
}

CCDAPI SelnevelDeviceModeInit(void *i_context, const wchar16 *i_printerName, void *i_devMode)
{
    context_t *ctx = i_context;
    uint32_t version = API_VERSION;
    if (ctx == NULL || i_printerName == NULL || i_printerName[0] == 0 || i_devMode == NULL) {
        return RC_INVALID_PARAM;
    }
    if (ctx->initialized) {
        return RC_WRONG_OBJECT_STATE;
    }
    ctx->initialized = 1;
    return store_item(ctx, ITEM_API_VERSION, &version, sizeof(version));
}

CCDAPI SelnevelDeviceModeTerm(void *i_context)
{
    context_t *ctx = i_context;
    uint32_t rc = check_started(ctx);
    if (rc != RC_SUCCESS) {
        return rc;
    }
    drop_all(ctx);
    ctx->initialized = 0;
    return RC_SUCCESS;
}

CCDAPI SelnevelDeviceModeExGetItem(void *i_context, uint32_t i_itemID, void *i_devMode, void *o_data, uint32_t i_size)
{
    context_t *ctx = i_context;
    item_t *item;
    uint32_t rc = check_started(ctx);
    (void)i_devMode;
    if (rc != RC_SUCCESS) {
        return rc;
    }
    if (o_data == NULL && i_size > 0) {
        return RC_INVALID_PARAM;
    }
    item = find_item(ctx, i_itemID);
    if (item == NULL) {
        return RC_ARGUMENT_OUT_OF_RANGE;
    }
    if (item->size > i_size) {
        return RC_INVALID_PARAM;
    }
    memcpy(o_data, item->data, item->size);
    memset((unsigned char *)o_data + item->size, 0, i_size - item->size);
    return RC_SUCCESS;
}

CCDAPI SelnevelDeviceModeExSetItem(void *i_context, uint32_t i_itemID, void *io_devMode, const void *i_data, uint32_t i_size)
{
    context_t *ctx = i_context;
    uint32_t rc = check_started(ctx);
    (void)io_devMode;
    if (rc != RC_SUCCESS) {
        return rc;
    }
    if (i_data == NULL && i_size > 0) {
        return RC_INVALID_PARAM;
    }
    return store_item(ctx, i_itemID, i_data, i_size);
}

CCDAPI SelnevelDeviceModeExGetCount(void *i_context, uint32_t i_itemID, void *i_devMode, uint32_t *o_count)
{
    context_t *ctx = i_context;
    uint32_t rc = check_started(ctx);
    (void)i_itemID;
    (void)i_devMode;
    if (rc != RC_SUCCESS) {
        return rc;
    }
    if (o_count == NULL) {
        return RC_INVALID_PARAM;
    }
    *o_count = 0;
    return RC_SUCCESS;
}

CCDAPI SelnevelDeviceModeExGetSize(void *i_context, uint32_t i_itemID, void *i_devMode, uint32_t *o_size)
{
    context_t *ctx = i_context;
    item_t *item;
    uint32_t rc = check_started(ctx);
    (void)i_devMode;
    if (rc != RC_SUCCESS) {
        return rc;
    }
    if (o_size == NULL) {
        return RC_INVALID_PARAM;
    }
    item = find_item(ctx, i_itemID);
    if (item == NULL) {
        return RC_ARGUMENT_OUT_OF_RANGE;
    }
    *o_size = item->size;
    return RC_SUCCESS;
}

/* No lists: an empty request succeeds, anything more asks for choices the device does not have. */
static uint32_t get_list(void *i_context, uint32_t i_count)
{
    uint32_t rc = check_started(i_context);
    if (rc != RC_SUCCESS) {
        return rc;
    }
    return i_count == 0 ? RC_SUCCESS : RC_ARGUMENT_OUT_OF_RANGE;
}

CCDAPI SelnevelDeviceModeExEnumItems(void *i_context, uint32_t i_itemID, void *i_devMode, void *o_data, uint32_t i_elementSize, uint32_t i_count)
{
    (void)i_itemID;
    (void)i_devMode;
    (void)o_data;
    (void)i_elementSize;
    return get_list(i_context, i_count);
}

CCDAPI SelnevelDeviceModeExItemInfo(void *i_context, uint32_t i_itemID, void *i_devMode, void *o_data, uint32_t i_elementSize, uint32_t i_count)
{
    (void)i_itemID;
    (void)i_devMode;
    (void)o_data;
    (void)i_elementSize;
    return get_list(i_context, i_count);
}

CCDAPI SelnevelDeviceModeExExecute(void *i_context, uint32_t i_itemID, void *io_devMode, void *io_data, uint32_t i_size)
{
    (void)i_itemID;
    (void)io_devMode;
    (void)io_data;
    (void)i_size;
    return check_started(i_context);
}

CCDAPI SelnevelDeviceModeExFactoryReset(void *i_context, uint32_t i_itemID, void *io_devMode)
{
    context_t *ctx = i_context;
    uint32_t rc = check_started(ctx);
    (void)io_devMode;
    if (rc != RC_SUCCESS) {
        return rc;
    }
    if (i_itemID != ITEM_API_VERSION) {
        drop_item(ctx, i_itemID);
    }
    return RC_SUCCESS;
}
