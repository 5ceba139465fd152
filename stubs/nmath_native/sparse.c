/*
 * Part of the nmath_native stand-in (see nmath_native.c): the vendor-only sparse BLAS entry
 * points that the numeric kernel's LevelOneSparseBlas and LevelTwoSparseBlas bind, in the four
 * precisions (s, d, c, z), all arguments by pointer, named nmath_* and mapped by dllmap.
 *   - Level 1 (sparse vector x with indices indx, dense y): axpyi, doti/dotui, gthr, gthrz, sctr.
 *     Indices are zero-based, counted from the y pointer the kernel passes (y[yOffset + indx[i]]).
 *   - Level 2, CSR: mkl_?csrgemv (square, one-based), mkl_?csrmv (matdescra: type G/S/H/T/A/D,
 *     triangle, unit diagonal, index base F or C), mkl_?csradd and mkl_?csrmultcsr (one-based,
 *     request 0 = everything, 1 = row pointers only, 2 = columns and values after 1; the result is
 *     sorted by column; info = the one-based row at which nnzmax ran out), mkl_?csrmultd (dense
 *     column-major result), mkl_?dnscsr (dense <-> CSR as job says).
 */
#include <complex.h>
#include <ctype.h>
#include <stdlib.h>
#include <string.h>

/* 0 = no transpose, 1 = transpose, 2 = conjugate transpose. */
static int trans_code(char t)
{
  t = (char)toupper((unsigned char)t);
  return t == 'T' ? 1 : t == 'C' ? 2 : 0;
}

static int cmp_int(const void *a, const void *b)
{
  return *(const int *)a - *(const int *)b;
}

#define RCONJ(v) (v)
#define CCONJ(v) conjf(v)
#define ZCONJ(v) conj(v)

#define SPARSE_L1(p, T)                                                                  \
  void nmath_##p##axpyi(const int *nz, const T *a, const T *x, const int *indx, T *y)    \
  {                                                                                      \
    for (int i = 0; i < *nz; i++) y[indx[i]] += *a * x[i];                               \
  }                                                                                      \
  static T p##doti(int n, const T *x, const int *indx, const T *y)                       \
  {                                                                                      \
    T s = 0;                                                                             \
    for (int i = 0; i < n; i++) s += x[i] * y[indx[i]];                                  \
    return s;                                                                            \
  }                                                                                      \
  void nmath_##p##gthr(const int *n, const T *y, T *x, const int *indx)                  \
  {                                                                                      \
    for (int i = 0; i < *n; i++) x[i] = y[indx[i]];                                      \
  }                                                                                      \
  void nmath_##p##gthrz(const int *n, T *y, T *x, const int *indx)                       \
  {                                                                                      \
    for (int i = 0; i < *n; i++) { x[i] = y[indx[i]]; y[indx[i]] = 0; }                  \
  }                                                                                      \
  void nmath_##p##sctr(const int *n, const T *x, const int *indx, T *y)                  \
  {                                                                                      \
    for (int i = 0; i < *n; i++) y[indx[i]] = x[i];                                      \
  }

SPARSE_L1(s, float)
SPARSE_L1(d, double)
SPARSE_L1(c, float complex)
SPARSE_L1(z, double complex)

float nmath_sdoti(const int *n, const float *x, const int *indx, const float *y) { return sdoti(*n, x, indx, y); }
double nmath_ddoti(const int *n, const double *x, const int *indx, const double *y) { return ddoti(*n, x, indx, y); }
/* Complex results go through a result pointer, as the kernel binds them. */
void nmath_cdotui(float complex *r, const int *n, const float complex *x, const int *indx, const float complex *y)
{
  *r = cdoti(*n, x, indx, y);
}
void nmath_zdotui(double complex *r, const int *n, const double complex *x, const int *indx, const double complex *y)
{
  *r = zdoti(*n, x, indx, y);
}

/* Whether csrmv uses the stored entry (i, j) of a matrix of descriptor type, triangle and unit
 * diagonal; the general type uses every entry. */
static int csrmv_keeps(char type, char tri, int unit, int i, int j)
{
  if (type == 'G') return 1;
  if (type == 'D') return i == j && !unit;
  if (i == j) return type != 'A' && !unit;
  return tri == 'L' ? j < i : j > i;
}

/* The generic CSR helpers of one precision:
 *   p##csr_t: the (conjugate) transpose of a one-based rows x cols CSR matrix, newly allocated;
 *   p##csr_rows: C = A + beta*B (mult 0) or C = A*B (mult 1) row by row, A one-based CSR with
 *     rows rows, C's columns cols, emitted as request asks (see the top of this file). */
#define CSR_HELPERS(p, T, CONJ)                                                                  \
  static void p##csr_t(int rows, int cols, const T *a, const int *ja, const int *ia, int cj,     \
                       T **ta, int **tja, int **tia)                                             \
  {                                                                                              \
    int nnz = ia[rows] - 1, *next = calloc(cols + 1, sizeof(int));                               \
    *ta = malloc((nnz + 1) * sizeof(T));                                                         \
    *tja = malloc((nnz + 1) * sizeof(int));                                                      \
    *tia = calloc(cols + 1, sizeof(int));                                                        \
    for (int q = 0; q < nnz; q++) (*tia)[ja[q]]++;                                               \
    (*tia)[0] = 1;                                                                               \
    for (int j = 0; j < cols; j++) { (*tia)[j + 1] += (*tia)[j]; next[j] = (*tia)[j] - 1; }      \
    for (int i = 0; i < rows; i++)                                                               \
      for (int q = ia[i] - 1; q < ia[i + 1] - 1; q++) {                                          \
        int at = next[ja[q] - 1]++;                                                              \
        (*ta)[at] = cj ? CONJ(a[q]) : a[q];                                                      \
        (*tja)[at] = i + 1;                                                                      \
      }                                                                                          \
    free(next);                                                                                  \
  }                                                                                              \
  static void p##csr_rows(int rows, int cols, const T *a, const int *ja, const int *ia, T beta,  \
                          const T *b, const int *jb, const int *ib, int mult, int request,       \
                          T *c, int *jc, int *ic, int nnzmax, int *info)                         \
  {                                                                                              \
    T *acc = calloc(cols + 1, sizeof(T));                                                        \
    int *mark = malloc((cols + 1) * sizeof(int)), *list = malloc((cols + 1) * sizeof(int));      \
    int pos = 0;                                                                                 \
    for (int j = 0; j < cols; j++) mark[j] = -1;                                                 \
    *info = 0;                                                                                   \
    for (int i = 0; i < rows; i++) {                                                             \
      int cnt = 0;                                                                               \
      ic[i] = pos + 1;                                                                           \
      for (int q = ia[i] - 1; q < ia[i + 1] - 1; q++) {                                          \
        int lo = mult ? ib[ja[q] - 1] - 1 : q, hi = mult ? ib[ja[q]] - 1 : q + 1;                \
        for (int r = lo; r < hi; r++) {                                                          \
          int j = (mult ? jb[r] : ja[q]) - 1;                                                    \
          if (mark[j] != i) { mark[j] = i; acc[j] = 0; list[cnt++] = j; }                        \
          acc[j] += mult ? a[q] * b[r] : a[q];                                                   \
        }                                                                                        \
      }                                                                                          \
      for (int r = mult ? 0 : ib[i] - 1; !mult && r < ib[i + 1] - 1; r++) {                     \
        int j = jb[r] - 1;                                                                       \
        if (mark[j] != i) { mark[j] = i; acc[j] = 0; list[cnt++] = j; }                          \
        acc[j] += beta * b[r];                                                                   \
      }                                                                                          \
      if (request == 0 && pos + cnt > nnzmax) { *info = i + 1; break; }                          \
      qsort(list, cnt, sizeof(int), cmp_int);                                                    \
      for (int t = 0; t < cnt; t++, pos++)                                                       \
        if (request != 1) { c[pos] = acc[list[t]]; jc[pos] = list[t] + 1; }                      \
      ic[i + 1] = pos + 1;                                                                       \
    }                                                                                            \
    free(acc); free(mark); free(list);                                                           \
  }

CSR_HELPERS(s, float, RCONJ)
CSR_HELPERS(d, double, RCONJ)
CSR_HELPERS(c, float complex, CCONJ)
CSR_HELPERS(z, double complex, ZCONJ)

/* op(A) of an m x n one-based CSR matrix as one-based CSR (transposed into new arrays when
 * transa asks; *opm its row count): used by csradd, csrmultcsr and csrmultd. */
#define OP_A(p, T)                                                                         \
  int t = trans_code(*transa), opm = t ? *n : *m;                                          \
  T *oa = (T *)a; int *oja = (int *)ja, *oia = (int *)ia;                                  \
  if (t) p##csr_t(*m, *n, a, ja, ia, t == 2, &oa, &oja, &oia);
#define OP_A_FREE if (t) { free(oa); free(oja); free(oia); }

#define SPARSE_L2(p, T, CONJ)                                                                    \
  void nmath_mkl_##p##csrgemv(const char *transa, const int *m, const T *a, const int *ia,       \
                              const int *ja, const T *x, T *y)                                   \
  {                                                                                              \
    int t = trans_code(*transa);                                                                 \
    for (int i = 0; i < *m; i++) y[i] = 0;                                                       \
    for (int i = 0; i < *m; i++)                                                                 \
      for (int q = ia[i] - 1; q < ia[i + 1] - 1; q++) {                                          \
        int j = ja[q] - 1;                                                                       \
        if (t == 0) y[i] += a[q] * x[j];                                                         \
        else y[j] += (t == 2 ? CONJ(a[q]) : a[q]) * x[i];                                        \
      }                                                                                          \
  }                                                                                              \
  void nmath_mkl_##p##csrmv(const char *transa, const int *m, const int *k, const T *alpha,      \
                            const unsigned char *descr, const T *val, const int *indx,           \
                            const int *pntrb, const int *pntre, const T *x, const T *beta, T *y) \
  {                                                                                              \
    int t = trans_code(*transa), base = toupper(descr[3]) == 'F';                                \
    char type = (char)toupper(descr[0]), tri = (char)toupper(descr[1]);                          \
    int unit = type != 'G' && type != 'A' && toupper(descr[2]) == 'U';                           \
    for (int i = 0; i < (t ? *k : *m); i++) y[i] = *beta == 0 ? 0 : *beta * y[i];                \
    for (int i = 0; i < *m; i++) {                                                               \
      if (unit) y[i] += *alpha * x[i];                                                           \
      for (int q = pntrb[i] - base; q < pntre[i] - base; q++) {                                  \
        int j = indx[q] - base;                                                                  \
        T v = val[q];                                                                            \
        if (!csrmv_keeps(type, tri, unit, i, j)) continue;                                       \
        for (int mirror = 0; mirror < 2; mirror++) {                                             \
          int r = mirror ? j : i, col = mirror ? i : j;                                          \
          if (t == 0) y[r] += *alpha * v * x[col];                                               \
          else y[col] += *alpha * (t == 2 ? CONJ(v) : v) * x[r];                                 \
          if (i == j || (type != 'S' && type != 'H' && type != 'A')) break;                      \
          v = type == 'H' ? CONJ(v) : type == 'A' ? -v : v;                                      \
        }                                                                                        \
      }                                                                                          \
    }                                                                                            \
  }                                                                                              \
  void nmath_mkl_##p##csradd(const char *transa, const int *request, const int *sort,            \
                             const int *m, const int *n, const T *a, const int *ja,              \
                             const int *ia, const T *beta, const T *b, const int *jb,            \
                             const int *ib, T *c, int *jc, int *ic, const int *nnzmax, int *info) \
  {                                                                                              \
    OP_A(p, T)                                                                                   \
    p##csr_rows(opm, t ? *m : *n, oa, oja, oia, *beta, b, jb, ib, 0, *request, c, jc, ic,        \
                *nnzmax, info);                                                                  \
    OP_A_FREE                                                                                    \
  }                                                                                              \
  void nmath_mkl_##p##csrmultcsr(const char *transa, const int *request, const int *sort,        \
                                 const int *m, const int *n, const int *k, const T *a,           \
                                 const int *ja, const int *ia, const T *b, const int *jb,        \
                                 const int *ib, T *c, int *jc, int *ic, const int *nnzmax,       \
                                 int *info)                                                      \
  {                                                                                              \
    OP_A(p, T)                                                                                   \
    p##csr_rows(opm, *k, oa, oja, oia, 0, b, jb, ib, 1, *request, c, jc, ic, *nnzmax, info);     \
    OP_A_FREE                                                                                    \
  }                                                                                              \
  void nmath_mkl_##p##csrmultd(const char *transa, const int *m, const int *n, const int *k,     \
                               const T *a, const int *ja, const int *ia, const T *b,             \
                               const int *jb, const int *ib, T *c, const int *ldc)               \
  {                                                                                              \
    OP_A(p, T)                                                                                   \
    for (int j = 0; j < *k; j++)                                                                 \
      for (int i = 0; i < opm; i++) c[i + (long)j * *ldc] = 0;                                   \
    for (int i = 0; i < opm; i++)                                                                \
      for (int q = oia[i] - 1; q < oia[i + 1] - 1; q++)                                          \
        for (int r = ib[oja[q] - 1] - 1; r < ib[oja[q]] - 1; r++)                                \
          c[i + (long)(jb[r] - 1) * *ldc] += oa[q] * b[r];                                       \
    OP_A_FREE                                                                                    \
  }

SPARSE_L2(s, float, RCONJ)
SPARSE_L2(d, double, RCONJ)
SPARSE_L2(c, float complex, CCONJ)
SPARSE_L2(z, double complex, ZCONJ)

/* job[0]: 0 dense -> CSR, 1 CSR -> dense; job[1]: dense indexing 0 (row-major, C) or 1
 * (column-major, Fortran); job[2]: CSR index base; job[3]: 0 lower triangle, 1 upper, 2 all;
 * job[4]: room in acsr and ja; job[5]: 0 row pointers only, else values and columns too. */
#define DNSCSR(p, T)                                                                          \
  void nmath_mkl_##p##dnscsr(const int *job, const int *m, const int *n, T *adns,            \
                             const int *lda, T *acsr, int *ja, int *ia, int *info)           \
  {                                                                                           \
    int cb = job[2], pos = 0;                                                                 \
    *info = 0;                                                                                \
    for (int i = 0; i < *m; i++) {                                                            \
      if (job[0] == 0) ia[i] = pos + cb;                                                      \
      for (int j = 0; j < *n; j++) {                                                          \
        T *d = &adns[job[1] == 0 ? (long)i * *lda + j : (long)j * *lda + i];                  \
        if (job[0] != 0) { *d = 0; continue; }                                                \
        if (*d == 0 || (job[3] == 0 && j > i) || (job[3] == 1 && j < i)) continue;            \
        if (job[5] != 0) {                                                                    \
          if (pos >= job[4]) { *info = i + 1; return; }                                       \
          acsr[pos] = *d;                                                                     \
          ja[pos] = j + cb;                                                                   \
        }                                                                                     \
        pos++;                                                                                \
      }                                                                                       \
    }                                                                                         \
    if (job[0] == 0) { ia[*m] = pos + cb; return; }                                           \
    for (int i = 0; i < *m; i++)                                                              \
      for (int q = ia[i] - cb; q < ia[i + 1] - cb; q++) {                                     \
        int j = ja[q] - cb;                                                                   \
        adns[job[1] == 0 ? (long)i * *lda + j : (long)j * *lda + i] = acsr[q];                \
      }                                                                                       \
  }

DNSCSR(s, float)
DNSCSR(d, double)
