/*
 * Part of the nmath_native stand-in (see nmath_native.c): the vendor library's service entry
 * points that the numeric kernel's DotNetBlas calls, and the in-place transpose-and-scale
 * mkl_?imatcopy of its BlasLikeFunctions, named nmath_* and mapped by dllmap.
 *   - mkl_free_buffers: this library keeps no buffers between calls (pardiso_ frees its own at
 *     phase -1), so there is nothing to free.
 *   - mkl_set_num_threads, mkl_cbwr_set (values by pointer, as the kernel binds them): the routines
 *     here and Debian's reference BLAS/LAPACK run on one thread and always give the same bits, so
 *     the settings are kept and change nothing.
 *   - MKL_Get_Version: the version record, by value, with the LAPACK version Debian's library
 *     reports (ilaver) and a build string naming this stand-in.
 *   - mkl_?imatcopy(ordering, trans, rows, cols, alpha, AB, lda, ldb): AB := alpha * op(AB), op
 *     N (none), T (transpose), C (conjugate transpose) or R (conjugate), 'C' column-major or 'R'
 *     row-major storage; lda is the source's leading dimension, ldb the result's.
 */
#include <complex.h>
#include <ctype.h>
#include <stdlib.h>

static int num_threads = 1, cbwr_mode = -1;

void nmath_mkl_free_buffers(void) {}
void nmath_mkl_set_num_threads(const int *n) { num_threads = *n; }
void nmath_mkl_cbwr_set(const int *mode) { cbwr_mode = *mode; }

typedef struct {
  int major, minor, update;
  const char *product_status, *build, *processor, *platform;
} version_record;

void ilaver_(int *major, int *minor, int *patch);

version_record nmath_mkl_get_version(void)
{
  version_record v = { 0, 0, 0, "Product", "nmath_native stand-in on Debian LAPACK", "any", "Linux" };
  ilaver_(&v.major, &v.minor, &v.update);
  return v;
}

#define RCONJ(v) (v)
#define IMATCOPY(p, T, CONJ)                                                                   \
  void nmath_mkl_##p##imatcopy(const char *ordering, const char *trans, const int *rows,       \
                               const int *cols, const T *alpha, T *ab, const int *lda,         \
                               const int *ldb)                                                 \
  {                                                                                            \
    int col_major = toupper((unsigned char)*ordering) == 'C';                                  \
    int r = col_major ? *rows : *cols, c = col_major ? *cols : *rows;                          \
    char t = (char)toupper((unsigned char)*trans);                                             \
    int tr = t == 'T' || t == 'C', cj = t == 'C' || t == 'R';                                  \
    T *tmp = malloc(sizeof(T) * ((long)r * c + 1));                                            \
    if (!tmp) return;                                                                          \
    for (int j = 0; j < c; j++)                                                                \
      for (int i = 0; i < r; i++) tmp[i + (long)j * r] = ab[i + (long)j * *lda];               \
    for (int j = 0; j < c; j++)                                                                \
      for (int i = 0; i < r; i++) {                                                            \
        T v = *alpha * (cj ? CONJ(tmp[i + (long)j * r]) : tmp[i + (long)j * r]);               \
        ab[tr ? j + (long)i * *ldb : i + (long)j * *ldb] = v;                                  \
      }                                                                                        \
    free(tmp);                                                                                 \
  }

IMATCOPY(s, float, RCONJ)
IMATCOPY(d, double, RCONJ)
IMATCOPY(c, float complex, conjf)
IMATCOPY(z, double complex, conj)
