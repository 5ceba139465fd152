/*
 * Stand-in for the vendor library's FFT descriptor interface (Dfti*), as the numeric kernel's
 * FFTManager and FFTKernel call it; the transforms themselves are done by Debian's FFTW3.
 * Single precision data is widened to double for FFTW and narrowed back.
 *
 * Numbers, as the kernel passes them (DftiEnums.cs):
 *   settings: 4 forward scale, 5 backward scale (double), 7 number of transforms,
 *             11 placement, 12 input strides (int[2]: offset, stride), 14 distance between
 *             transforms, 21 storage of a real transform's result;
 *   values:   32 complex domain, 33 real,
 *             35 single, 36 double, 43 in place, 44 out of place,
 *             55 packed (n reals: R0 R1 I1 R2 I2 ...; two dimensions: see real_2d),
 *             54 n/2+1 complex (R0 0 R1 I1 ...; one dimension only);
 *   statuses: 0 no error, 1 memory, 3 inconsistent configuration, 5 bad descriptor.
 * Element k (row-major over the lengths) of transform t sits at
 * offset + t * distance + k * stride, in units of the domain's element; out of place, the
 * output has the layout of the input.
 */
#include <complex.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <fftw3.h>

enum { FORWARD_SCALE = 4, BACKWARD_SCALE = 5, TRANSFORMS = 7, PLACEMENT = 11, STRIDES = 12,
       DISTANCE = 14, REAL_STORAGE = 21 };
enum { COMPLEX = 32, REAL = 33, SINGLE = 35, DOUBLE = 36, INPLACE = 43, NOT_INPLACE = 44,
       CCS = 54, PACK = 55 };
enum { NO_ERROR = 0, MEMORY_ERROR = 1, INCONSISTENT = 3, BAD_DESCRIPTOR = 5 };
#define MAX_DIM 7

typedef struct {
  int precision, domain, dim, placement, storage;
  int len[MAX_DIM];
  int offset, stride;
  long transforms, distance;
  double scale[2]; /* forward, backward */
} dfti;

/* The configuration can be computed with: lengths, strides and counts in range. */
static int check(const dfti *d)
{
  if (!d) return BAD_DESCRIPTOR;
  for (int i = 0; i < d->dim; i++)
    if (d->len[i] < 1) return INCONSISTENT;
  if (d->stride == 0 || d->offset < 0 || d->transforms < 1 || (d->transforms > 1 && d->distance == 0))
    return INCONSISTENT;
  if (d->domain == REAL && d->dim > 2) return INCONSISTENT; /* real transforms are 1-D or 2-D */
  return NO_ERROR;
}

static int create(dfti **out, int precision, int domain, int dim, const int *lengths)
{
  *out = NULL;
  if ((precision != SINGLE && precision != DOUBLE) || (domain != REAL && domain != COMPLEX) ||
      dim < 1 || dim > MAX_DIM)
    return INCONSISTENT;
  dfti *d = calloc(1, sizeof *d);
  if (!d) return MEMORY_ERROR;
  d->precision = precision;
  d->domain = domain;
  d->dim = dim;
  memcpy(d->len, lengths, dim * sizeof(int));
  d->placement = INPLACE;
  d->storage = CCS;
  d->stride = 1;
  d->transforms = 1;
  d->scale[0] = d->scale[1] = 1;
  *out = d;
  return NO_ERROR;
}

/* The kernel passes the lengths by value for one dimension and by pointer for more. */
int DftiCreateDescriptor(dfti **out, int precision, int domain, int dim, intptr_t length)
{
  int one = (int)length;
  return create(out, precision, domain, dim, dim == 1 ? &one : (const int *)length);
}

int DftiCommitDescriptor(dfti *d) { return check(d); }

int DftiCopyDescriptor(dfti *d, dfti **copy)
{
  if (!d) return BAD_DESCRIPTOR;
  if (!(*copy = malloc(sizeof *d))) return MEMORY_ERROR;
  **copy = *d;
  return NO_ERROR;
}

int DftiFreeDescriptor(dfti **d)
{
  if (!*d) return BAD_DESCRIPTOR;
  free(*d);
  *d = NULL;
  return NO_ERROR;
}

/* The value comes as an int or pointer (third argument) or as a double (first floating
 * argument); the kernel declares one overload a type, so this reads the one the setting has.
 * Counts and codes are ints: the upper half of the register is not theirs. */
int DftiSetValue(dfti *d, int setting, intptr_t value, double real)
{
  if (!d) return BAD_DESCRIPTOR;
  switch (setting) {
  case FORWARD_SCALE: case BACKWARD_SCALE: d->scale[setting - FORWARD_SCALE] = real; break;
  case TRANSFORMS: d->transforms = (int)value; break;
  case DISTANCE: d->distance = (int)value; break;
  case STRIDES: d->offset = ((const int *)value)[0]; d->stride = ((const int *)value)[1]; break;
  case PLACEMENT:
    if ((int)value != INPLACE && (int)value != NOT_INPLACE) return INCONSISTENT;
    d->placement = (int)value;
    break;
  case REAL_STORAGE:
    if ((int)value != CCS && (int)value != PACK) return INCONSISTENT;
    d->storage = (int)value;
    break;
  default: return INCONSISTENT;
  }
  return NO_ERROR;
}

/* Scales are written in the descriptor's precision, counts as int. */
int DftiGetValue(dfti *d, int setting, void *out)
{
  if (!d) return BAD_DESCRIPTOR;
  switch (setting) {
  case FORWARD_SCALE: case BACKWARD_SCALE:
    if (d->precision == SINGLE) *(float *)out = (float)d->scale[setting - FORWARD_SCALE];
    else *(double *)out = d->scale[setting - FORWARD_SCALE];
    break;
  case TRANSFORMS: *(int *)out = (int)d->transforms; break;
  case DISTANCE: *(int *)out = (int)d->distance; break;
  case STRIDES: ((int *)out)[0] = d->offset; ((int *)out)[1] = d->stride; break;
  case PLACEMENT: *(int *)out = d->placement; break;
  case REAL_STORAGE: *(int *)out = d->storage; break;
  default: return INCONSISTENT;
  }
  return NO_ERROR;
}

int DftiErrorClass(int status, int errorClass) { return status == errorClass; }

/* Element i of a data block as a double, or stored back from one. */
static double get(const void *p, int single, long i)
{
  return single ? ((const float *)p)[i] : ((const double *)p)[i];
}
static void put(void *p, int single, long i, double v)
{
  if (single) ((float *)p)[i] = (float)v;
  else ((double *)p)[i] = v;
}

/* A complex transform: each element is two reals, so indices are doubled. */
static void complex_transform(const dfti *d, int sign, long n, const void *in, void *out)
{
  int single = d->precision == SINGLE;
  double scale = d->scale[sign == FFTW_FORWARD ? 0 : 1];
  fftw_complex *buf = fftw_malloc(n * sizeof *buf);
  fftw_plan plan = fftw_plan_dft(d->dim, d->len, buf, buf, sign, FFTW_ESTIMATE);
  for (long t = 0; t < d->transforms; t++) {
    long base = d->offset + t * d->distance;
    for (long k = 0; k < n; k++) {
      long i = 2 * (base + k * d->stride);
      buf[k] = get(in, single, i) + I * get(in, single, i + 1);
    }
    fftw_execute(plan);
    for (long k = 0; k < n; k++) {
      long i = 2 * (base + k * d->stride);
      put(out, single, i, creal(buf[k]) * scale);
      put(out, single, i + 1, cimag(buf[k]) * scale);
    }
  }
  fftw_destroy_plan(plan);
  fftw_free(buf);
}

/* Real and imaginary parts of frequency k of an n-point real transform within its storage:
 * packed keeps n reals (no I0, and no I(n/2) for even n), the other form n/2+1 complex. */
static long re_index(int storage, long k) { return storage == PACK ? (k ? 2 * k - 1 : 0) : 2 * k; }
static long im_index(int storage, long n, long k)
{
  if (storage != PACK) return 2 * k + 1;
  return k == 0 || 2 * k == n ? -1 : 2 * k;
}

/* 1-D real transform of v[0], v[step] ... in place: forward n reals to the storage form,
 * backward from it to n reals. */
static void real_1d(double *v, long n, long step, int storage, int sign)
{
  double *r = fftw_malloc(n * sizeof *r);
  fftw_complex *c = fftw_malloc((n / 2 + 1) * sizeof *c);
  if (sign == FFTW_FORWARD) {
    fftw_plan plan = fftw_plan_dft_r2c_1d(n, r, c, FFTW_ESTIMATE);
    for (long k = 0; k < n; k++) r[k] = v[k * step];
    fftw_execute(plan);
    fftw_destroy_plan(plan);
    for (long k = 0; k <= n / 2; k++) {
      long ri = re_index(storage, k), ii = im_index(storage, n, k);
      v[ri * step] = creal(c[k]);
      if (ii >= 0) v[ii * step] = cimag(c[k]);
    }
  } else {
    fftw_plan plan = fftw_plan_dft_c2r_1d(n, c, r, FFTW_ESTIMATE);
    for (long k = 0; k <= n / 2; k++) {
      long ri = re_index(storage, k), ii = im_index(storage, n, k);
      c[k] = v[ri * step] + I * (ii >= 0 ? v[ii * step] : 0);
    }
    fftw_execute(plan);
    fftw_destroy_plan(plan);
    for (long k = 0; k < n; k++) v[k * step] = r[k];
  }
  fftw_free(c);
  fftw_free(r);
}

/* 1-D complex transform in place of re[k * step] + i im[k * step]. */
static void complex_1d(double *re, double *im, long n, long step, int sign)
{
  fftw_complex *c = fftw_malloc(n * sizeof *c);
  fftw_plan plan = fftw_plan_dft_1d(n, c, c, sign, FFTW_ESTIMATE);
  for (long k = 0; k < n; k++) c[k] = re[k * step] + I * im[k * step];
  fftw_execute(plan);
  fftw_destroy_plan(plan);
  for (long k = 0; k < n; k++) re[k * step] = creal(c[k]), im[k * step] = cimag(c[k]);
  fftw_free(c);
}

/* A real n1 x n2 transform, packed (row-major, n1 * n2 reals): each row's packed transform,
 * then down the columns: the real columns (frequency 0, and n2/2 for even n2) by packed real
 * transforms, each pair of columns (real and imaginary part of one frequency) by a complex one.
 * Backward undoes the steps in reverse order. */
static void real_2d(double *v, long n1, long n2, int sign)
{
  if (sign == FFTW_FORWARD)
    for (long i = 0; i < n1; i++) real_1d(v + i * n2, n2, 1, PACK, sign);
  real_1d(v, n1, n2, PACK, sign);
  if (n2 % 2 == 0) real_1d(v + n2 - 1, n1, n2, PACK, sign);
  for (long k = 1; 2 * k < n2; k++) complex_1d(v + 2 * k - 1, v + 2 * k, n1, n2, sign);
  if (sign == FFTW_BACKWARD)
    for (long i = 0; i < n1; i++) real_1d(v + i * n2, n2, 1, PACK, sign);
}

/* A real transform: forward real to stored spectrum, backward spectrum to real. The stored
 * spectrum of one dimension takes n reals packed and n + 2 otherwise. */
static void real_transform(const dfti *d, int sign, long n, const void *in, void *out)
{
  int single = d->precision == SINGLE;
  double scale = d->scale[sign == FFTW_FORWARD ? 0 : 1];
  long spectrum = d->dim == 1 && d->storage != PACK ? n + 2 : n;
  long count_in = sign == FFTW_FORWARD ? n : spectrum, count_out = sign == FFTW_FORWARD ? spectrum : n;
  double *v = malloc((n + 2) * sizeof *v);
  for (long t = 0; t < d->transforms; t++) {
    long base = d->offset + t * d->distance;
    for (long k = 0; k < count_in; k++) v[k] = get(in, single, base + k * d->stride);
    if (d->dim == 1) real_1d(v, n, 1, d->storage, sign);
    else real_2d(v, d->len[0], d->len[1], sign);
    for (long k = 0; k < count_out; k++) put(out, single, base + k * d->stride, v[k] * scale);
  }
  free(v);
}

/* One entry point serves the in-place form (data) and the out-of-place one (input, output):
 * the descriptor's placement says which. */
static int compute(dfti *d, int sign, void *in, void *out)
{
  int status = check(d);
  if (status) return status;
  if (d->domain == REAL && d->dim == 2 && d->storage != PACK) return INCONSISTENT;
  if (d->placement == INPLACE) out = in;
  long n = 1;
  for (int i = 0; i < d->dim; i++) n *= d->len[i];
  if (d->domain == COMPLEX) complex_transform(d, sign, n, in, out);
  else real_transform(d, sign, n, in, out);
  return NO_ERROR;
}

int DftiComputeForward(dfti *d, void *in, void *out) { return compute(d, FFTW_FORWARD, in, out); }
int DftiComputeBackward(dfti *d, void *in, void *out) { return compute(d, FFTW_BACKWARD, in, out); }
