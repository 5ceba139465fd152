/*
 * Part of the nmath_native stand-in (see nmath_native.c): the trust-region nonlinear least
 * squares solvers (dtrnlsp_*, and dtrnlspbc_* with bounds) and the Jacobian by central
 * differences (djacobi_*) that the numeric kernel's TrustRegionKernel drives by reverse
 * communication. Each call returns 1501 (success), 1502 (invalid option) or 1503 (out of memory).
 *
 * Least squares: minimise ||F(x)||2 over x (n unknowns, m >= n residuals), x the caller's array,
 * changed in place. solve answers with a request: 1 = put F(x) in fvec, 2 = put the Jacobian at x
 * in fjac (m x n, column-major), negative = stopped: -1 too many iterations, -2 trust region
 * smaller than eps[0], -3 ||F|| < eps[1], -4 a Jacobian column of norm < eps[2], -5 step
 * shorter than eps[3], -6 ||F|| - ||F + J s|| < eps[4] (eps[5] is not used). Each step is the
 * Levenberg-Marquardt step (J'J + lambda I) s = -J'F, lambda found by bisection so that the step
 * stays in the trust region; with bounds, variables held at a bound by the gradient stay there and
 * the trial point is clipped to the box. A trial point that does not lower ||F|| is taken back and
 * the region shrinks; max_trial_step_iterations such trials count as one iteration.
 *
 * Jacobian: request 1 = put F(x) in f1, 2 = put F(x) in f2, 0 = done (fjac filled). Column j is
 * (F(x + h e_j) - F(x - h e_j)) / 2h, h = max(eps, cbrt(DBL_EPSILON)) * max(1, |x_j|).
 */
#include <float.h>
#include <math.h>
#include <stdlib.h>
#include <string.h>

#define TR_SUCCESS 1501
#define TR_INVALID_OPTION 1502
#define TR_OUT_OF_MEMORY 1503

typedef struct {
  int n, m, maxiter, maxtrial, bounded, state, request, iter, trials;
  double *x, eps[6], delta, r0, r, pred, snorm, linr;
  double *xl, *xu, *xold, *fold, *s, *a, *g, *work;
} tr_state;

static double norm2(const double *v, int n)
{
  double s = 0;
  for (int i = 0; i < n; i++) s += v[i] * v[i];
  return sqrt(s);
}

/* Solves (H + lambda I) s = -g by Cholesky; 0 when H + lambda I is not positive definite. */
static int lm_solve(tr_state *st, const double *h, double lambda)
{
  int n = st->n;
  double *l = st->work;
  memcpy(l, h, sizeof(double) * n * n);
  for (int j = 0; j < n; j++) {
    l[j * n + j] += lambda;
    for (int k = 0; k < j; k++) l[j * n + j] -= l[j * n + k] * l[j * n + k];
    if (l[j * n + j] <= 0) return 0;
    l[j * n + j] = sqrt(l[j * n + j]);
    for (int i = j + 1; i < n; i++) {
      for (int k = 0; k < j; k++) l[i * n + j] -= l[i * n + k] * l[j * n + k];
      l[i * n + j] /= l[j * n + j];
    }
  }
  for (int i = 0; i < n; i++) {
    double v = -st->g[i];
    for (int k = 0; k < i; k++) v -= l[i * n + k] * st->s[k];
    st->s[i] = v / l[i * n + i];
  }
  for (int i = n - 1; i >= 0; i--) {
    double v = st->s[i];
    for (int k = i + 1; k < n; k++) v -= l[k * n + i] * st->s[k];
    st->s[i] = v / l[i * n + i];
  }
  return 1;
}

/* The step from the accepted point xold (residuals fold, Jacobian fjac) within the trust region;
 * moves x to the trial point and sets the predicted reduction. */
static void trial_step(tr_state *st, const double *fjac)
{
  int n = st->n, m = st->m;
  double *h = st->a;
  for (int j = 0; j < n; j++) {
    st->g[j] = 0;
    for (int i = 0; i < m; i++) st->g[j] += fjac[j * m + i] * st->fold[i];
    for (int k = 0; k < n; k++) {
      h[j * n + k] = 0;
      for (int i = 0; i < m; i++) h[j * n + k] += fjac[j * m + i] * fjac[k * m + i];
    }
  }
  for (int j = 0; st->bounded && j < n; j++)
    if ((st->xold[j] <= st->xl[j] && st->g[j] > 0) || (st->xold[j] >= st->xu[j] && st->g[j] < 0)) {
      for (int k = 0; k < n; k++) h[j * n + k] = h[k * n + j] = 0;
      h[j * n + j] = 1;
      st->g[j] = 0;
    }
  if (!lm_solve(st, h, 0) || norm2(st->s, n) > st->delta) {
    double lo = 0, hi = norm2(st->g, n) / st->delta + DBL_MIN;
    for (int k = 0; k < 60 && hi - lo > 1e-12 * hi; k++) {
      double mid = (lo + hi) / 2;
      if (lm_solve(st, h, mid) && norm2(st->s, n) <= st->delta) hi = mid; else lo = mid;
    }
    if (!lm_solve(st, h, hi)) memset(st->s, 0, sizeof(double) * n);
  }
  for (int j = 0; j < n; j++) {
    double v = st->xold[j] + st->s[j];
    if (st->bounded) v = fmin(fmax(v, st->xl[j]), st->xu[j]);
    st->s[j] = v - st->xold[j];
    st->x[j] = v;
  }
  double lin = 0;
  for (int i = 0; i < m; i++) {
    double v = st->fold[i];
    for (int j = 0; j < n; j++) v += fjac[j * m + i] * st->s[j];
    lin += v * v;
  }
  st->linr = sqrt(lin);
  st->pred = st->r * st->r - lin;
  st->snorm = norm2(st->s, n);
}

static int tr_stop(tr_state *st, int criterion)
{
  st->state = 4;
  return st->request = -criterion;
}

/* Counts an iteration; stops with -1 past the limit. */
static int next_iteration(tr_state *st)
{
  st->trials = 0;
  return ++st->iter > st->maxiter ? tr_stop(st, 1) : 0;
}

static int tr_init(void **handle, int n, int m, double *x, const double *xl, const double *xu,
                   const double *eps, int maxiter, int maxtrial, double rs)
{
  *handle = NULL;
  if (n <= 0 || m < n || maxiter <= 0 || maxtrial <= 0) return TR_INVALID_OPTION;
  for (int j = 0; xl && j < n; j++)
    if (xl[j] > xu[j]) return TR_INVALID_OPTION;
  tr_state *st = calloc(1, sizeof(tr_state));
  double *mem = malloc(sizeof(double) * (5 * n + m + 2 * n * n));
  if (!st || !mem) { free(st); free(mem); return TR_OUT_OF_MEMORY; }
  st->n = n; st->m = m; st->x = x; st->maxiter = maxiter; st->maxtrial = maxtrial;
  memcpy(st->eps, eps, sizeof st->eps);
  st->delta = rs > 0 ? rs : 100;
  st->xl = mem; st->xu = mem + n; st->xold = mem + 2 * n; st->s = mem + 3 * n; st->g = mem + 4 * n;
  st->fold = mem + 5 * n; st->a = st->fold + m; st->work = st->a + n * n;
  if ((st->bounded = xl != NULL)) {
    memcpy(st->xl, xl, sizeof(double) * n);
    memcpy(st->xu, xu, sizeof(double) * n);
    for (int j = 0; j < n; j++) x[j] = fmin(fmax(x[j], xl[j]), xu[j]);
  }
  *handle = st;
  return TR_SUCCESS;
}

static int tr_solve(void **handle, const double *fvec, const double *fjac, int *request)
{
  tr_state *st = *handle;
  if (!st) return TR_INVALID_OPTION;
  int n = st->n, m = st->m;
  switch (st->state) {
  case 0: /* start: F at x0 */
    st->state = 1;
    st->request = 1;
    break;
  case 1: /* F at x0: the Jacobian there */
    st->r0 = st->r = norm2(fvec, m);
    memcpy(st->fold, fvec, sizeof(double) * m);
    if (st->r < st->eps[1]) { tr_stop(st, 3); break; }
    st->state = 2;
    st->request = 2;
    break;
  case 2: /* the Jacobian at the accepted point: a trial step */
    for (int j = 0; j < n; j++)
      if (norm2(fjac + j * m, m) < st->eps[2]) { tr_stop(st, 4); goto done; }
    if (next_iteration(st)) break;
    memcpy(st->xold, st->x, sizeof(double) * n);
    trial_step(st, fjac);
    st->state = 3;
    st->request = 1;
    break;
  case 3: { /* F at the trial point: accept or take back */
    double rnew = norm2(fvec, m), rold = st->r;
    if (st->pred > 0 && (rold * rold - rnew * rnew) / st->pred > 1e-4) {
      double rho = (rold * rold - rnew * rnew) / st->pred;
      if (rho > 0.75 && st->snorm > 0.99 * st->delta) st->delta *= 2;
      else if (rho < 0.25) st->delta = st->snorm / 4;
      st->r = rnew;
      memcpy(st->fold, fvec, sizeof(double) * m);
      if (rnew < st->eps[1]) tr_stop(st, 3);
      else if (st->snorm < st->eps[3]) tr_stop(st, 5);
      else if (rold - st->linr < st->eps[4]) tr_stop(st, 6);
      else { st->state = 2; st->request = 2; }
      break;
    }
    memcpy(st->x, st->xold, sizeof(double) * n);
    st->delta = st->snorm / 4;
    if (st->delta < st->eps[0]) { tr_stop(st, 2); break; }
    if (++st->trials >= st->maxtrial && next_iteration(st)) break;
    trial_step(st, fjac);
    st->request = 1;
    break;
  }
  }
done:
  *request = st->request;
  return TR_SUCCESS;
}

static int tr_get(void **handle, int *iter, int *st_cr, double *r1, double *r2)
{
  tr_state *st = *handle;
  if (!st) return TR_INVALID_OPTION;
  *iter = st->iter;
  *st_cr = st->state == 4 ? -st->request : 0;
  *r1 = st->r0;
  *r2 = st->r;
  return TR_SUCCESS;
}

static int tr_delete(void **handle)
{
  tr_state *st = *handle;
  if (st) free(st->xl);
  free(st);
  *handle = NULL;
  return TR_SUCCESS;
}

int nmath_dtrnlsp_init(void **handle, const int *n, const int *m, double *x, const double *eps,
                       const int *maxiter, const int *maxtrial, const double *rs)
{
  return tr_init(handle, *n, *m, x, NULL, NULL, eps, *maxiter, *maxtrial, *rs);
}
int nmath_dtrnlspbc_init(void **handle, const int *n, const int *m, double *x, const double *xl,
                         const double *xu, const double *eps, const int *maxiter,
                         const int *maxtrial, const double *rs)
{
  return tr_init(handle, *n, *m, x, xl, xu, eps, *maxiter, *maxtrial, *rs);
}
int nmath_dtrnlsp_solve(void **h, const double *f, const double *j, int *r) { return tr_solve(h, f, j, r); }
int nmath_dtrnlsp_get(void **h, int *i, int *c, double *r1, double *r2) { return tr_get(h, i, c, r1, r2); }
int nmath_dtrnlsp_delete(void **h) { return tr_delete(h); }

typedef struct {
  int n, m, j, phase;
  double *x, *fjac, eps, xj, h;
} jac_state;

int nmath_djacobi_init(void **handle, const int *n, const int *m, double *x, double *fjac,
                       const double *eps)
{
  *handle = NULL;
  if (*n <= 0 || *m <= 0) return TR_INVALID_OPTION;
  jac_state *st = calloc(1, sizeof(jac_state));
  if (!st) return TR_OUT_OF_MEMORY;
  st->n = *n; st->m = *m; st->x = x; st->fjac = fjac; st->eps = *eps;
  *handle = st;
  return TR_SUCCESS;
}

int nmath_djacobi_solve(void **handle, const double *f1, const double *f2, int *request)
{
  jac_state *st = *handle;
  if (!st) return TR_INVALID_OPTION;
  if (st->phase == 1) { /* F(x + h): now F(x - h) */
    st->x[st->j] = st->xj - st->h;
    st->phase = 2;
    *request = 2;
    return TR_SUCCESS;
  }
  if (st->phase == 2) { /* both: column j */
    for (int i = 0; i < st->m; i++) st->fjac[(long)st->j * st->m + i] = (f1[i] - f2[i]) / (2 * st->h);
    st->x[st->j++] = st->xj;
  }
  if (st->j == st->n) { st->phase = 3; *request = 0; return TR_SUCCESS; }
  st->xj = st->x[st->j];
  st->h = fmax(st->eps, cbrt(DBL_EPSILON)) * fmax(1, fabs(st->xj));
  st->x[st->j] = st->xj + st->h;
  st->phase = 1;
  *request = 1;
  return TR_SUCCESS;
}

int nmath_djacobi_delete(void **handle)
{
  free(*handle);
  *handle = NULL;
  return TR_SUCCESS;
}
