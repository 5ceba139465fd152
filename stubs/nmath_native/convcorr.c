/*
 * Stand-in for the vendor library's 1-D convolution and correlation tasks (vsl?Conv*, vsl?Corr*),
 * as the numeric kernel's Convolution and Correlation bind them (VslCorrNative.cs). Every mode is
 * computed directly, in double or double complex accumulators:
 *   convolution  z[k] = sum_j x[j] y[k - j],            k = 0 .. zshape-1;
 *   correlation  z[k] = sum_j x[j] y[k - (xshape-1) + j], k = 0 .. zshape-1 (lag -(xshape-1) first);
 * terms outside x or y count as zero. A stride steps between elements as in BLAS: with a
 * negative stride the pointer is the lowest address and the first element is the last there.
 * The X tasks copy x at creation (the kernel pins it only for that call).
 * Statuses: 0 ok, and the negative codes below.
 */
#include <stdlib.h>
#include <string.h>

enum { OK = 0, BAD_TASK = -2100, BAD_SHAPE = -2101, BAD_MODE = -2102, BAD_STRIDE = -2103,
       WRONG_TASK = -2104, BAD_PRECISION = -2105, NO_MEMORY = -2106 };
enum { S, D, C, Z };        /* element types: float, double, float complex, double complex */
enum { CONV, CORR };

typedef struct {
  int kind, type, mode, precision;
  int nx, ny, nz;
  double *x;                /* X tasks: x as re, im pairs; NULL otherwise */
} task;

static const int parts[] = { 1, 1, 2, 2 };

/* Element i (0-based, BLAS stride rules) of an n-element vector as (re, im). */
static void load(const void *p, int type, int n, int stride, int i, double *re, double *im)
{
  long at = (stride < 0 ? (long)(1 - n) * stride : 0) + (long)i * stride;
  at *= parts[type];
  int single = type == S || type == C;
  *re = single ? ((const float *)p)[at] : ((const double *)p)[at];
  *im = parts[type] == 1 ? 0 : single ? ((const float *)p)[at + 1] : ((const double *)p)[at + 1];
}
static void store(void *p, int type, int n, int stride, int i, double re, double im)
{
  long at = ((stride < 0 ? (long)(1 - n) * stride : 0) + (long)i * stride) * parts[type];
  if (type == S || type == C) {
    ((float *)p)[at] = (float)re;
    if (parts[type] == 2) ((float *)p)[at + 1] = (float)im;
  } else {
    ((double *)p)[at] = re;
    if (parts[type] == 2) ((double *)p)[at + 1] = im;
  }
}

static int new_task(task **out, int kind, int type, int mode, int nx, int ny, int nz,
                    const void *x, int xstride)
{
  *out = NULL;
  if (mode < 0 || mode > 2) return BAD_MODE;
  if (nx < 1 || ny < 1 || nz < 1) return BAD_SHAPE;
  if (x && xstride == 0) return BAD_STRIDE;
  task *t = calloc(1, sizeof *t);
  if (!t) return NO_MEMORY;
  *t = (task){ kind, type, mode, 2, nx, ny, nz, NULL };
  if (x) {
    if (!(t->x = malloc(2 * sizeof(double) * nx))) { free(t); return NO_MEMORY; }
    for (int j = 0; j < nx; j++) load(x, type, nx, xstride, j, &t->x[2 * j], &t->x[2 * j + 1]);
  }
  *out = t;
  return OK;
}

/* x is NULL for an X task (its own copy is used). */
static int exec(task *t, int kind, int type, const void *x, int xstride, const void *y,
                int ystride, void *z, int zstride)
{
  if (!t) return BAD_TASK;
  if (t->kind != kind || t->type != type || !x != !!t->x) return WRONG_TASK;
  if ((x && xstride == 0) || ystride == 0 || zstride == 0) return BAD_STRIDE;
  double *xs = t->x, *ys = malloc(2 * sizeof(double) * t->ny), *zs = calloc(2 * t->nz, sizeof(double));
  if (!xs) xs = malloc(2 * sizeof(double) * t->nx);
  if (!xs || !ys || !zs) { if (!t->x) free(xs); free(ys); free(zs); return NO_MEMORY; }
  if (!t->x)
    for (int j = 0; j < t->nx; j++) load(x, type, t->nx, xstride, j, &xs[2 * j], &xs[2 * j + 1]);
  for (int j = 0; j < t->ny; j++) load(y, type, t->ny, ystride, j, &ys[2 * j], &ys[2 * j + 1]);
  for (int k = 0; k < t->nz; k++)
    for (int j = 0; j < t->nx; j++) {
      int i = kind == CONV ? k - j : k - (t->nx - 1) + j;
      if (i < 0 || i >= t->ny) continue;
      zs[2 * k] += xs[2 * j] * ys[2 * i] - xs[2 * j + 1] * ys[2 * i + 1];
      zs[2 * k + 1] += xs[2 * j] * ys[2 * i + 1] + xs[2 * j + 1] * ys[2 * i];
    }
  for (int k = 0; k < t->nz; k++) store(z, type, t->nz, zstride, k, zs[2 * k], zs[2 * k + 1]);
  if (!t->x) free(xs);
  free(ys);
  free(zs);
  return OK;
}

#define TASKS(p, T, type, Kind, kind)                                                          \
  int vsl##p##Kind##NewTask1D(task **t, int mode, int nx, int ny, int nz)                      \
  { return new_task(t, kind, type, mode, nx, ny, nz, NULL, 0); }                               \
  int vsl##p##Kind##NewTaskX1D(task **t, int mode, int nx, int ny, int nz, const T *x, int xs) \
  { return new_task(t, kind, type, mode, nx, ny, nz, x, xs); }                                 \
  int vsl##p##Kind##Exec1D(task *t, const T *x, int xs, const T *y, int ys, T *z, int zs)      \
  { return exec(t, kind, type, x, xs, y, ys, z, zs); }                                         \
  int vsl##p##Kind##ExecX1D(task *t, const T *y, int ys, T *z, int zs)                         \
  { return exec(t, kind, type, NULL, 0, y, ys, z, zs); }
#define BOTH(p, T, type) TASKS(p, T, type, Conv, CONV) TASKS(p, T, type, Corr, CORR)
BOTH(s, float, S)
BOTH(d, double, D)
BOTH(c, float, C)
BOTH(z, double, Z)

static int delete_task(task **t)
{
  if (!*t) return BAD_TASK;
  free((*t)->x);
  free(*t);
  *t = NULL;
  return OK;
}
int vslConvDeleteTask(task **t) { return delete_task(t); }
int vslCorrDeleteTask(task **t) { return delete_task(t); }

/* 1 low, 2 high; the sums are always taken in double, so this is only recorded. */
int vslConvSetInternalPrecision(task *t, int precision)
{
  if (!t) return BAD_TASK;
  if (precision != 1 && precision != 2) return BAD_PRECISION;
  t->precision = precision;
  return OK;
}
