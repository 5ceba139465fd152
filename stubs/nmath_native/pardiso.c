/*
 * Part of the nmath_native stand-in (see nmath_native.c): the sparse direct solver entry point
 * pardiso_ that the numeric kernel's MklPardisoSolver binds, handing the work on to Debian's UMFPACK
 * (SuiteSparse, libumfpack5).
 *   - The matrix is CSR (iparm[34] = 0: one-based, the default; else zero-based). The symmetric
 *     types (2, -2, 6 and the Hermitian 4, -4) hold the upper triangle, which is mirrored here
 *     (conjugated for Hermitian); 1, 3, 11, 13 hold the whole matrix. 3, 4, -4, 6, 13 are complex.
 *   - iparm[27] = 1: a, b and x are single precision (converted to and from double for UMFPACK).
 *   - phase: its first digit is the first step, its second the last: 1 analysis, 2 numeric
 *     factorization, 3 solve (11, 12, 13, 22, 23, 33); -1 releases everything. pt[0] holds the
 *     solver's state between the calls.
 *   - error: 0; -1 inconsistent input (unknown matrix type or phase, solve before factorization);
 *     -2 out of memory; -3 analysis failed; -4 singular matrix (zero pivot).
 *   - msglvl 1 prints one line a phase on standard output.
 */
#include <stdio.h>
#include <stdlib.h>
#include <umfpack.h>

typedef struct {
  int n, cplx;
  int *Ap, *Ai;
  double *Ax;
  void *symbolic, *numeric;
} pardiso_state;

static void release(pardiso_state *s)
{
  if (!s) return;
  if (s->symbolic) (s->cplx ? umfpack_zi_free_symbolic : umfpack_di_free_symbolic)(&s->symbolic);
  if (s->numeric) (s->cplx ? umfpack_zi_free_numeric : umfpack_di_free_numeric)(&s->numeric);
  free(s->Ap); free(s->Ai); free(s->Ax); free(s);
}

/* count values (doubles, or floats when single) from src into a new double array. */
static double *widen(const void *src, long count, int single)
{
  double *d = malloc((count + 1) * sizeof(double));
  for (long i = 0; d && i < count; i++)
    d[i] = single ? ((const float *)src)[i] : ((const double *)src)[i];
  return d;
}

/* The full matrix, compressed by column for UMFPACK, from the CSR arrays; 0 or -2. */
static int build(pardiso_state *s, int mtype, const void *a, const int *ia, const int *ja,
                 const int *iparm)
{
  int n = s->n, base = iparm[34] ? 0 : 1, nnz = ia[n] - base, w = s->cplx ? 2 : 1;
  int sym = mtype == 2 || mtype == -2 || mtype == 4 || mtype == -4 || mtype == 6;
  int herm = mtype == 4 || mtype == -4, t = 0;
  double *v = widen(a, (long)nnz * w, iparm[27] == 1);
  int *Ti = malloc(2 * (nnz + 1) * sizeof(int)), *Tj = malloc(2 * (nnz + 1) * sizeof(int));
  double *Tx = malloc(2 * ((long)nnz + 1) * w * sizeof(double));
  free(s->Ap); free(s->Ai); free(s->Ax);
  s->Ap = malloc((n + 1) * sizeof(int));
  s->Ai = malloc((2 * nnz + 1) * sizeof(int));
  s->Ax = malloc((2 * (long)nnz + 1) * w * sizeof(double));
  if (!v || !Ti || !Tj || !Tx || !s->Ap || !s->Ai || !s->Ax) {
    free(v); free(Ti); free(Tj); free(Tx);
    return -2;
  }
  for (int i = 0; i < n; i++)
    for (int q = ia[i] - base; q < ia[i + 1] - base; q++) {
      int j = ja[q] - base;
      for (int mirror = 0; mirror < 2; mirror++, t++) {
        Ti[t] = mirror ? j : i;
        Tj[t] = mirror ? i : j;
        for (int k = 0; k < w; k++) Tx[t * w + k] = v[q * w + k];
        if (mirror && herm) Tx[t * w + 1] = -Tx[t * w + 1];
        if (!sym || i == j) { t++; break; }
      }
    }
  int status = s->cplx ? umfpack_zi_triplet_to_col(n, n, t, Ti, Tj, Tx, NULL, s->Ap, s->Ai, s->Ax, NULL, NULL)
                       : umfpack_di_triplet_to_col(n, n, t, Ti, Tj, Tx, s->Ap, s->Ai, s->Ax, NULL);
  free(v); free(Ti); free(Tj); free(Tx);
  return status == UMFPACK_OK ? 0 : -1;
}

static int solve(pardiso_state *s, int nrhs, const void *b, void *x, int single)
{
  int n = s->n, w = s->cplx ? 2 : 1, status = UMFPACK_OK;
  double *B = widen(b, (long)n * nrhs * w, single), *X = malloc(((long)n * w + 1) * sizeof(double));
  for (int r = 0; B && X && status == UMFPACK_OK && r < nrhs; r++) {
    double *br = B + (long)r * n * w;
    status = s->cplx
      ? umfpack_zi_solve(UMFPACK_A, s->Ap, s->Ai, s->Ax, NULL, X, NULL, br, NULL, s->numeric, NULL, NULL)
      : umfpack_di_solve(UMFPACK_A, s->Ap, s->Ai, s->Ax, X, br, s->numeric, NULL, NULL);
    for (long i = 0; i < (long)n * w; i++) {
      long at = (long)r * n * w + i;
      if (single) ((float *)x)[at] = (float)X[i]; else ((double *)x)[at] = X[i];
    }
  }
  int error = !B || !X ? -2 : status == UMFPACK_OK ? 0 : status == UMFPACK_WARNING_singular_matrix ? -4 : -1;
  free(B); free(X);
  return error;
}

void nmath_pardiso(void **pt, const int *maxfct, const int *mnum, const int *mtype,
                   const int *phase, const int *n, const void *a, const int *ia, const int *ja,
                   int *perm, const int *nrhs, int *iparm, const int *msglvl, void *b, void *x,
                   int *error)
{
  pardiso_state *s = pt[0];
  int first = *phase / 10, last = *phase % 10, t = *mtype;
  int known = t == 1 || t == 2 || t == -2 || t == 11 || t == 3 || t == 4 || t == -4 || t == 6 || t == 13;
  *error = 0;
  if (*phase == -1) {
    release(s);
    pt[0] = NULL;
  } else if (!known || first < 1 || last > 3 || first > last || *n <= 0) {
    *error = -1;
  } else {
    if (first == 1) {
      release(s);
      pt[0] = s = calloc(1, sizeof(pardiso_state));
      if (!s) { *error = -2; return; }
      s->n = *n;
      s->cplx = t == 3 || t == 4 || t == -4 || t == 6 || t == 13;
      *error = build(s, t, a, ia, ja, iparm);
      if (!*error && (s->cplx ? umfpack_zi_symbolic(s->n, s->n, s->Ap, s->Ai, s->Ax, NULL, &s->symbolic, NULL, NULL)
                              : umfpack_di_symbolic(s->n, s->n, s->Ap, s->Ai, s->Ax, &s->symbolic, NULL, NULL)) != UMFPACK_OK)
        *error = -3;
    }
    if (!*error && first <= 2 && last >= 2) {
      if (!s || !s->symbolic) *error = -1;
      else if (!(*error = build(s, t, a, ia, ja, iparm))) {
        if (s->numeric) (s->cplx ? umfpack_zi_free_numeric : umfpack_di_free_numeric)(&s->numeric);
        int status = s->cplx
          ? umfpack_zi_numeric(s->Ap, s->Ai, s->Ax, NULL, s->symbolic, &s->numeric, NULL, NULL)
          : umfpack_di_numeric(s->Ap, s->Ai, s->Ax, s->symbolic, &s->numeric, NULL, NULL);
        if (status != UMFPACK_OK)
          *error = status == UMFPACK_WARNING_singular_matrix ? -4 : status == UMFPACK_ERROR_out_of_memory ? -2 : -1;
      }
    }
    if (!*error && last == 3)
      *error = !s || !s->numeric ? -1 : solve(s, *nrhs, b, x, iparm[27] == 1);
  }
  if (*msglvl == 1) {
    printf("pardiso: phase %d, %d equations, matrix type %d, error %d\n", *phase, *n, t, *error);
    fflush(stdout);
  }
}
