/*
 * Stand-in for the native module PRINORA_WrapDotNet: the maker's fingerprint engine and its
 * scanners, which can't be had here. It is not the real engine. It exports the entry points that
 * src/PRINORA_WrapDotNetPINVOKE.cs declares and simulates the scanners that the core parameter
 * STUB/DEVICES lists: it draws a ridge pattern for each presented item, rates each item from the
 * contrast of its segment and builds the records from those pixels (ISO_19794_2_2005 templates
 * carry no minutiae: it extracts none). It has no WSQ codec: GetAs(WSQ) gives the WSQ start-of-image
 * marker, a comment segment with width and height, the raw pixels and the end-of-image marker.
 * Objects that a managed wrapper may still reach are kept until the process ends.
 * Built by Directory.Build.targets with gcc into libPRINORA_WrapDotNet.so.
 */
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NB_ITEMS 31
#define NB_GROUPS 24

enum { LOG_CRITICAL, LOG_WARNING, LOG_INFORMATION, LOG_DEBUG };
enum { EX_CYTEFEN, EX_CORE_INITIALIZATION, EX_DEVICE_ENUMERATION_FAILED, EX_DEVICE_ERROR,
       EX_DEVICE_FEATURE_UNAVAILABLE, EX_FEATURE_UNAVAILABLE, EX_INTERNAL,
       EX_INVALID_OR_MISSING_LICENSE, EX_MEMORY_ALLOCATION, EX_PARAMETER_ERROR, EX_COUNT };
enum { DEVICE_CONNECTED, DEVICE_DISCONNECTED };
enum { WAITING_FOR_START, CAPTURING_DATA, PROCESSING, WAITING_FOR_ACTION, COMPLETED, ABORTED };
enum { OUT_OF_SCENARIO, UNACQUIRED, ITEM_OK, UNAVAILABLE_PERMANENTLY, UNAVAILABLE_TEMPORARLY,
       IN_ACQUISITION, IN_PROCESS, KO_BYPASSABLE, KO_UNBYPASSABLE, KO_BYPASSED };
enum { WAITING_ACQUISITION = 0, WAITING_RIGHT_SLAP = 1, WAITING_LEFT_SLAP = 2,
       WAITING_SLAP_THUMBS = 3, WAITING_SLAP_FOREFINGERS = 4, WAITING_ROLLED_LEFT_THUMB = 6,
       ACQUISITION_PROCESSING = 26, ACQUISITION_COMPLETED = 27, ACQUISITION_ABORTED = 28,
       CONTROL_LOW_QUALITY = 36 };
enum { PLACEMENT_OK, PLACEMENT_TOO_HIGH };
enum { FORMAT_WSQ, FORMAT_ISO_19794_4_2005 };
enum { TEMPLATE_PROPRIETARY, TEMPLATE_ISO_19794_2_2005 };

typedef void (*Callback)(void);
typedef struct { int cls; char *message; } NativeException;
/* A director: the managed callbacks of one listener; NULL keeps the base behaviour (nothing). */
typedef struct { Callback method, closing; } Listener;
typedef struct { void **v; int n; } Vec;
typedef struct { char *name, *value; } Param;
typedef struct { unsigned char on[NB_ITEMS]; } Desc;
typedef struct { int modified[NB_ITEMS], state[NB_ITEMS]; } BiometricItems;

typedef struct {
  int w, h;
  unsigned char *pix;
  Desc *desc;
  unsigned char *as[2];
  int as_size[2];
} Image;

typedef struct { int placement, stretched; Image *mask; } LiveData;

typedef struct {
  int group, lowest;
  Desc desc;
  Image *img, *seg[NB_ITEMS];
  int quality[NB_ITEMS];
  unsigned char *tpl[NB_ITEMS][2];
  int tpl_size[NB_ITEMS][2];
} Capture;

typedef struct { Capture *cap; } BiometricData;

typedef struct {
  Listener *log;
  int level;
  Vec params, initialized, device_listeners, acquisitions;
} Core;

typedef struct {
  Core *core;
  char *device;
  Desc desc;
  int state, info, group, closed;
  int items[NB_ITEMS], takes[NB_GROUPS];
  Vec item_listeners, state_listeners, live_listeners, captures;
} Acq;

static void (*exception_callbacks[EX_COUNT])(void *);

/* ---- logs, errors, memory ---- */

static void log_message(Core *c, int level, const char *fmt, ...) {
  char text[512];
  va_list ap;
  if (!c || !c->log || !c->log->method || level > c->level) return;
  va_start(ap, fmt);
  vsnprintf(text, sizeof text, fmt, ap);
  va_end(ap);
  ((void (*)(int, const char *))c->log->method)(level, text);
}

/* Hands a new native exception to the managed callback of its class, then logs it at WARNING. */
static void fail(Core *c, int cls, const char *fmt, ...) {
  char text[512];
  va_list ap;
  NativeException *e = malloc(sizeof *e);
  va_start(ap, fmt);
  vsnprintf(text, sizeof text, fmt, ap);
  va_end(ap);
  if (e) {
    e->cls = cls;
    e->message = strdup(text);
    if (exception_callbacks[cls]) exception_callbacks[cls](e);
  }
  log_message(c, LOG_WARNING, "%s", text);
}

static void *alloc(Core *c, size_t size) {
  void *p = calloc(1, size);
  if (!p) fail(c, EX_MEMORY_ALLOCATION, "out of memory");
  return p;
}

static int vec_push(Core *c, Vec *v, void *item) {
  void **grown = realloc(v->v, (v->n + 1) * sizeof *grown);
  if (!grown) {
    fail(c, EX_MEMORY_ALLOCATION, "out of memory");
    return 0;
  }
  v->v = grown;
  v->v[v->n++] = item;
  return 1;
}

static void vec_remove(Vec *v, void *item) {
  for (int i = 0; i < v->n; i++) {
    if (v->v[i] == item) {
      memmove(v->v + i, v->v + i + 1, (v->n - i - 1) * sizeof *v->v);
      v->n--;
      return;
    }
  }
}

/* Listener lists are walked over a copy: a Closing handler unregisters itself during the walk. */
static Vec vec_copy(Vec *v) {
  Vec copy = { malloc((v->n + 1) * sizeof *v->v), 0 };
  if (copy.v) {
    memcpy(copy.v, v->v, v->n * sizeof *v->v);
    copy.n = v->n;
  }
  return copy;
}

static void close_listeners(Vec *v) {
  Vec copy = vec_copy(v);
  for (int i = 0; i < copy.n; i++) {
    Listener *l = copy.v[i];
    if (l->closing) l->closing();
  }
  free(copy.v);
}

static char *copy_string(const char *s) { return s ? strdup(s) : NULL; }

void SWIGRegisterExceptionCallbacks_PRINORA_WrapDotNet(void (*cytefen)(void *), void (*core_init)(void *),
    void (*enumeration)(void *), void (*device)(void *), void (*device_feature)(void *),
    void (*feature)(void *), void (*internal)(void *), void (*license)(void *),
    void (*memory)(void *), void (*parameter)(void *)) {
  void (*all[EX_COUNT])(void *) = { cytefen, core_init, enumeration, device, device_feature,
                                    feature, internal, license, memory, parameter };
  memcpy(exception_callbacks, all, sizeof all);
}

/* ---- exceptions ---- */

char *CSharp_CyteFenException_getErrorMessage(NativeException *e) { return e ? copy_string(e->message) : NULL; }

void CSharp_delete_CyteFenException(NativeException *e) {
  if (!e) return;
  free(e->message);
  free(e);
}

#define EXCEPTION_CLASS(NAME) \
  void CSharp_delete_##NAME(NativeException *e) { CSharp_delete_CyteFenException(e); } \
  void *CSharp_##NAME##Upcast(void *e) { return e; }

EXCEPTION_CLASS(CoreInitializationException)
EXCEPTION_CLASS(DeviceEnumerationFailedException)
EXCEPTION_CLASS(DeviceErrorException)
EXCEPTION_CLASS(DeviceFeatureUnavailableException)
EXCEPTION_CLASS(FeatureUnavailableException)
EXCEPTION_CLASS(InternalException)
EXCEPTION_CLASS(InvalidOrMissingLicenseException)
EXCEPTION_CLASS(MemoryAllocationException)
EXCEPTION_CLASS(ParameterErrorException)

/* ---- director classes: a deleted listener is kept, its callbacks dropped ---- */

#define DIRECTOR_CLASS(NAME) \
  Listener *CSharp_new_##NAME(void) { return alloc(NULL, sizeof(Listener)); } \
  void CSharp_delete_##NAME(Listener *l) { if (l) l->method = l->closing = NULL; } \
  void CSharp_##NAME##_director_connect(Listener *l, Callback method, Callback closing) { \
    if (l) { l->method = method; l->closing = closing; } } \
  void CSharp_##NAME##_Closing(Listener *l) { if (l && l->closing) l->closing(); } \
  void CSharp_##NAME##_ClosingSwigExplicit##NAME(Listener *l) { (void)l; }

DIRECTOR_CLASS(DeviceStateListenerInternal)
DIRECTOR_CLASS(ItemStateListenerInternal)
DIRECTOR_CLASS(AcquisitionStateListenerInternal)
DIRECTOR_CLASS(LiveListenerInternal)

Listener *CSharp_new_LogListenerInternal(void) { return alloc(NULL, sizeof(Listener)); }
void CSharp_delete_LogListenerInternal(Listener *l) { if (l) l->method = NULL; }
void CSharp_LogListenerInternal_director_connect(Listener *l, Callback method) { if (l) l->method = method; }

void CSharp_LogListenerInternal_ShowMessage(Listener *l, int level, const char *message) {
  if (l && l->method) ((void (*)(int, const char *))l->method)(level, message);
}

void CSharp_DeviceStateListenerInternal_StateChanged(Listener *l, const char *id, int state) {
  if (l && l->method) ((void (*)(const char *, int))l->method)(id, state);
}
void CSharp_DeviceStateListenerInternal_StateChangedSwigExplicitDeviceStateListenerInternal(Listener *l, const char *id, int state) {
  (void)l; (void)id; (void)state;
}

void CSharp_ItemStateListenerInternal_StateChanged(Listener *l, BiometricItems *items) {
  if (l && l->method) ((void (*)(BiometricItems *))l->method)(items);
}
void CSharp_ItemStateListenerInternal_StateChangedSwigExplicitItemStateListenerInternal(Listener *l, BiometricItems *items) {
  (void)l; (void)items;
}

void CSharp_AcquisitionStateListenerInternal_StateChanged(Listener *l, int state) {
  if (l && l->method) ((void (*)(int))l->method)(state);
}
void CSharp_AcquisitionStateListenerInternal_StateChangedSwigExplicitAcquisitionStateListenerInternal(Listener *l, int state) {
  (void)l; (void)state;
}

void CSharp_LiveListenerInternal_Live(Listener *l, Desc *desc, Image *image, LiveData *live) {
  if (l && l->method) ((void (*)(Desc *, Image *, LiveData *))l->method)(desc, image, live);
}
void CSharp_LiveListenerInternal_LiveSwigExplicitLiveListenerInternal(Listener *l, Desc *desc, Image *image, LiveData *live) {
  (void)l; (void)desc; (void)image; (void)live;
}

/* ---- core: parameters and devices ---- */

static Param *find_param(Core *c, const char *name) {
  for (int i = 0; name && i < c->params.n; i++) {
    Param *p = c->params.v[i];
    if (!strcmp(p->name, name)) return p;
  }
  return NULL;
}

static void set_param(Core *c, const char *name, const char *value) {
  Param *p = find_param(c, name);
  if (p) {
    free(p->value);
    p->value = strdup(value ? value : "");
    return;
  }
  if (!(p = alloc(c, sizeof *p))) return;
  p->name = strdup(name);
  p->value = strdup(value ? value : "");
  vec_push(c, &c->params, p);
}

/* Walks the comma-separated IDs of STUB/DEVICES: with id, tells whether it is listed; with name,
   copies the ID at index into it; with neither, counts them. */
static int scan_devices(Core *c, const char *id, int index, char **name) {
  Param *p = find_param(c, "STUB/DEVICES");
  const char *s = p ? p->value : "";
  int n = 0;
  while (*s) {
    size_t len = strcspn(s, ",");
    if (len > 0) {
      if (id && strlen(id) == len && !strncmp(s, id, len)) return 1;
      if (name && n == index) {
        *name = strndup(s, len);
        return 1;
      }
      n++;
    }
    s += len;
    if (*s == ',') s++;
  }
  return id || name ? 0 : n;
}

static int find_initialized(Core *c, const char *id) {
  for (int i = 0; i < c->initialized.n; i++)
    if (!strcmp(c->initialized.v[i], id)) return i;
  return -1;
}

static int check_device(Core *c, const char *id, int must_be_initialized) {
  if (!id || !scan_devices(c, id, 0, NULL)) {
    fail(c, EX_DEVICE_ENUMERATION_FAILED, "unknown device %s", id ? id : "(null)");
    return 0;
  }
  if (must_be_initialized && find_initialized(c, id) < 0) {
    fail(c, EX_DEVICE_ERROR, "device %s is not initialized", id);
    return 0;
  }
  return 1;
}

static void notify_device(Core *c, const char *id, int state) {
  Vec copy = vec_copy(&c->device_listeners);
  for (int i = 0; i < copy.n; i++) CSharp_DeviceStateListenerInternal_StateChanged(copy.v[i], id, state);
  free(copy.v);
}

Core *CSharp_new_CoreInternal(Listener *log, int level, const char *block, unsigned int size) {
  Core *c = alloc(NULL, sizeof *c);
  char *text, *line;
  int number = 0;
  if (!c) return NULL;
  c->log = log;
  c->level = level;
  text = block ? strndup(block, size) : strdup("");
  for (line = text; line && *line; ) {
    char *end = strchr(line, '\n'), *eq;
    if (end) *end = '\0';
    number++;
    line[strcspn(line, "\r")] = '\0';
    if (strspn(line, " \t") != strlen(line)) {
      if (!(eq = strchr(line, '='))) {
        fail(c, EX_CORE_INITIALIZATION, "invalid configuration line %d", number);
        free(text);
        return NULL;
      }
      *eq = '\0';
      set_param(c, line, eq + 1);
    }
    line = end ? end + 1 : NULL;
  }
  free(text);
  log_message(c, LOG_INFORMATION, "core started");
  return c;
}

/* Kept: acquisitions still point at their core. */
void CSharp_delete_CoreInternal(Core *c) { (void)c; }

void CSharp_CoreInternal_SetParameter(Core *c, const char *name, const char *value) {
  if (!c) return;
  if (!name || !*name) {
    fail(c, EX_PARAMETER_ERROR, "empty parameter name");
    return;
  }
  set_param(c, name, value);
}

char *CSharp_CoreInternal_GetParameter(Core *c, const char *name) {
  Param *p;
  if (!c) return NULL;
  if (!(p = find_param(c, name))) {
    fail(c, EX_PARAMETER_ERROR, "unknown parameter %s", name ? name : "(null)");
    return NULL;
  }
  return strdup(p->value);
}

int CSharp_CoreInternal_HasParameter(Core *c, const char *name) { return c && find_param(c, name) != NULL; }

int CSharp_CoreInternal_GetNbDevice(Core *c) { return c ? scan_devices(c, NULL, -1, NULL) : 0; }

char *CSharp_CoreInternal_GetDeviceNameFromIndex(Core *c, int index) {
  char *name = NULL;
  if (c) scan_devices(c, NULL, index, &name);
  return name;
}

void CSharp_CoreInternal_RegisterDeviceStateListener(Core *c, Listener *l) {
  if (c && l) vec_push(c, &c->device_listeners, l);
}

void CSharp_CoreInternal_UnregisterDeviceStateListener(Core *c, Listener *l) {
  if (c) vec_remove(&c->device_listeners, l);
}

void CSharp_CoreInternal_InitializeDevice(Core *c, const char *id) {
  if (!c || !check_device(c, id, 0)) return;
  if (find_initialized(c, id) < 0 && !vec_push(c, &c->initialized, strdup(id))) return;
  log_message(c, LOG_INFORMATION, "device %s initialized", id);
  notify_device(c, id, DEVICE_CONNECTED);
}

void CSharp_CoreInternal_CloseDevice(Core *c, const char *id) {
  char *name;
  if (!c || !check_device(c, id, 1)) return;
  name = c->initialized.v[find_initialized(c, id)];
  vec_remove(&c->initialized, name);
  free(name);
  log_message(c, LOG_INFORMATION, "device %s closed", id);
  notify_device(c, id, DEVICE_DISCONNECTED);
}

void CSharp_CoreInternal_ForceDeviceCalibration(Core *c, const char *id) {
  if (!c || !check_device(c, id, 1)) return;
  log_message(c, LOG_INFORMATION, "device %s calibrated", id);
  notify_device(c, id, DEVICE_CONNECTED);
}

void CSharp_CoreInternal_SetDeviceUI(Core *c, const char *id, const char *command) {
  if (!c || !check_device(c, id, 1)) return;
  if (!command || !*command) {
    fail(c, EX_PARAMETER_ERROR, "empty UI command for device %s", id);
    return;
  }
  log_message(c, LOG_INFORMATION, "device %s UI: %s", id, command);
}

void CSharp_AcquisitionInternal_Close(Acq *a);

void CSharp_CoreInternal_Close(Core *c) {
  if (!c) return;
  close_listeners(&c->device_listeners);
  for (int i = 0; i < c->acquisitions.n; i++) CSharp_AcquisitionInternal_Close(c->acquisitions.v[i]);
  log_message(c, LOG_INFORMATION, "core closed");
}

/* ---- descriptors ---- */

static int valid_item(int item) { return item >= 0 && item < NB_ITEMS; }

/* Whether an acquisition type activates an item (flat and rolled fingers go left thumb to little,
   then right thumb to little; palms follow, then both hands). */
static int type_has(int type, int item) {
  int flat = item < 10, finger = item % 5, right = item % 10 >= 5;
  switch (type) {
  case 0: return flat && right && finger;  /* SLAP_RIGHT_FOUR */
  case 1: return flat && !right && finger; /* SLAP_LEFT_FOUR */
  case 2: return flat && finger == 0;      /* SLAP_BOTH_THUMBS */
  case 3: return flat && finger == 1;      /* SLAP_BOTH_FOREFINGERS */
  case 4: return flat && finger;           /* SLAP_BOTH_NO_THUMBS */
  case 5: return flat;                     /* SLAP_ALL */
  case 6: return item >= 10 && item < 20;  /* ROLLED_ALL */
  case 7: return item < 20;                /* SLAP_ROLLED_ALL */
  case 8: case 9: return item < 28;        /* SLAP_ROLLED_PALM_ALL, SLAP_ROLLED_PALM_STANDARD */
  case 10: return item == 28 || item == 29; /* HAND */
  }
  return 0;
}

Desc *CSharp_new_AcquisitionDescriptor__SWIG_0(void) { return alloc(NULL, sizeof(Desc)); }

Desc *CSharp_new_AcquisitionDescriptor__SWIG_1(Desc *other) {
  Desc *d;
  if (!other) {
    fail(NULL, EX_PARAMETER_ERROR, "descriptor is null");
    return NULL;
  }
  if ((d = alloc(NULL, sizeof *d))) *d = *other;
  return d;
}

Desc *CSharp_new_AcquisitionDescriptor__SWIG_2(int type) {
  Desc *d = alloc(NULL, sizeof *d);
  for (int i = 0; d && i < NB_ITEMS; i++) d->on[i] = type_has(type, i);
  return d;
}

void CSharp_delete_AcquisitionDescriptor(Desc *d) { free(d); }

void CSharp_AcquisitionDescriptor_SetItemActivation(Desc *d, int item, int on) {
  if (d && valid_item(item)) d->on[item] = on != 0;
}

int CSharp_AcquisitionDescriptor_IsActivated(Desc *d, int item) { return d && valid_item(item) && d->on[item]; }

/* ---- groups: both flat forefingers, right four, left four, both thumbs, then one group for each
   rolled finger, palm and hand (items 10 to 29) ---- */

static int group_items(int g, int *items) {
  static const int flat[4][4] = { { 1, 6 }, { 6, 7, 8, 9 }, { 1, 2, 3, 4 }, { 0, 5 } };
  static const int count[4] = { 2, 4, 4, 2 };
  if (g < 4) {
    memcpy(items, flat[g], count[g] * sizeof *items);
    return count[g];
  }
  items[0] = g + 6;
  return 1;
}

static int group_prompt(int g) {
  static const int flat[4] = { WAITING_SLAP_FOREFINGERS, WAITING_RIGHT_SLAP, WAITING_LEFT_SLAP, WAITING_SLAP_THUMBS };
  int item = g + 6;
  if (g < 4) return flat[g];
  if (item < 20) return WAITING_ROLLED_LEFT_THUMB + (item - 10) % 5 * 2 + (item - 10) / 5;
  return item - 4; /* WAITING_PALM_... and WAITING_HAND_... follow the items' order */
}

static int is_rolled(int g) { return g >= 4 && g + 6 < 20; }

static void group_size(int g, int *w, int *h) {
  int item = g + 6;
  *w = g == 1 || g == 2 || item >= 20 ? 640 : 320;
  *h = g < 4 ? 400 : item < 20 ? 320 : item < 28 ? 640 : 800;
}

/* The forefingers' group stands in for both slaps when they are the only flat fingers activated. */
static int forefingers_only(const Desc *d) {
  int any = 0;
  for (int i = 0; i < 10; i++) {
    if (!d->on[i]) continue;
    if (i != 1 && i != 6) return 0;
    any = 1;
  }
  return any;
}

static int in_plan(Acq *a, int g) {
  int items[4], n = group_items(g, items);
  if (g < 3 && forefingers_only(&a->desc) != (g == 0)) return 0;
  for (int k = 0; k < n; k++)
    if (a->desc.on[items[k]]) return 1;
  return 0;
}

static int next_group(Acq *a) {
  for (int g = 0; g < NB_GROUPS; g++) {
    int items[4], n = group_items(g, items);
    if (!in_plan(a, g)) continue;
    for (int k = 0; k < n; k++)
      if (a->items[items[k]] == UNACQUIRED || a->items[items[k]] == KO_BYPASSABLE) return g;
  }
  return -1;
}

/* ---- images ---- */

static Image *new_image(Core *c, int w, int h, const Desc *desc) {
  Image *img = alloc(c, sizeof *img);
  if (!img) return NULL;
  img->w = w;
  img->h = h;
  img->pix = alloc(c, (size_t)w * h);
  img->desc = img->pix ? alloc(c, sizeof *img->desc) : NULL;
  if (!img->desc) {
    free(img->pix);
    free(img);
    return NULL;
  }
  if (desc) *img->desc = *desc;
  memset(img->pix, 255, (size_t)w * h);
  return img;
}

static int contrast(int item, int take) {
  int c = 100 + item * 41 % 90 + 60 * take;
  return c > 250 ? 250 : c;
}

/* Draws each item of desc in its own box of the group's image: a dark ridge pattern on white.
   too_high draws it a quarter of the height higher, stretched widens it sideways. */
static Image *render(Core *c, int g, const Desc *desc, int take, int too_high, int stretched) {
  int items[4], n = group_items(g, items), w, h;
  Image *img;
  group_size(g, &w, &h);
  if (!(img = new_image(c, w, h, desc))) return NULL;
  for (int k = 0; k < n; k++) {
    double cx = (k + 0.5) * w / n, cy = h / 2.0 - (too_high ? h / 4 : 0);
    double rx = 0.4 * w / n * (stretched ? 1.6 : 1), ry = 0.4 * h;
    int dark = contrast(items[k], take);
    if (!desc->on[items[k]]) continue;
    for (int y = 0; y < h; y++) {
      for (int x = 0; x < w; x++) {
        double u = (x - cx) / rx, v = (y - cy) / ry;
        double wave = (1 + sin(hypot((x - cx) / (stretched ? 1.6 : 1), y - cy) / 2.5)) / 2;
        int value = 255 - (int)(dark * (1 + wave) / 2);
        if (u * u + v * v <= 1 && value < img->pix[y * w + x]) img->pix[y * w + x] = (unsigned char)value;
      }
    }
  }
  return img;
}

static Image *copy_image(Core *c, Image *src) {
  Image *img = new_image(c, src->w, src->h, src->desc);
  if (img) memcpy(img->pix, src->pix, (size_t)src->w * src->h);
  return img;
}

static void put16(unsigned char *p, int v) { p[0] = v >> 8; p[1] = v; }
static void put32(unsigned char *p, long v) { put16(p, v >> 16); put16(p + 2, v); }

/* ISO_19794_4_2005: a finger image record header, uncompressed 8-bit pixels at 500 dpi. WSQ: no
   codec here, only the WSQ markers around a comment with the size and the raw pixels. */
static void make_as(Image *img, int format) {
  size_t pixels = (size_t)img->w * img->h, head;
  unsigned char *out;
  char comment[64];
  int len = snprintf(comment, sizeof comment, "WIDTH %d HEIGHT %d", img->w, img->h);
  head = format == FORMAT_WSQ ? 6 + len : 46;
  if (!(out = alloc(NULL, head + pixels + (format == FORMAT_WSQ ? 2 : 0)))) return;
  if (format == FORMAT_WSQ) {
    out[0] = 0xFF; out[1] = 0xA0; out[2] = 0xFF; out[3] = 0xA8;
    put16(out + 4, len + 2);
    memcpy(out + 6, comment, len);
    out[head + pixels] = 0xFF; out[head + pixels + 1] = 0xA1;
    img->as_size[format] = head + pixels + 2;
  } else {
    memcpy(out, "FIR\0 10\0", 8);
    put16(out + 8, (head + pixels) >> 32); put32(out + 10, head + pixels);
    out[18] = 1;   /* one finger */
    out[19] = 1;   /* scale in pixels per inch */
    put16(out + 20, 500); put16(out + 22, 500); put16(out + 24, 500); put16(out + 26, 500);
    out[28] = 8;   /* bits per pixel */
    out[29] = 0;   /* uncompressed */
    put32(out + 32, 14 + pixels);
    out[37] = 1;   /* one view */
    out[38] = 1;   /* view number */
    put16(out + 41, img->w); put16(out + 43, img->h);
    img->as_size[format] = head + pixels;
  }
  memcpy(out + head, img->pix, pixels);
  img->as[format] = out;
}

Image *CSharp_new_Image(Image *src) { return src ? copy_image(NULL, src) : NULL; }

/* The descriptor is kept: a wrapper from GetAcquisitionDescriptor may still point at it. */
void CSharp_delete_Image(Image *img) {
  if (!img) return;
  free(img->pix);
  free(img->as[0]);
  free(img->as[1]);
  free(img);
}

unsigned char *CSharp_Image_GetPixels(Image *img) { return img ? img->pix : NULL; }
unsigned int CSharp_Image_GetWidth(Image *img) { return img ? img->w : 0; }
unsigned int CSharp_Image_GetHeight(Image *img) { return img ? img->h : 0; }
int CSharp_Image_GetPixelFormat(Image *img) { (void)img; return 0; /* GRAY_8 */ }
unsigned int CSharp_Image_GetBitsPerPixel(Image *img) { return img ? 8 : 0; }
float CSharp_Image_GetResolution(Image *img) { return img ? 500.0f : 0; }
Desc *CSharp_Image_GetAcquisitionDescriptor(Image *img) { return img ? img->desc : NULL; }

unsigned char *CSharp_Image_GetAs(Image *img, int format) {
  if (!img || (format != FORMAT_WSQ && format != FORMAT_ISO_19794_4_2005)) return NULL;
  if (!img->as[format]) make_as(img, format);
  return img->as[format];
}

unsigned int CSharp_Image_GetAsSize(Image *img, int format) {
  return CSharp_Image_GetAs(img, format) ? img->as_size[format] : 0;
}

/* ---- captures and templates ---- */

static int iso_position(int item) { return item % 10 < 5 ? item % 10 + 6 : item % 10 - 4; }

static void make_templates(Capture *cap, int item) {
  Image *seg = cap->seg[item];
  unsigned char *iso = alloc(NULL, 30), *own = alloc(NULL, 6 + 256);
  if (iso) {
    memcpy(iso, "FMR\0 20\0", 8);
    put32(iso + 8, 30);
    put16(iso + 14, seg->w); put16(iso + 16, seg->h);
    put16(iso + 18, 197); put16(iso + 20, 197); /* 500 dpi in pixels per centimetre */
    iso[22] = 1;                   /* one finger view */
    iso[24] = iso_position(item);
    iso[25] = item >= 10;          /* impression: 0 flat, 1 rolled */
    iso[26] = cap->quality[item];  /* then no minutiae and no extended data */
    cap->tpl[item][TEMPLATE_ISO_19794_2_2005] = iso;
    cap->tpl_size[item][TEMPLATE_ISO_19794_2_2005] = 30;
  }
  if (own) {
    own[0] = item;
    own[1] = cap->quality[item];
    put16(own + 2, seg->w); put16(own + 4, seg->h);
    for (int by = 0; by < 16; by++) {
      for (int bx = 0; bx < 16; bx++) {
        long sum = 0, count = 0;
        for (int y = by * seg->h / 16; y < (by + 1) * seg->h / 16; y++)
          for (int x = bx * seg->w / 16; x < (bx + 1) * seg->w / 16; x++, count++) sum += seg->pix[y * seg->w + x];
        own[6 + by * 16 + bx] = count ? sum / count : 255;
      }
    }
    cap->tpl[item][TEMPLATE_PROPRIETARY] = own;
    cap->tpl_size[item][TEMPLATE_PROPRIETARY] = 6 + 256;
  }
}

/* Captures the items that are IN_PROCESS; each is cut out of its box and rated from its contrast. */
static Capture *make_capture(Acq *a, int g) {
  int items[4], n = group_items(g, items);
  Capture *cap = alloc(a->core, sizeof *cap);
  if (!cap) return NULL;
  cap->group = g;
  cap->lowest = 100;
  for (int k = 0; k < n; k++) cap->desc.on[items[k]] = a->items[items[k]] == IN_PROCESS;
  if (!(cap->img = render(a->core, g, &cap->desc, a->takes[g]++, 0, 0))) return NULL;
  for (int k = 0; k < n; k++) {
    int item = items[k], bw = cap->img->w / n, lo = 255, hi = 0;
    Desc one = { { 0 } };
    Image *seg;
    if (!cap->desc.on[item]) continue;
    one.on[item] = 1;
    if (!(seg = new_image(a->core, bw, cap->img->h, &one))) return NULL;
    for (int y = 0; y < seg->h; y++) memcpy(seg->pix + y * bw, cap->img->pix + y * cap->img->w + k * bw, bw);
    for (int i = 0; i < bw * seg->h; i++) {
      if (seg->pix[i] < lo) lo = seg->pix[i];
      if (seg->pix[i] > hi) hi = seg->pix[i];
    }
    cap->seg[item] = seg;
    cap->quality[item] = hi > lo ? (hi - lo) * 100 / 255 : 0;
    if (cap->quality[item] < cap->lowest) cap->lowest = cap->quality[item];
    if (item < 20) make_templates(cap, item);
  }
  return cap;
}

static int holds(Capture *cap, const Desc *d) {
  for (int i = 0; i < NB_ITEMS; i++)
    if (cap->desc.on[i] && d->on[i]) return 1;
  return 0;
}

/* The captures holding an item of d, in the order taken, or for each group the one whose lowest
   item quality is highest (the later on a tie): returns the one at index and counts them. */
static Capture *select_capture(Acq *a, const Desc *d, int best, int index, int *count) {
  int n = 0;
  for (int g = 0; g < (best ? NB_GROUPS : 1); g++) {
    Capture *chosen = NULL;
    for (int k = 0; k < a->captures.n; k++) {
      Capture *cap = a->captures.v[k];
      if (!holds(cap, d) || (best && cap->group != g)) continue;
      if (best && (!chosen || cap->lowest >= chosen->lowest)) chosen = cap;
      if (!best && n++ == index) return cap;
    }
    if (chosen && n++ == index) return chosen;
  }
  if (count) *count = n;
  return NULL;
}

static int count_captures(Acq *a, const Desc *d, int best) {
  int n = 0;
  if (!a) return 0;
  if (!d) {
    fail(a->core, EX_PARAMETER_ERROR, "descriptor is null");
    return 0;
  }
  select_capture(a, d, best, -1, &n);
  return n;
}

static BiometricData *capture_at(Acq *a, const Desc *d, int best, int index) {
  Capture *cap;
  BiometricData *data;
  if (!a) return NULL;
  if (!d) {
    fail(a->core, EX_PARAMETER_ERROR, "descriptor is null");
    return NULL;
  }
  if (!(cap = select_capture(a, d, best, index, NULL)) || !(data = alloc(a->core, sizeof *data))) return NULL;
  data->cap = cap;
  return data;
}

int CSharp_AcquisitionInternal_HasCaptures(Acq *a, Desc *d) { return count_captures(a, d, 0) > 0; }
int CSharp_AcquisitionInternal_GetNbBestCaptures(Acq *a, Desc *d) { return count_captures(a, d, 1); }
int CSharp_AcquisitionInternal_GetNbAllCaptures(Acq *a, Desc *d) { return count_captures(a, d, 0); }
BiometricData *CSharp_AcquisitionInternal_GetBestCaptureFromIndex(Acq *a, Desc *d, int i) { return capture_at(a, d, 1, i); }
BiometricData *CSharp_AcquisitionInternal_GetAllCaptureFromIndex(Acq *a, Desc *d, int i) { return capture_at(a, d, 0, i); }

/* Deleting a BiometricData frees that object, not the capture. */
void CSharp_delete_BiometricData(BiometricData *data) { free(data); }

static int has_item(BiometricData *data, int item) { return data && valid_item(item) && data->cap->desc.on[item]; }
static int has_template(BiometricData *data, int item, int format) {
  return has_item(data, item) && (format == 0 || format == 1) && data->cap->tpl[item][format];
}

Image *CSharp_BiometricData_GetImage(BiometricData *data) { return data ? data->cap->img : NULL; }
int CSharp_BiometricData_HasImage(BiometricData *data) { return data && data->cap->img; }
Desc *CSharp_BiometricData_GetDescriptor(BiometricData *data) { return data ? &data->cap->desc : NULL; }
int CSharp_BiometricData_HasSegmentedImage(BiometricData *data, int item) { return has_item(data, item); }
Image *CSharp_BiometricData_GetSegmentedImage(BiometricData *data, int item) { return has_item(data, item) ? data->cap->seg[item] : NULL; }
int CSharp_BiometricData_HasTemplate(BiometricData *data, int item, int format) { return has_template(data, item, format); }
unsigned char *CSharp_BiometricData_GetTemplate(BiometricData *data, int item, int format) {
  return has_template(data, item, format) ? data->cap->tpl[item][format] : NULL;
}
unsigned int CSharp_BiometricData_GetTemplateSize(BiometricData *data, int item, int format) {
  return has_template(data, item, format) ? data->cap->tpl_size[item][format] : 0;
}

/* ---- live frames ---- */

/* Kept: the live listeners get them as wrappers that do not own them. */
void CSharp_delete_LiveData(LiveData *live) { (void)live; }
int CSharp_LiveData_GetPlacementInformation(LiveData *live) { return live ? live->placement : 0; }
int CSharp_LiveData_IsTooStretched(LiveData *live) { return live && live->stretched; }
int CSharp_LiveData_HasErrorMask(LiveData *live) { return live && live->mask; }
Image *CSharp_LiveData_GetErrorMask(LiveData *live) { return live && live->mask ? copy_image(NULL, live->mask) : NULL; }

/* Two frames of the group: the first drawn too high (a rolled finger: stretched), then centred. */
static void send_live(Acq *a, int g) {
  Desc *shown = alloc(a->core, sizeof *shown);
  int items[4], n = group_items(g, items);
  if (!shown) return;
  for (int k = 0; k < n; k++) shown->on[items[k]] = a->items[items[k]] == IN_ACQUISITION;
  for (int frame = 0; frame < 2; frame++) {
    int too_high = frame == 0 && !is_rolled(g), stretched = frame == 0 && is_rolled(g);
    Image *img = render(a->core, g, shown, a->takes[g], too_high, stretched);
    LiveData *live = alloc(a->core, sizeof *live);
    Vec copy;
    if (!img || !live) return;
    live->placement = too_high ? PLACEMENT_TOO_HIGH : PLACEMENT_OK;
    live->stretched = stretched;
    if (too_high && (live->mask = new_image(a->core, img->w, img->h, shown))) {
      for (int i = 0; i < img->w * img->h; i++) live->mask->pix[i] = i / img->w < img->h / 4 && img->pix[i] < 255 ? 255 : 0;
    }
    if (a->closed) return;
    copy = vec_copy(&a->live_listeners);
    for (int i = 0; i < copy.n; i++) CSharp_LiveListenerInternal_Live(copy.v[i], shown, img, live);
    free(copy.v);
  }
}

/* ---- acquisitions ---- */

/* Kept: a BiometricItems reaches the listeners only for the length of their call. */
void CSharp_delete_BiometricItems(BiometricItems *items) { (void)items; }
int CSharp_BiometricItems_IsModified(BiometricItems *items, int item) { return items && valid_item(item) && items->modified[item]; }
unsigned int CSharp_BiometricItems_GetNbItems(BiometricItems *items) { return items ? NB_ITEMS : 0; }
int CSharp_BiometricItems_GetNewState(BiometricItems *items, int item) { return items && valid_item(item) ? items->state[item] : 0; }

static void set_state(Acq *a, int state, int info) {
  Vec copy;
  a->info = info;
  if (a->state == state) return;
  a->state = state;
  log_message(a->core, LOG_DEBUG, "acquisition state %d", state);
  if (a->closed) return;
  copy = vec_copy(&a->state_listeners);
  for (int i = 0; i < copy.n; i++) CSharp_AcquisitionStateListenerInternal_StateChanged(copy.v[i], state);
  free(copy.v);
}

/* Tells the item-state listeners once about every item whose state differs from old. */
static void notify_items(Acq *a, const int *old) {
  BiometricItems items;
  int changed = 0;
  Vec copy;
  for (int i = 0; i < NB_ITEMS; i++) {
    items.state[i] = a->items[i];
    items.modified[i] = old[i] != a->items[i];
    changed |= items.modified[i];
  }
  if (!changed || a->closed) return;
  copy = vec_copy(&a->item_listeners);
  for (int i = 0; i < copy.n; i++) CSharp_ItemStateListenerInternal_StateChanged(copy.v[i], &items);
  free(copy.v);
}

/* After a capture or a bypass: a KO item waits for an action, else the next group, else done. */
static void move_on(Acq *a) {
  int g = next_group(a);
  for (int i = 0; i < NB_ITEMS; i++) {
    if (a->items[i] == KO_BYPASSABLE) {
      set_state(a, WAITING_FOR_ACTION, CONTROL_LOW_QUALITY);
      return;
    }
  }
  if (g >= 0) set_state(a, WAITING_FOR_ACTION, group_prompt(g));
  else set_state(a, COMPLETED, ACQUISITION_COMPLETED);
}

Acq *CSharp_CoreInternal_CreateAcquisition(Core *c, Desc *d, const char *id) {
  Acq *a;
  if (!c) return NULL;
  if (!d) {
    fail(c, EX_PARAMETER_ERROR, "descriptor is null");
    return NULL;
  }
  if ((id && !check_device(c, id, 1)) || !(a = alloc(c, sizeof *a))) return NULL;
  a->core = c;
  a->device = copy_string(id);
  a->desc = *d;
  a->group = -1;
  for (int i = 0; i < NB_ITEMS; i++) a->items[i] = d->on[i] ? UNACQUIRED : OUT_OF_SCENARIO;
  return vec_push(c, &c->acquisitions, a) ? a : NULL;
}

/* Kept: the core closes every acquisition it made. */
void CSharp_delete_AcquisitionInternal(Acq *a) { (void)a; }

void CSharp_AcquisitionInternal_Close(Acq *a) {
  if (!a || a->closed) return;
  a->closed = 1;
  close_listeners(&a->item_listeners);
  close_listeners(&a->state_listeners);
  close_listeners(&a->live_listeners);
}

void CSharp_AcquisitionInternal_RegisterItemStateListener(Acq *a, Listener *l) { if (a && l) vec_push(a->core, &a->item_listeners, l); }
void CSharp_AcquisitionInternal_UnregisterItemStateListener(Acq *a, Listener *l) { if (a) vec_remove(&a->item_listeners, l); }
void CSharp_AcquisitionInternal_RegisterAcquisitionStateListener(Acq *a, Listener *l) { if (a && l) vec_push(a->core, &a->state_listeners, l); }
void CSharp_AcquisitionInternal_UnregisterAcquisitionStateListener(Acq *a, Listener *l) { if (a) vec_remove(&a->state_listeners, l); }
void CSharp_AcquisitionInternal_RegisterLiveListener(Acq *a, Listener *l) { if (a && l) vec_push(a->core, &a->live_listeners, l); }
void CSharp_AcquisitionInternal_UnregisterLiveListener(Acq *a, Listener *l) { if (a) vec_remove(&a->live_listeners, l); }

void CSharp_AcquisitionInternal_StartOrContinue(Acq *a) {
  int old[NB_ITEMS], items[4], n, g;
  if (!a) return;
  if (!a->device) {
    fail(a->core, EX_DEVICE_ERROR, "the acquisition has no capture device");
    return;
  }
  if (!check_device(a->core, a->device, 1)) return;
  if (a->state == COMPLETED || a->state == ABORTED) {
    fail(a->core, EX_FEATURE_UNAVAILABLE, "the acquisition is over");
    return;
  }
  if ((g = next_group(a)) < 0) {
    set_state(a, COMPLETED, ACQUISITION_COMPLETED);
    return;
  }
  memcpy(old, a->items, sizeof old);
  a->group = g;
  n = group_items(g, items);
  for (int k = 0; k < n; k++) {
    int s = a->items[items[k]];
    if (s != OUT_OF_SCENARIO && s != UNAVAILABLE_PERMANENTLY && s != UNAVAILABLE_TEMPORARLY) a->items[items[k]] = IN_ACQUISITION;
  }
  notify_items(a, old);
  set_state(a, CAPTURING_DATA, group_prompt(g));
  send_live(a, g);
}

void CSharp_AcquisitionInternal_CaptureImage(Acq *a) {
  int old[NB_ITEMS], threshold;
  Param *p;
  Capture *cap;
  if (!a) return;
  if (a->state != CAPTURING_DATA) {
    fail(a->core, EX_FEATURE_UNAVAILABLE, "no capture in progress");
    return;
  }
  memcpy(old, a->items, sizeof old);
  for (int i = 0; i < NB_ITEMS; i++)
    if (a->items[i] == IN_ACQUISITION) a->items[i] = IN_PROCESS;
  notify_items(a, old);
  set_state(a, PROCESSING, ACQUISITION_PROCESSING);
  if (!(cap = make_capture(a, a->group)) || !vec_push(a->core, &a->captures, cap)) return;
  p = find_param(a->core, "OPTION/TOOLS_QUALITY");
  threshold = p ? atoi(p->value) : 0;
  memcpy(old, a->items, sizeof old);
  for (int i = 0; i < NB_ITEMS; i++)
    if (cap->desc.on[i]) a->items[i] = cap->quality[i] >= threshold ? ITEM_OK : KO_BYPASSABLE;
  notify_items(a, old);
  move_on(a);
}

void CSharp_AcquisitionInternal_BypassControls(Acq *a, Desc *d) {
  int old[NB_ITEMS];
  if (!a) return;
  if (!d) {
    fail(a->core, EX_PARAMETER_ERROR, "descriptor is null");
    return;
  }
  memcpy(old, a->items, sizeof old);
  for (int i = 0; i < NB_ITEMS; i++)
    if (d->on[i] && a->items[i] == KO_BYPASSABLE) a->items[i] = KO_BYPASSED;
  notify_items(a, old);
  if (a->info == CONTROL_LOW_QUALITY) move_on(a);
}

void CSharp_AcquisitionInternal_Abort(Acq *a) {
  int old[NB_ITEMS];
  if (!a) return;
  memcpy(old, a->items, sizeof old);
  for (int i = 0; i < NB_ITEMS; i++)
    if (a->items[i] == IN_ACQUISITION || a->items[i] == IN_PROCESS) a->items[i] = UNACQUIRED;
  notify_items(a, old);
  set_state(a, ABORTED, ACQUISITION_ABORTED);
}

static int in_scenario(Acq *a, int item) {
  if (valid_item(item) && a->items[item] != OUT_OF_SCENARIO) return 1;
  fail(a->core, EX_PARAMETER_ERROR, "item %d is out of the scenario", item);
  return 0;
}

void CSharp_AcquisitionInternal_CycleItemState(Acq *a, int item) {
  int old[NB_ITEMS], *s;
  if (!a || !in_scenario(a, item)) return;
  memcpy(old, a->items, sizeof old);
  s = &a->items[item];
  *s = *s == UNACQUIRED ? UNAVAILABLE_TEMPORARLY : *s == UNAVAILABLE_TEMPORARLY ? UNAVAILABLE_PERMANENTLY
     : *s == UNAVAILABLE_PERMANENTLY ? UNACQUIRED : *s;
  notify_items(a, old);
}

static void set_unavailable(Acq *a, int item, int on, int state) {
  int old[NB_ITEMS];
  if (!a || !in_scenario(a, item)) return;
  memcpy(old, a->items, sizeof old);
  if (on) a->items[item] = state;
  else if (a->items[item] == state) a->items[item] = UNACQUIRED;
  notify_items(a, old);
}

void CSharp_AcquisitionInternal_SetItemAsPermanentlyUnavailable(Acq *a, int item, unsigned char on) {
  set_unavailable(a, item, on, UNAVAILABLE_PERMANENTLY);
}

void CSharp_AcquisitionInternal_SetItemAsTemporarlyUnavailable(Acq *a, int item, unsigned char on) {
  set_unavailable(a, item, on, UNAVAILABLE_TEMPORARLY);
}

int CSharp_AcquisitionInternal_GetItemState(Acq *a, int item) { return a && valid_item(item) ? a->items[item] : 0; }
int CSharp_AcquisitionInternal_GetAcquisitionState(Acq *a) { return a ? a->state : 0; }
int CSharp_AcquisitionInternal_GetAcquisitionInformation(Acq *a) { return a ? a->info : 0; }
char *CSharp_AcquisitionInternal_GetDeviceID(Acq *a) { return a ? copy_string(a->device) : NULL; }
Core *CSharp_AcquisitionInternal_GetCore(Acq *a) { return a ? a->core : NULL; }
