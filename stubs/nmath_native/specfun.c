/*
 * Part of the nmath_native stand-in (see nmath_native.c): the special functions that the numeric
 * kernel's SpecialFunctionsKernel binds from the vendor library "nmath_sf_x86.dll", in the
 * vendor's argument forms, named nmath_sf_* and mapped by dllmap (j0, j1, jn, y0, y1, yn go to
 * libm itself). They hand on to Debian's GSL (libgsl27); polylog and the amplitude of ellpj are
 * written here. GSL's error handler is off: a domain error gives NaN, an overflow infinity.
 * Note the forms: zetac is zeta(x) - 1, ellpk and ellpe take the complementary parameter 1 - m,
 * incbet takes (a, b, x), igami inverts the complemented incomplete gamma.
 */
#include <math.h>
#include <gsl/gsl_cdf.h>
#include <gsl/gsl_errno.h>
#include <gsl/gsl_sf.h>

__attribute__((constructor)) static void gsl_errors_off(void)
{
  gsl_set_error_handler_off();
}

int nmath_sf_airy(double x, double *ai, double *aip, double *bi, double *bip)
{
  *ai = gsl_sf_airy_Ai(x, GSL_PREC_DOUBLE);
  *aip = gsl_sf_airy_Ai_deriv(x, GSL_PREC_DOUBLE);
  *bi = gsl_sf_airy_Bi(x, GSL_PREC_DOUBLE);
  *bip = gsl_sf_airy_Bi_deriv(x, GSL_PREC_DOUBLE);
  return 0;
}

double nmath_sf_zetac(double x) { return gsl_sf_zetam1(x); }
double nmath_sf_fac(int n) { return n < 0 ? NAN : gsl_sf_fact((unsigned)n); }
double nmath_sf_gamma(double x) { return gsl_sf_gamma(x); }
double nmath_sf_lgam(double x) { return gsl_sf_lngamma(x); }
double nmath_sf_rgamma(double x) { return gsl_sf_gammainv(x); }
double nmath_sf_igam(double a, double x) { return gsl_sf_gamma_inc_P(a, x); }
double nmath_sf_igamc(double a, double x) { return gsl_sf_gamma_inc_Q(a, x); }
double nmath_sf_igami(double a, double p) { return gsl_cdf_gamma_Qinv(p, a, 1.0); }
double nmath_sf_psi(double x) { return gsl_sf_psi(x); }
double nmath_sf_beta(double a, double b) { return gsl_sf_beta(a, b); }
double nmath_sf_incbet(double a, double b, double x) { return gsl_sf_beta_inc(a, b, x); }
double nmath_sf_ellpk(double m1) { return gsl_sf_ellint_Kcomp(sqrt(1 - m1), GSL_PREC_DOUBLE); }
double nmath_sf_ellpe(double m1) { return gsl_sf_ellint_Ecomp(sqrt(1 - m1), GSL_PREC_DOUBLE); }
double nmath_sf_ellik(double phi, double m) { return gsl_sf_ellint_F(phi, sqrt(m), GSL_PREC_DOUBLE); }
double nmath_sf_ellie(double phi, double m) { return gsl_sf_ellint_E(phi, sqrt(m), GSL_PREC_DOUBLE); }
double nmath_sf_i0(double x) { return gsl_sf_bessel_I0(x); }
double nmath_sf_i1(double x) { return gsl_sf_bessel_I1(x); }
double nmath_sf_iv(double v, double x) { return gsl_sf_bessel_Inu(v, x); }
double nmath_sf_jv(double v, double x) { return gsl_sf_bessel_Jnu(v, x); }
double nmath_sf_k0(double x) { return gsl_sf_bessel_K0(x); }
double nmath_sf_k1(double x) { return gsl_sf_bessel_K1(x); }
double nmath_sf_kn(int n, double x) { return gsl_sf_bessel_Kn(n, x); }
double nmath_sf_yv(double v, double x) { return gsl_sf_bessel_Ynu(v, x); }
double nmath_sf_hyperg(double a, double b, double x) { return gsl_sf_hyperg_1F1(a, b, x); }
double nmath_sf_hyp2f1(double a, double b, double c, double x) { return gsl_sf_hyperg_2F1(a, b, c, x); }
double nmath_sf_ei(double x) { return gsl_sf_expint_Ei(x); }

/* Jacobian elliptic functions of u and parameter m, and the amplitude phi (sn = sin phi,
 * cn = cos phi), continued past +-pi by the quarter period K: am(u + 2K) = am(u) + pi.
 * Returns 0, or -1 outside GSL's domain, as a double (the kernel binds it so). */
double nmath_sf_ellpj(double u, double m, double *sn, double *cn, double *dn, double *phi)
{
  int status = gsl_sf_elljac_e(u, m, sn, cn, dn);
  double k = m < 1 ? gsl_sf_ellint_Kcomp(sqrt(m), GSL_PREC_DOUBLE) : INFINITY;
  *phi = atan2(*sn, *cn);
  if (isfinite(k)) *phi += 2 * M_PI * round((M_PI * u / (2 * k) - *phi) / (2 * M_PI));
  return status == GSL_SUCCESS ? 0 : -1;
}

/* Li_n(x) = sum x^k / k^n for integer n >= 0 and real x (x <= 1 when n >= 2). */
double nmath_sf_polylog(int n, double x)
{
  if (n == 0) return x / (1 - x);
  if (n == 1) return -log1p(-x);
  if (n < 0 || x > 1) return NAN;
  if (x == 1) return gsl_sf_zeta_int(n);
  if (n == 2) return gsl_sf_dilog(x);
  if (x < -1) { /* inversion: Li_n(x) + (-1)^n Li_n(1/x) in powers of ln(-x) */
    double l = log(-x), sum = -pow(l, n) / gsl_sf_fact(n);
    for (int k = 1; 2 * k <= n; k++)
      sum -= 2 * pow(l, n - 2 * k) / gsl_sf_fact(n - 2 * k) * (1 - pow(2, 1 - 2 * k)) * gsl_sf_zeta_int(2 * k);
    return sum - (n % 2 ? -1 : 1) * nmath_sf_polylog(n, 1 / x);
  }
  if (x < -0.5) return pow(2, 1 - n) * nmath_sf_polylog(n, x * x) - nmath_sf_polylog(n, -x);
  if (x > 0.5) { /* series in mu = ln x */
    double mu = log(x), h = 0, sum = 0, term = 1;
    for (int i = 1; i < n; i++) h += 1.0 / i;
    for (int k = 0; k < 60; k++, term *= mu / k)
      sum += k == n - 1 ? term * (h - log(-mu)) : gsl_sf_zeta_int(n - k) * term;
    return sum;
  }
  double sum = 0, p = 1;
  for (int k = 1; k < 200; k++) {
    p *= x;
    double t = p / pow(k, n);
    sum += t;
    if (fabs(t) < 1e-17 * fabs(sum)) break;
  }
  return sum;
}
