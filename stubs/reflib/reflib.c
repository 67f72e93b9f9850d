/* Plain native stand-in for the refrigerant-property libraries (ASEREP32/64, ASEREPn32/64, CO2LIB32/64), written from the callers in this tree; not the vendor's code. */

/*
 * Only the entry points that Caldedex.Vap.Reflib's wrappers call are exported, with the
 * signatures of their DllImports. Units as the callers use them: K, Pa, J/kg, J/(kg K), m3/kg.
 *
 * Error convention (read from the wrappers): the ILK_* functions return a VARIANT_BOOL that is
 * TRUE (-1) on failure and FALSE (0) on success, and write -999 into the output on failure;
 * the *CO2 routines return nothing and write -999 into their output. A volume of -1 passed to
 * PTVCO2, TPVCO2 or HTVCO2 means "not given" (saturation state).
 *
 * Model: Peng-Robinson equation of state (van der Waals one-fluid mixing, k_ij = 0) with
 * ideal-gas heat capacities cp0 = c0 + c1*T; enthalpy and entropy are the ideal-gas part plus
 * the EOS departure, referred to h' = 200 kJ/kg and s' = 1 kJ/(kg K) for the saturated
 * (bubble) liquid at 0 degC (IIR). Pure-fluid saturation pressure comes from equal fugacities
 * of the EOS; blends use Raoult's law over their components (bubble and dew pressure), which
 * gives the temperature glide of zeotropic blends. Inverse functions are solved by iteration
 * on the same forward functions, so they invert them.
 */

#include <math.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#if defined(__i386__)
#define CALL __attribute__((stdcall))
#else
#define CALL
#endif
#define EXPORT __attribute__((visibility("default")))

typedef short VBOOL;                 /* VARIANT_BOOL */
#define VB_OK ((VBOOL)0)             /* VARIANT_FALSE: the wrappers read FALSE as success */
#define VB_ERR ((VBOOL)-1)           /* VARIANT_TRUE: the wrappers throw */
#define ERR_VALUE (-999.0)

#define R_GAS 8.314462618            /* J/(mol K) */
#define T_REF 273.15                 /* IIR reference temperature, K */
#define P0 101325.0                  /* ideal-gas entropy reference pressure, Pa */
#define T_HIGH 1000.0                /* upper temperature bound of the iterations, K */
#define SQ2 1.4142135623730951
#define MAXC 5

typedef struct {
    double Tc, Pc, w, M;             /* K, Pa, -, kg/mol */
    double c0, c1;                   /* cp0 = c0 + c1*T, J/(mol K) */
} comp_t;

enum { C32, C125, C134A, C143A, C22, C717, C744, C1234YF, C1234ZE, C227EA, NCOMP };

static const comp_t comps[NCOMP] = {
    /*             Tc        Pc         omega    M          c0     c1   */
    [C32]     = { 351.255, 5.7820e6, 0.2769,  0.052024, 19.4, 0.079 },
    [C125]    = { 339.173, 3.6177e6, 0.3052,  0.120022, 46.9, 0.164 },
    [C134A]   = { 374.21,  4.0593e6, 0.32684, 0.102032, 38.9, 0.161 },
    [C143A]   = { 345.857, 3.7610e6, 0.2615,  0.084040, 30.2, 0.162 },
    [C22]     = { 369.295, 4.9900e6, 0.22082, 0.086468, 29.4, 0.089 },
    [C717]    = { 405.40,  11.333e6, 0.25601, 0.017031, 26.7, 0.030 },
    [C744]    = { 304.13,  7.3773e6, 0.22394, 0.044010, 24.9, 0.041 },
    [C1234YF] = { 367.85,  3.3822e6, 0.276,   0.114042, 50.2, 0.180 },
    [C1234ZE] = { 382.513, 3.6349e6, 0.313,   0.114042, 46.7, 0.180 },
    [C227EA]  = { 374.9,   2.9250e6, 0.357,   0.170029, 68.4, 0.220 },
};

typedef struct {
    const char *name;
    int n;
    int ci[MAXC];
    double wmass[MAXC];              /* mass fractions */
    /* filled by init_fluids() */
    double x[MAXC];                  /* mole fractions */
    double M, c0, c1;                /* kg/mol, mixture cp0 coefficients */
    double Tc, Pc;                   /* pseudo-critical point of the EOS (exact for pure fluids) */
    double Tlo, Tsat_max;            /* K: lower bound; saturation exists below Tsat_max */
    double h_off, s_off;             /* J/kg, J/(kg K): IIR reference offsets */
} fluid_t;

static fluid_t fluids[] = {
    { .name = "R134a", .n = 1, .ci = { C134A }, .wmass = { 1 } },
    { .name = "R22", .n = 1, .ci = { C22 }, .wmass = { 1 } },
    { .name = "R717", .n = 1, .ci = { C717 }, .wmass = { 1 } },
    { .name = "R744", .n = 1, .ci = { C744 }, .wmass = { 1 } },
    { .name = "R404A", .n = 3, .ci = { C125, C143A, C134A }, .wmass = { 0.44, 0.52, 0.04 } },
    { .name = "R407C", .n = 3, .ci = { C32, C125, C134A }, .wmass = { 0.23, 0.25, 0.52 } },
    { .name = "R410A", .n = 2, .ci = { C32, C125 }, .wmass = { 0.50, 0.50 } },
    { .name = "R448A", .n = 5, .ci = { C32, C125, C1234YF, C134A, C1234ZE }, .wmass = { 0.26, 0.26, 0.20, 0.21, 0.07 } },
    { .name = "R449A", .n = 4, .ci = { C32, C125, C1234YF, C134A }, .wmass = { 0.243, 0.247, 0.253, 0.257 } },
    { .name = "R513A", .n = 2, .ci = { C1234YF, C134A }, .wmass = { 0.56, 0.44 } },
    { .name = "R515B", .n = 2, .ci = { C1234ZE, C227EA }, .wmass = { 0.911, 0.089 } },
};
#define NFLUID ((int)(sizeof(fluids) / sizeof(fluids[0])))

static int g_ready;
static double g_ext[NCOMP];          /* slope of ln(p/pc) over (1 - Tc/T) above Tc (blends only) */

/* ---------------------------------------------------------------- root finding */

typedef double (*fn_t)(double x, void *ctx, int *err);

/* Illinois (modified regula falsi) on a bracket [lo, hi]; 0 on success. */
static int solve(fn_t fn, void *ctx, double lo, double hi, double tol, double *x)
{
    int err = 0, side = 0, i;
    double flo = fn(lo, ctx, &err), fhi, xm, fm;
    if (err) return -1;
    fhi = fn(hi, ctx, &err);
    if (err) return -1;
    if (flo == 0) { *x = lo; return 0; }
    if (fhi == 0) { *x = hi; return 0; }
    if ((flo > 0) == (fhi > 0)) return -1;
    for (i = 0; i < 300; i++) {
        xm = (lo * fhi - hi * flo) / (fhi - flo);
        if (!(xm > lo && xm < hi)) xm = 0.5 * (lo + hi);
        fm = fn(xm, ctx, &err);
        if (err) return -1;
        if (fm == 0 || hi - lo < tol) { *x = xm; return 0; }
        if ((fm > 0) == (fhi > 0)) {
            hi = xm; fhi = fm;
            if (side == 1) flo *= 0.5;
            side = 1;
        } else {
            lo = xm; flo = fm;
            if (side == -1) fhi *= 0.5;
            side = -1;
        }
        if (hi - lo < tol) { *x = 0.5 * (lo + hi); return 0; }
    }
    return -1;
}

/* ---------------------------------------------------------------- Peng-Robinson */

/* Real roots Z > B of Z^3 - (1-B)Z^2 + (A-3B^2-2B)Z - (AB-B^2-B^3) = 0, ascending. */
static int cubic_z(double A, double B, double z[3])
{
    double c2 = -(1 - B), c1 = A - 3 * B * B - 2 * B, c0 = -(A * B - B * B - B * B * B);
    double p = c1 - c2 * c2 / 3, q = 2 * c2 * c2 * c2 / 27 - c2 * c1 / 3 + c0;
    double d = q * q / 4 + p * p * p / 27, r[3];
    int n, i, k, m = 0;
    if (d > 0) {
        double s = sqrt(d);
        r[0] = cbrt(-q / 2 + s) + cbrt(-q / 2 - s) - c2 / 3;
        n = 1;
    } else {
        double rho = 2 * sqrt(-p / 3);
        double th = acos(fmax(-1.0, fmin(1.0, 3 * q / (p * rho))));
        for (i = 0; i < 3; i++) r[i] = rho * cos((th - 2 * M_PI * i) / 3) - c2 / 3;
        n = 3;
    }
    for (i = 0; i < n; i++) {
        double t = r[i];
        for (k = 0; k < 2; k++) {   /* polish */
            double f = ((t + c2) * t + c1) * t + c0, df = (3 * t + 2 * c2) * t + c1;
            if (df != 0) t -= f / df;
        }
        if (t > B && isfinite(t)) z[m++] = t;
    }
    for (i = 0; i < m; i++)
        for (k = i + 1; k < m; k++)
            if (z[k] < z[i]) { double t = z[i]; z[i] = z[k]; z[k] = t; }
    return m;
}

/* sqrt(a_i) and its T-derivative, b_i of one component */
static void comp_ab(int ci, double T, double *sa, double *dsa, double *b)
{
    const comp_t *c = &comps[ci];
    double ac = 0.45724 * R_GAS * R_GAS * c->Tc * c->Tc / c->Pc;
    double k = 0.37464 + 1.54226 * c->w - 0.26992 * c->w * c->w;
    *sa = sqrt(ac) * (1 + k * (1 - sqrt(T / c->Tc)));
    *dsa = -sqrt(ac) * k / (2 * sqrt(T * c->Tc));
    *b = 0.07780 * R_GAS * c->Tc / c->Pc;
}

static void mix_ab(const fluid_t *f, double T, double *a, double *dadT, double *b)
{
    double sa = 0, dsa = 0, bb = 0, s, ds, bi;
    int i;
    for (i = 0; i < f->n; i++) {
        comp_ab(f->ci[i], T, &s, &ds, &bi);
        sa += f->x[i] * s; dsa += f->x[i] * ds; bb += f->x[i] * bi;
    }
    *a = sa * sa; *dadT = 2 * sa * dsa; *b = bb;
}

static double lnphi(double Z, double A, double B)
{
    return Z - 1 - log(Z - B) - A / (2 * SQ2 * B) * log((Z + (1 + SQ2) * B) / (Z + (1 - SQ2) * B));
}

/* Saturation pressure of a pure component from equal fugacities (T < Tc). */
static int psat_pure(int ci, double T, double *P)
{
    const comp_t *c = &comps[ci];
    double sa, dsa, b, a, lo = 0, hi = c->Pc, lp, z[3];
    int i, n;
    if (!(T > 0) || T >= c->Tc) return -1;
    comp_ab(ci, T, &sa, &dsa, &b);
    a = sa * sa;
    lp = log(c->Pc) + 5.373 * (1 + c->w) * (1 - c->Tc / T);   /* Wilson estimate */
    if (lp >= log(hi)) lp = log(0.99 * hi);
    for (i = 0; i < 200; i++) {
        double p = exp(lp), A = a * p / (R_GAS * R_GAS * T * T), B = b * p / (R_GAS * T), f, nl;
        n = cubic_z(A, B, z);
        if (n >= 2 && z[n - 1] - z[0] > 1e-10) {
            f = lnphi(z[0], A, B) - lnphi(z[n - 1], A, B);
            if (fabs(f) < 1e-12) { *P = p; return 0; }
            if (f > 0) lo = p; else hi = p;
            nl = lp - f / (z[0] - z[n - 1]);
        } else {
            if (n < 1) return -1;
            if (z[0] > (1 - B) / 3) lo = p; else hi = p;   /* vapour-like: p too low */
            nl = 1e300;
        }
        if (!(nl > (lo > 0 ? log(lo) : -1e300) && nl < log(hi)))
            nl = lo > 0 ? 0.5 * (log(lo) + log(hi)) : log(hi) - 1;
        if (lo > 0 && hi - lo < 1e-13 * hi) { *P = 0.5 * (lo + hi); return 0; }
        lp = nl;
    }
    return -1;
}

/* Component vapour pressure for Raoult's law; above Tc continued as ln(p/pc) = A(1 - Tc/T). */
static int psat_comp(int ci, double T, double *P)
{
    const comp_t *c = &comps[ci];
    if (T < c->Tc) return psat_pure(ci, T, P);
    *P = c->Pc * exp(g_ext[ci] * (1 - c->Tc / T));
    return 0;
}

/* ---------------------------------------------------------------- fluid properties (per mol) */

/* Real volume roots (m3/mol) at T, p, ascending. */
static int roots_Tp(const fluid_t *f, double T, double p, double v[3])
{
    double a, da, b, z[3];
    int n, i;
    if (!(T > 0) || !(p > 0)) return 0;
    mix_ab(f, T, &a, &da, &b);
    n = cubic_z(a * p / (R_GAS * R_GAS * T * T), b * p / (R_GAS * T), z);
    for (i = 0; i < n; i++) v[i] = z[i] * R_GAS * T / p;
    return n;
}

/* liq != 0: smallest root, else largest; m3/mol, -1 if none */
static double v_root(const fluid_t *f, double T, double p, int liq)
{
    double v[3];
    int n = roots_Tp(f, T, p, v);
    if (n < 1) return -1;
    return liq ? v[0] : v[n - 1];
}

static double p_Tv(const fluid_t *f, double T, double v)
{
    double a, da, b;
    mix_ab(f, T, &a, &da, &b);
    return R_GAS * T / (v - b) - a / (v * v + 2 * b * v - b * b);
}

/* J/kg */
static double h_Tv_eos(const fluid_t *f, double T, double v)
{
    double a, da, b, L, h;
    mix_ab(f, T, &a, &da, &b);
    L = log((v + (1 + SQ2) * b) / (v + (1 - SQ2) * b));
    h = f->c0 * (T - T_REF) + 0.5 * f->c1 * (T * T - T_REF * T_REF)
        + p_Tv(f, T, v) * v - R_GAS * T + (T * da - a) / (2 * SQ2 * b) * L;
    return h / f->M + f->h_off;
}

/* J/(kg K) */
static double s_Tv_eos(const fluid_t *f, double T, double v)
{
    double a, da, b, L, s;
    mix_ab(f, T, &a, &da, &b);
    L = log((v + (1 + SQ2) * b) / (v + (1 - SQ2) * b));
    s = f->c0 * log(T / T_REF) + f->c1 * (T - T_REF)
        + R_GAS * log((v - b) * P0 / (R_GAS * T)) + da / (2 * SQ2 * b) * L;
    return s / f->M + f->s_off;
}

/* ---------------------------------------------------------------- saturation */

static int p_bub(const fluid_t *f, double T, double *p)
{
    double s = 0, pi;
    int i;
    if (!(T >= f->Tlo && T < f->Tsat_max)) return -1;
    if (f->n == 1) return psat_pure(f->ci[0], T, p);
    for (i = 0; i < f->n; i++) {
        if (psat_comp(f->ci[i], T, &pi)) return -1;
        s += f->x[i] * pi;
    }
    *p = s;
    return 0;
}

static int p_dew(const fluid_t *f, double T, double *p)
{
    double s = 0, pi;
    int i;
    if (!(T >= f->Tlo && T < f->Tsat_max)) return -1;
    if (f->n == 1) return psat_pure(f->ci[0], T, p);
    for (i = 0; i < f->n; i++) {
        if (psat_comp(f->ci[i], T, &pi)) return -1;
        s += f->x[i] / pi;
    }
    *p = 1 / s;
    return 0;
}

typedef struct { const fluid_t *f; double p, target; int mode; } ctx_t;

static double f_sat(double T, void *vc, int *err)
{
    ctx_t *c = vc;
    double p;
    if ((c->mode ? p_dew : p_bub)(c->f, T, &p)) { *err = 1; return 0; }
    return log(p) - log(c->p);
}

/* dew != 0: dew temperature, else bubble temperature at p */
static int t_sat(const fluid_t *f, double p, int dew, double *T)
{
    ctx_t c = { f, p, 0, dew };
    if (!(p > 0)) return -1;
    return solve(f_sat, &c, f->Tlo, f->Tsat_max * (1 - 1e-12), 1e-10, T);
}

/* saturated liquid (bubble) and vapour (dew) volumes at T, m3/mol */
static int sat_volumes(const fluid_t *f, double T, double *vL, double *vV)
{
    double pb, pd;
    if (p_bub(f, T, &pb) || p_dew(f, T, &pd)) return -1;
    *vL = v_root(f, T, pb, 1);
    *vV = v_root(f, T, pd, 0);
    return (*vL > 0 && *vV > 0) ? 0 : -1;
}

/* saturated liquid enthalpy at T, J/kg */
static int h_liq(const fluid_t *f, double T, double *h)
{
    double vL, vV;
    if (sat_volumes(f, T, &vL, &vV)) return -1;
    *h = h_Tv_eos(f, T, vL);
    return 0;
}

/* enthalpy from T and v; inside the saturation dome by the lever rule */
static int h_Tv(const fluid_t *f, double T, double v, double *h)
{
    double a, da, b, vL, vV;
    if (!(T > 0)) return -1;
    mix_ab(f, T, &a, &da, &b);
    if (!(v > b)) return -1;
    if (T >= f->Tlo && T < f->Tsat_max && sat_volumes(f, T, &vL, &vV) == 0 && v > vL && v < vV) {
        double q = (v - vL) / (vV - vL);
        *h = (1 - q) * h_Tv_eos(f, T, vL) + q * h_Tv_eos(f, T, vV);
    } else
        *h = h_Tv_eos(f, T, v);
    return isfinite(*h) ? 0 : -1;
}

/* pressure from T and v; inside the dome the saturation pressure */
static int p_Tv_dome(const fluid_t *f, double T, double v, double *p)
{
    double a, da, b, vL, vV;
    if (!(T > 0)) return -1;
    mix_ab(f, T, &a, &da, &b);
    if (!(v > b)) return -1;
    if (T >= f->Tlo && T < f->Tsat_max && sat_volumes(f, T, &vL, &vV) == 0 && v > vL && v < vV) {
        double pb, pd, q = (v - vL) / (vV - vL);
        p_bub(f, T, &pb); p_dew(f, T, &pd);
        *p = (1 - q) * pb + q * pd;
    } else
        *p = p_Tv(f, T, v);
    return isfinite(*p) && *p > 0 ? 0 : -1;
}

static double f_pTv(double T, void *vc, int *err)
{
    ctx_t *c = vc;
    double p;
    if (p_Tv_dome(c->f, T, c->target, &p)) { *err = 1; return 0; }
    return p - c->p;
}

/* ---------------------------------------------------------------- single phase at (T, p) */

/* volume of the stable single phase at T, p (m3/mol) */
static int v_single(const fluid_t *f, double T, double p, double *v)
{
    double Tb;
    int liq = 0;
    if (!(p > 0) || !(T > 0)) return -1;
    if (p < f->Pc && t_sat(f, p, 0, &Tb) == 0 && T < Tb) liq = 1;
    *v = v_root(f, T, p, liq);
    return *v > 0 ? 0 : -1;
}

/* mode 0: enthalpy, 1: entropy; on the branch liq (smallest root) or vapour (largest root) */
static double prop_Tp(const fluid_t *f, double T, double p, int mode, int liq, double *v, int *err)
{
    double vv = v_root(f, T, p, liq);
    if (!(vv > 0)) { *err = 1; return 0; }
    if (v) *v = vv;
    return mode ? s_Tv_eos(f, T, vv) : h_Tv_eos(f, T, vv);
}

typedef struct { const fluid_t *f; double p, target; int mode, liq; } bctx_t;

static double f_branch(double T, void *vc, int *err)
{
    bctx_t *c = vc;
    return prop_Tp(c->f, T, c->p, c->mode, c->liq, 0, err) - c->target;
}

/* Temperature (and volume, m3/mol) from p and h (mode 0) or s (mode 1). */
static int T_from_p(const fluid_t *f, double p, double target, int mode, double *T, double *v)
{
    bctx_t c = { f, p, target, mode, 0 };
    double Tb, Td, yL, yV, vL, vV, lo = f->Tlo, hi = T_HIGH;
    int err = 0;
    if (!(p > 0) || !isfinite(target)) return -1;
    if (p < f->Pc && t_sat(f, p, 0, &Tb) == 0 && t_sat(f, p, 1, &Td) == 0) {
        yL = prop_Tp(f, Tb, p, mode, 1, &vL, &err);
        yV = prop_Tp(f, Td, p, mode, 0, &vV, &err);
        if (err) return -1;
        if (target < yL) { c.liq = 1; hi = Tb; }
        else if (target > yV) { lo = Td; }
        else {
            double q = (target - yL) / (yV - yL);
            *T = Tb + q * (Td - Tb);
            *v = vL + q * (vV - vL);
            return 0;
        }
    }
    if (solve(f_branch, &c, lo, hi, 1e-10, T)) return -1;
    *v = v_root(f, *T, p, c.liq);
    return *v > 0 ? 0 : -1;
}

/* ---------------------------------------------------------------- set-up */

static double f_crit(double T, void *vc, int *err)
{
    double a, da, b;
    (void)err;
    mix_ab(vc, T, &a, &da, &b);
    return a / (b * R_GAS * T) - 0.45724 / 0.07780;
}

static void init_fluids(void)
{
    int i, k;
    if (g_ready) return;
    for (k = 0; k < NCOMP; k++) {
        double p95;
        g_ext[k] = psat_pure(k, 0.95 * comps[k].Tc, &p95) == 0
            ? log(p95 / comps[k].Pc) / (1 - 1 / 0.95) : 7.0;
    }
    for (i = 0; i < NFLUID; i++) {
        fluid_t *f = &fluids[i];
        double sum = 0, a, da, b, vL, vV, tcmin = 1e9;
        for (k = 0; k < f->n; k++) sum += f->wmass[k] / comps[f->ci[k]].M;
        f->M = f->c0 = f->c1 = 0;
        for (k = 0; k < f->n; k++) {
            const comp_t *c = &comps[f->ci[k]];
            f->x[k] = f->wmass[k] / c->M / sum;
            f->M += f->x[k] * c->M;
            f->c0 += f->x[k] * c->c0;
            f->c1 += f->x[k] * c->c1;
            if (c->Tc < tcmin) tcmin = c->Tc;
        }
        if (f->n == 1) {
            f->Tc = comps[f->ci[0]].Tc;
            f->Pc = comps[f->ci[0]].Pc;
        } else {
            if (solve(f_crit, f, 150, 700, 1e-9, &f->Tc)) f->Tc = tcmin;
            mix_ab(f, f->Tc, &a, &da, &b);
            f->Pc = 0.07780 * R_GAS * f->Tc / b;
        }
        f->Tlo = 0.45 * tcmin;
        f->Tsat_max = f->Tc;
        f->h_off = f->s_off = 0;
        if (sat_volumes(f, T_REF, &vL, &vV) == 0) {
            f->h_off = 200000.0 - h_Tv_eos(f, T_REF, vL);
            f->s_off = 1000.0 - s_Tv_eos(f, T_REF, vL);
        }
    }
    g_ready = 1;
}

static const fluid_t *find_fluid(const char *name)
{
    char buf[32];
    size_t n;
    int i;
    if (!name) return 0;
    init_fluids();
    while (isspace((unsigned char)*name)) name++;
    n = strlen(name);
    while (n > 0 && isspace((unsigned char)name[n - 1])) n--;
    if (n == 0 || n >= sizeof buf) return 0;
    memcpy(buf, name, n);
    buf[n] = 0;
    for (i = 0; i < NFLUID; i++)
        if (strcasecmp(buf, fluids[i].name) == 0) return &fluids[i];
    return 0;
}

static VBOOL put(int rc, double value, double *out)
{
    if (rc != 0 || !isfinite(value)) { *out = ERR_VALUE; return VB_ERR; }
    *out = value;
    return VB_OK;
}

/* ---------------------------------------------------------------- ASEREP / ASEREPn entry points */

/* The real library loads its reference files from RefPath; the stand-in has its data built in. */
EXPORT CALL VBOOL ILK_Set_Fluids(const char *RefPath)
{
    (void)RefPath;
    init_fluids();
    return VB_OK;
}

EXPORT CALL VBOOL ILK_pc(const char *Refr, double *pc)
{
    const fluid_t *f = find_fluid(Refr);
    return put(f ? 0 : -1, f ? f->Pc : 0, pc);
}

EXPORT CALL VBOOL ILK_p_B(const char *Refr, double T, double *p_B)
{
    const fluid_t *f = find_fluid(Refr);
    double p = 0;
    int rc = f ? p_bub(f, T, &p) : -1;
    return put(rc, p, p_B);
}

EXPORT CALL VBOOL ILK_p_D(const char *Refr, double T, double *p_D)
{
    const fluid_t *f = find_fluid(Refr);
    double p = 0;
    int rc = f ? p_dew(f, T, &p) : -1;
    return put(rc, p, p_D);
}

EXPORT CALL VBOOL ILK_t_B(const char *Refr, double P, double *t_B)
{
    const fluid_t *f = find_fluid(Refr);
    double T = 0;
    int rc = f ? t_sat(f, P, 0, &T) : -1;
    return put(rc, T, t_B);
}

EXPORT CALL VBOOL ILK_t_D(const char *Refr, double P, double *t_D)
{
    const fluid_t *f = find_fluid(Refr);
    double T = 0;
    int rc = f ? t_sat(f, P, 1, &T) : -1;
    return put(rc, T, t_D);
}

EXPORT CALL VBOOL ILK_V_V(const char *Refr, double T, double p, double *V_V)
{
    const fluid_t *f = find_fluid(Refr);
    double v = f ? v_root(f, T, p, 0) : -1;
    return put(v > 0 ? 0 : -1, f ? v / f->M : 0, V_V);
}

EXPORT CALL VBOOL ILK_h_V(const char *Refr, double T, double p, double *h_V)
{
    const fluid_t *f = find_fluid(Refr);
    int err = 0;
    double h = f ? prop_Tp(f, T, p, 0, 0, 0, &err) : 0;
    int rc = f && !err ? 0 : -1;
    return put(rc, h, h_V);
}

EXPORT CALL VBOOL ILK_s_V(const char *Refr, double T, double p, double *s_V)
{
    const fluid_t *f = find_fluid(Refr);
    int err = 0;
    double s = f ? prop_Tp(f, T, p, 1, 0, 0, &err) : 0;
    int rc = f && !err ? 0 : -1;
    return put(rc, s, s_V);
}

EXPORT CALL VBOOL ILK_h_L(const char *Refr, double T, double *h_L)
{
    const fluid_t *f = find_fluid(Refr);
    double h = 0;
    int rc = f ? h_liq(f, T, &h) : -1;
    return put(rc, h, h_L);
}

EXPORT CALL VBOOL ILK_h_V_v(const char *Refr, double T, double v, double *h_V)
{
    const fluid_t *f = find_fluid(Refr);
    double h = 0;
    int rc = f ? h_Tv(f, T, v * f->M, &h) : -1;
    return put(rc, h, h_V);
}

EXPORT CALL VBOOL ILK_F_Entha(const char *Refr, double p, double h, double *T_V)
{
    const fluid_t *f = find_fluid(Refr);
    double T = 0, v;
    int rc = f ? T_from_p(f, p, h, 0, &T, &v) : -1;
    return put(rc, T, T_V);
}

EXPORT CALL VBOOL ILK_F_Entro(const char *Refr, double p, double ss, double *T_V)
{
    const fluid_t *f = find_fluid(Refr);
    double T = 0, v;
    int rc = f ? T_from_p(f, p, ss, 1, &T, &v) : -1;
    return put(rc, T, T_V);
}

EXPORT CALL VBOOL ILK_Tvps(const char *Refr, double p, double s, double *T_V, double *v_V)
{
    const fluid_t *f = find_fluid(Refr);
    double T = 0, v = 0;
    int rc = f ? T_from_p(f, p, s, 1, &T, &v) : -1;
    put(rc, f ? v / f->M : 0, v_V);
    return put(rc, T, T_V);
}

/* ---------------------------------------------------------------- CO2LIB entry points (R744) */

static const fluid_t *co2(void)
{
    return find_fluid("R744");
}

/* pressure from T and v; v < 0: saturation pressure */
EXPORT CALL void PTVCO2(double *T, double *V, short *ISTOFF, double *PTV_CO2)
{
    const fluid_t *f = co2();
    double p = 0;
    int rc = *V < 0 ? p_dew(f, *T, &p) : p_Tv_dome(f, *T, *V * f->M, &p);
    (void)ISTOFF;
    put(rc, p, PTV_CO2);
}

/* temperature from p and v; v < 0: saturation temperature, above the critical pressure continued
   along ln(p/pc) = A(1 - Tc/T) as for the components of blends */
EXPORT CALL void TPVCO2(double *P, double *V, short *ISTOFF, double *TPV_CO2)
{
    const fluid_t *f = co2();
    ctx_t c = { f, *P, *V * f->M, 0 };
    double T = 0;
    int rc = *V < 0 && *P >= f->Pc ? (T = f->Tc / (1 - log(*P / f->Pc) / g_ext[f->ci[0]]), 0)
           : *V < 0 ? t_sat(f, *P, 1, &T) : solve(f_pTv, &c, f->Tlo, T_HIGH, 1e-10, &T);
    (void)ISTOFF;
    put(rc, T, TPV_CO2);
}

/* volume of the single phase at p, T */
EXPORT CALL void VPTCO2(double *P, double *T, short *ISTOFF, double *VPT_CO2)
{
    const fluid_t *f = co2();
    double v = 0;
    int rc = v_single(f, *T, *P, &v);
    (void)ISTOFF;
    put(rc, v / f->M, VPT_CO2);
}

/* volume of the liquid (dense) phase at p, T */
EXPORT CALL void VLPTCO2(double *P, double *T, short *ISTOFF, double *VPT_CO2)
{
    const fluid_t *f = co2();
    double v = v_root(f, *T, *P, 1);
    (void)ISTOFF;
    put(v > 0 ? 0 : -1, v / f->M, VPT_CO2);
}

/* enthalpy from T and v; v < 0: saturated liquid */
EXPORT CALL void HTVCO2(double *T, double *V, short *ISTOFF, double *HTV_CO2)
{
    const fluid_t *f = co2();
    double h = 0;
    int rc = *V == ERR_VALUE ? -1 : *V < 0 ? h_liq(f, *T, &h) : h_Tv(f, *T, *V * f->M, &h);
    (void)ISTOFF;
    put(rc, h, HTV_CO2);
}

/* temperature and volume from p and h */
EXPORT CALL void TVPHCO2(double *P, double *H, short *ISTOFF, double *TA, double *VA)
{
    const fluid_t *f = co2();
    double T = 0, v = 0;
    int rc = T_from_p(f, *P, *H, 0, &T, &v);
    (void)ISTOFF;
    put(rc, v / f->M, VA);
    put(rc, T, TA);
}

/* critical pressure, volume, temperature and molar mass (kg/kmol) */
EXPORT CALL void KRITCO2(double *PK, double *VK, double *TK, double *XM)
{
    const fluid_t *f = co2();
    *PK = f->Pc;
    *VK = 0.30740 * R_GAS * f->Tc / f->Pc / f->M;
    *TK = f->Tc;
    *XM = f->M * 1000;
}
