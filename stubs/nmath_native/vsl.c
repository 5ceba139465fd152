/*
 * Stand-in for the vendor library's random number streams and distributions (vsl*Stream*,
 * v?Rng*), as the numeric kernel's RandGenKernel and DotNetBlas bind them, on Debian's GSL.
 * Every basic generator number (brng > 0) is GSL's MT19937 seeded with the given seed (the
 * parameters of vslNewStreamEx are folded into one seed); an abstract stream reads the caller's
 * buffer of numbers in [a, b) and calls the caller back to refill it. The distributions draw
 * through a GSL generator whose uniform numbers come from the stream, so leapfrog and skip-ahead
 * apply to them all. The method argument is accepted and not used (one method each).
 * Distributions (a location, beta scale; all float and double):
 *   Uniform a..b; Gaussian(a, sigma); GaussianMV n vectors of dimen, a + T * N(0, I) each;
 *   Exponential a + Exp(mean beta); Laplace a + Laplace(beta); Weibull a + beta * W(shape alpha);
 *   Cauchy a + beta * C; Rayleigh a + beta * sqrt(-ln U); Lognormal b + beta * exp(N(a, sigma));
 *   Gumbel a + beta * G (largest-value form, mean a + 0.5772 beta); Gamma a + Gamma(alpha, beta);
 *   Beta a + beta * B(p, q).
 * Integer: Uniform a..b-1; UniformBits 32 random bits; Bernoulli(p); Geometric(p) failures before
 *   the first success; Binomial(ntrial, p); Hypergeometric(l lot, s drawn, m marked) marked ones
 *   drawn; Poisson(lambda), PoissonV one lambda an element; Negbinomial(a, p) failures before
 *   a successes.
 * Statuses: 0 ok, -1000 bad generator number, -1006 no stream, -1100..-1103 file close, open,
 *   write, read, -3 bad argument.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <gsl/gsl_randist.h>
#include <gsl/gsl_rng.h>

enum { OK = 0, BAD_ARGUMENT = -3, BAD_BRNG = -1000, BAD_STREAM = -1006, FILE_CLOSE = -1100,
       FILE_OPEN = -1101, FILE_WRITE = -1102, FILE_READ = -1103 };

typedef struct stream stream;
typedef int (*refill)(stream *, int *n, double *buff, int *min, int *max, int *idx);
struct stream {
  gsl_rng *base;  /* MT19937; NULL for an abstract stream */
  gsl_rng *front; /* what the distributions draw from: uniform numbers of this stream */
  int brng;
  long step;      /* leapfrog: one value of every step is taken */
  int n, idx;     /* abstract stream: buffer of n numbers in [a, b), next one, refill */
  double *buff, a, b;
  refill cb;
};

static double uniform(stream *s)
{
  if (s->base) {
    double u = gsl_rng_uniform(s->base);
    for (long i = 1; i < s->step; i++) gsl_rng_get(s->base);
    return u;
  }
  if (s->idx >= s->n) {
    int n = s->n, min = s->n, max = s->n, idx = 0;
    s->cb(s, &n, s->buff, &min, &max, &idx);
    s->idx = 0;
  }
  return (s->buff[s->idx++] - s->a) / (s->b - s->a);
}

static void front_set(void *state, unsigned long seed) { (void)state; (void)seed; }
static double front_get_double(void *state) { return uniform(*(stream **)state); }
static unsigned long front_get(void *state) { return (unsigned long)(front_get_double(state) * 4294967296.0); }
static const gsl_rng_type front_type = { "stream", 0xffffffffUL, 0, sizeof(stream *), front_set,
                                         front_get, front_get_double };

static int attach_front(stream *s)
{
  if (!(s->front = gsl_rng_alloc(&front_type))) return BAD_ARGUMENT;
  *(stream **)s->front->state = s;
  return OK;
}

static int new_stream(stream **out, int brng, unsigned long seed)
{
  *out = NULL;
  if (brng <= 0) return BAD_BRNG;
  stream *s = calloc(1, sizeof *s);
  if (!s || !(s->base = gsl_rng_alloc(gsl_rng_mt19937)) || attach_front(s)) {
    if (s) gsl_rng_free(s->base);
    free(s);
    return BAD_ARGUMENT;
  }
  gsl_rng_set(s->base, seed);
  s->brng = brng;
  s->step = 1;
  *out = s;
  return OK;
}

int vslNewStream(stream **s, int brng, unsigned int seed) { return new_stream(s, brng, seed); }

int vslNewStreamEx(stream **s, int brng, int nparams, const unsigned int *params)
{
  unsigned long seed = 0;
  for (int i = 0; i < nparams; i++) seed = seed * 4294967291UL + params[i];
  return new_stream(s, brng, seed);
}

int vsldNewAbstractStream(stream **out, int n, double *buff, double a, double b, refill cb)
{
  *out = NULL;
  if (n < 1 || !buff || !cb || !(a < b)) return BAD_ARGUMENT;
  stream *s = calloc(1, sizeof *s);
  if (!s) return BAD_ARGUMENT;
  *s = (stream){ NULL, NULL, 0, 1, n, 0, buff, a, b, cb };
  if (attach_front(s)) { free(s); return BAD_ARGUMENT; }
  *out = s;
  return OK;
}

int vslDeleteStream(stream **s)
{
  if (!s || !*s) return BAD_STREAM;
  if ((*s)->base) gsl_rng_free((*s)->base);
  gsl_rng_free((*s)->front);
  free(*s);
  *s = NULL;
  return OK;
}

int vslCopyStream(stream **copy, const stream *src)
{
  *copy = NULL;
  if (!src) return BAD_STREAM;
  stream *s = malloc(sizeof *s);
  if (!s) return BAD_ARGUMENT;
  *s = *src;
  if ((src->base && !(s->base = gsl_rng_clone(src->base))) || attach_front(s)) {
    if (src->base && s->base) gsl_rng_free(s->base);
    free(s);
    return BAD_ARGUMENT;
  }
  *copy = s;
  return OK;
}

int vslSkipAheadStream(stream *s, long long nskip)
{
  if (!s) return BAD_STREAM;
  if (!s->base || nskip < 0) return BAD_ARGUMENT;
  for (long long i = 0; i < nskip; i++) uniform(s);
  return OK;
}

/* Stream k of nstreams takes values k, k + nstreams, k + 2 nstreams ... of the sequence. */
int vslLeapfrogStream(stream *s, int k, int nstreams)
{
  if (!s) return BAD_STREAM;
  if (!s->base || nstreams < 1 || k < 0 || k >= nstreams) return BAD_ARGUMENT;
  for (int i = 0; i < k; i++) gsl_rng_get(s->base);
  s->step *= nstreams;
  return OK;
}

/* File: "NMATHRNG", generator number, leapfrog step, then GSL's generator state. */
static const char magic[8] = "NMATHRNG";

int vslSaveStreamF(const stream *s, const char *filename)
{
  if (!s) return BAD_STREAM;
  if (!s->base) return BAD_ARGUMENT;
  FILE *f = fopen(filename, "wb");
  if (!f) return FILE_OPEN;
  int bad = fwrite(magic, sizeof magic, 1, f) != 1 || fwrite(&s->brng, sizeof s->brng, 1, f) != 1 ||
            fwrite(&s->step, sizeof s->step, 1, f) != 1 || gsl_rng_fwrite(f, s->base);
  if (fclose(f) && !bad) return FILE_CLOSE;
  return bad ? FILE_WRITE : OK;
}

int vslLoadStreamF(stream **out, const char *filename)
{
  *out = NULL;
  FILE *f = fopen(filename, "rb");
  if (!f) return FILE_OPEN;
  char head[8];
  int brng = 0;
  long step = 0;
  stream *s = NULL;
  int status = fread(head, sizeof head, 1, f) != 1 || memcmp(head, magic, sizeof head) ||
                       fread(&brng, sizeof brng, 1, f) != 1 || fread(&step, sizeof step, 1, f) != 1
                   ? FILE_READ
                   : new_stream(&s, brng, 0);
  if (!status && gsl_rng_fread(f, s->base)) status = FILE_READ;
  if (fclose(f) && !status) status = FILE_CLOSE;
  if (status) {
    if (s) vslDeleteStream(&s);
    return status;
  }
  s->step = step;
  *out = s;
  return OK;
}

/* A distribution: checks the stream and the arguments, then draws each element. The
 * parameter list comes in parentheses, after a leading comma. */
#define ARGS(...) __VA_ARGS__
#define DRAW(name, T, params, valid, value)                                        \
  int name(int method, stream *s, int n, T *r ARGS params)                         \
  {                                                                                \
    (void)method;                                                                  \
    if (!s) return BAD_STREAM;                                                     \
    if (n < 0 || !(valid)) return BAD_ARGUMENT;                                    \
    gsl_rng *g = s->front;                                                         \
    (void)g;                                                                       \
    for (int i = 0; i < n; i++) r[i] = (T)(value);                                 \
    return OK;                                                                     \
  }
#define REAL2(name, x, y, valid, value)                                            \
  DRAW(vs##name, float, (, float x, float y), valid, value)                        \
  DRAW(vd##name, double, (, double x, double y), valid, value)
#define REAL3(name, x, y, z, valid, value)                                         \
  DRAW(vs##name, float, (, float x, float y, float z), valid, value)               \
  DRAW(vd##name, double, (, double x, double y, double z), valid, value)
#define REAL4(name, x, y, z, w, valid, value)                                      \
  DRAW(vs##name, float, (, float x, float y, float z, float w), valid, value)      \
  DRAW(vd##name, double, (, double x, double y, double z, double w), valid, value)

REAL2(RngUniform, a, b, a < b, a + (b - a) * uniform(s))
REAL2(RngGaussian, a, sigma, sigma > 0, a + gsl_ran_gaussian(g, sigma))
REAL2(RngExponential, a, beta, beta > 0, a + gsl_ran_exponential(g, beta))
REAL2(RngLaplace, a, beta, beta > 0, a + gsl_ran_laplace(g, beta))
REAL3(RngWeibull, alpha, a, beta, alpha > 0 && beta > 0, a + gsl_ran_weibull(g, beta, alpha))
REAL2(RngCauchy, a, beta, beta > 0, a + gsl_ran_cauchy(g, beta))
REAL2(RngRayleigh, a, beta, beta > 0, a + beta * sqrt(-log1p(-uniform(s))))
REAL4(RngLognormal, a, sigma, b, beta, sigma > 0 && beta > 0, b + beta * gsl_ran_lognormal(g, a, sigma))
REAL2(RngGumbel, a, beta, beta > 0, a + beta * gsl_ran_gumbel1(g, 1, 1))
REAL3(RngGamma, alpha, a, beta, alpha > 0 && beta > 0, a + gsl_ran_gamma(g, alpha, beta))
REAL4(RngBeta, p, q, a, beta, p > 0 && q > 0 && beta > 0, a + beta * gsl_ran_beta(g, p, q))

/* n vectors of dimen elements, each a + T z: a the mean vector, z standard normal, T the lower
 * triangular Cholesky factor of the covariance, stored as mstorage says (0 full, row by row;
 * 1 the lower triangle packed by rows; 2 the diagonal only). */
#define GAUSSIAN_MV(name, T)                                                             \
  int name(int method, stream *s, int n, T *r, int dimen, int mstorage, const T *a, const T *t) \
  {                                                                                      \
    (void)method;                                                                        \
    if (!s) return BAD_STREAM;                                                           \
    if (n < 0 || dimen < 1 || mstorage < 0 || mstorage > 2) return BAD_ARGUMENT;         \
    double z[dimen];                                                                     \
    for (int k = 0; k < n; k++, r += dimen) {                                            \
      for (int i = 0; i < dimen; i++) z[i] = gsl_ran_gaussian(s->front, 1);             \
      for (int i = 0; i < dimen; i++) {                                                  \
        double v = a[i];                                                                 \
        for (int j = 0; j <= i; j++)                                                     \
          v += (mstorage == 0 ? t[i * dimen + j] : mstorage == 1 ? t[i * (i + 1) / 2 + j] \
                : j == i ? t[i] : 0) * z[j];                                             \
        r[i] = (T)v;                                                                     \
      }                                                                                  \
    }                                                                                    \
    return OK;                                                                           \
  }
GAUSSIAN_MV(vsRngGaussianMV, float)
GAUSSIAN_MV(vdRngGaussianMV, double)

DRAW(viRngUniform, int, (, int a, int b), a < b, a + floor((b - (double)a) * uniform(s)))
DRAW(viRngUniformBits, int, (), 1, (unsigned int)(uniform(s) * 4294967296.0))
DRAW(viRngBernoulli, int, (, double p), p >= 0 && p <= 1, gsl_ran_bernoulli(g, p))
DRAW(viRngGeometric, int, (, double p), p > 0 && p <= 1, gsl_ran_geometric(g, p) - 1)
DRAW(viRngBinomial, int, (, int ntrial, double p), ntrial >= 0 && p >= 0 && p <= 1,
     gsl_ran_binomial(g, p, ntrial))
DRAW(viRngHypergeometric, int, (, int l, int drawn, int m),
     l >= 0 && drawn >= 0 && drawn <= l && m >= 0 && m <= l, gsl_ran_hypergeometric(g, m, l - m, drawn))
DRAW(viRngPoisson, int, (, double lambda), lambda > 0, gsl_ran_poisson(g, lambda))
DRAW(viRngPoissonV, int, (, const double *lambda), lambda != NULL, gsl_ran_poisson(g, lambda[i]))
DRAW(viRngNegbinomial, int, (, double a, double p), a > 0 && p > 0 && p <= 1,
     gsl_ran_negative_binomial(g, p, a))
