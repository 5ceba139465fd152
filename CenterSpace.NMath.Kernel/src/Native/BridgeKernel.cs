/*
 * Decides whether each dense linear-algebra or FFT request should run on the CPU or the GPU, and
 * for the CPU side calls the native LAPACK/BLAS bindings or hands back the managed FFT kernel. The
 * decision uses one per-function crossover from the crossovers dictionary. An n-by-m problem stays
 * on the CPU when n*m is below crossover squared, and a 1D FFT stays there when its length is
 * below crossover squared. A STATIC processor binding sends everything to the CPU. When
 * BridgeManager.Instance.IsLoggingEnabled is set, each public method first calls a private
 * LogRouting or LogFftRouting helper to record the choice, then performs the work, so logging
 * never changes the result. Verbose logging also names each native routine just before it is
 * called. Nothing in this class runs a GPU path: above the crossover the FFT getters return null,
 * the factorizations return without calling anything, and the multiplies always call the native
 * routine.
 */
using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Native
{
    /// <summary>
    /// Each public routine here mirrors a LAPACK or BLAS signature and takes raw pointers. The
    /// caller owns and pins every buffer, and the pointers are passed straight through to
    /// LapackBindings without any copy or check.
    /// </summary>
    class BridgeKernel : CenterSpace.NMath.Core.IBridgeKernel
    {
        /// <summary>
        /// Supplies DeviceNumber for every log entry and for the ProcessorBinding setter's
        /// negative-number check, so it must be non-null before either is used.
        /// </summary>
        IComputeDevice device;
        /// <summary>
        /// Holds the routing mode. STATIC forces the CPU path in every method. Any other value lets
        /// the crossover comparison decide.
        /// </summary>
        BridgeManager.ProcessorBinding processorBinding;
        /// <summary>
        /// Maps each BridgeFunctions value to its crossover dimension. Every method indexes it with
        /// its own key, so a missing key throws KeyNotFoundException from Dictionary. The
        /// constructor replaces this initial empty dictionary with the caller's instance, which is
        /// shared rather than copied.
        /// </summary>
        Dictionary<BridgeFunctions, int> crossovers = new Dictionary<BridgeFunctions, int>(10);

        /// <summary>
        /// Stores all three arguments directly in the fields. The binding is written to the field
        /// rather than through the ProcessorBinding setter, so the TEST-architecture and
        /// negative-device rules do not apply to the value given here.
        /// </summary>
        public BridgeKernel(IComputeDevice device,
                BridgeManager.ProcessorBinding processorBinding,
                Dictionary<BridgeFunctions, int> crossovers)
        {
            this.device = device;
            this.processorBinding = processorBinding;
            this.crossovers = crossovers;
        }

        #region IBridgeKernel Members
        /// <summary>
        /// The getter returns the stored mode. The setter may replace the requested value with
        /// STATIC, so reading the property back after a set can show a different value than the one
        /// assigned.
        /// </summary>
        public BridgeManager.ProcessorBinding ProcessorBinding
        {
            get
            {
                return processorBinding;
            }
            set
            {
                // A TEST architecture or a negative device number always pins the binding to
                // STATIC. For example, setting any mode on a kernel whose device number is -1
                // leaves STATIC stored.
                if (NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.TEST ||
                device.DeviceNumber < 0)
                {
                    processorBinding = BridgeManager.ProcessorBinding.STATIC;
                }
                else
                {
                    processorBinding = value;
                }
            }
        }

        /// <summary>
        /// Swapping the device changes the number reported by DeviceNumber and in later log
        /// entries. It does not re-check the current binding, because only the ProcessorBinding
        /// setter applies the negative-number rule.
        /// </summary>
        public IComputeDevice Device
        {
            get { return device; }
            set { device = value; }
        }

        /// <summary>
        /// Replaces the whole crossover table. Every later call looks up its function key in the
        /// new dictionary, so the new table needs an entry for each function this class routes.
        /// </summary>
        public Dictionary<BridgeFunctions, int> Crossovers
        {
            get { return crossovers; }
            set { crossovers = value; }
        }

        /// <summary>
        /// Reads through to the current device on each access. A null device therefore throws here
        /// and in every logging call that uses it.
        /// </summary>
        public int DeviceNumber
        {
            get
            {
                return device.DeviceNumber;
            }
        }

        #endregion

        #region bridge wrapper support methods

        /// <summary>
        /// Logs the routing of an n-by-m request using the same squared-crossover test the
        /// factorizations use. Example: crossover 100 with a 50x150 request gives 7500 &lt; 10000,
        /// so the entry names the CPU with "Below threshold". The comparison does not change
        /// routing; it only chooses the processor type and text passed to
        /// BridgeManager.Instance.cc819820175557cd464ccd4d742c85733.
        /// </summary>
        private void LogRouting(BridgeFunctions function, int n, int m, long crossover)
        {
            // The STATIC binding is checked first, so under STATIC the entry always says all
            // computations go to the CPU, whatever the size.
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                    "All computations routed to CPU" +
                    string.Format("; {0}x{1}", n, m));
            }
            else if (n * m < crossover * crossover)
            {
                // Int32.MaxValue as a crossover keeps every request on the CPU. This branch prints
                // the literal "Int32.Max" instead of the numeric square. Because crossover is a
                // long, its square (about 4.6e18) still fits without overflow.
                if (crossover != Int32.MaxValue)
                {
                    BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "Below threshold" +
                        string.Format("; {0}x{1} = {2} < {3} (crossover {4})", n, m, n * m, crossover * crossover, crossover));
                }
                else
                {
                    BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "Below threshold" +
                        string.Format("; {0}x{1} = {2} < Int32.Max * Int32.Max (crossover Int32.Max)", n, m, n * m));
                }
            }
            else
            {
                // Reached when n*m is at least crossover squared. For example, crossover 100 with
                // a 100x100 request gives 10000 >= 10000, so the entry names the GPU.
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.GPU,
                        "Above threshold" +
                        string.Format("; {0}x{1} = {2} >= {3} (crossover {4})", n, m, n * m, crossover * crossover, crossover));
            }
        }

        /// <summary>
        /// The FFT variant of the 2D log. It applies the same n*m against crossover-squared test
        /// and prefixes the message with "Constructed FFT". Unlike LogRouting, it has no special
        /// text for an Int32.MaxValue crossover, so the full squared value is printed.
        /// </summary>
        private void LogFftRouting(BridgeFunctions function, int n, int m, long crossover)
        {
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "All computations routed to CPU" +
                        string.Format("; {0}x{1}", n, m));
            }
            else if (n * m < crossover * crossover)
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "Constructed FFT, Below threshold" +
                        string.Format("; {0}x{1} = {2} < {3} (crossover {4})", n, m, n * m, crossover * crossover, crossover));
            }
            else
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.GPU,
                        "Constructed FFT, Above threshold" +
                        string.Format("; {0}x{1} = {2} >= {3} (crossover {4})", n, m, n * m, crossover * crossover, crossover));
            }
        }

        /// <summary>
        /// One-dimensional log. It compares n directly with crossover, not with its square. For
        /// example, crossover 64 with n = 40 gives 40 &lt; 64, so the entry reports "Below
        /// threshold" on the CPU.
        /// </summary>
        private void LogRouting(BridgeFunctions function, int n, long crossover)
        {
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "All computations routed to CPU" +
                        string.Format("; {0} ", n));
            }
            else if (n < crossover)
            {
                // As in the 2D helper, an Int32.MaxValue crossover is printed as "Int32.Max"
                // instead of its numeric value.
                if (crossover != Int32.MaxValue)
                {
                    BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                            "Below threshold" +
                            string.Format("; {0} < crossover {1} ", n, crossover));
                }
                else
                {
                    BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                            "Below threshold" +
                            string.Format("; {0} < crossover Int32.Max ", n));
                }
            }
            else
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.GPU,
                        "Above threshold" +
                        string.Format("; {0} >= crossover {1} ", n, crossover));
            }
        }

        /// <summary>
        /// One-dimensional FFT log. The branch test compares n against crossover itself, while the
        /// message text prints crossover squared alongside it. For example, crossover 32 with n =
        /// 20 is logged on the CPU with "20 &lt; 1024 (crossover 32)".
        /// </summary>
        private void LogFftRouting(BridgeFunctions function, int n, long crossover)
        {
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "All computations routed to CPU" +
                        string.Format(" ; size n {0} ", n));
            }
            else if (n < crossover)
            {
                // Chosen when n < crossover. The CPU processor type in this entry comes from that
                // single-power comparison.
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.CPU,
                        "Constructed FFT, Below threshold" +
                        string.Format(" ; size n {0} < {1} (crossover {2})", n, crossover * crossover, crossover));
            }
            else
            {
                BridgeManager.Instance.cc819820175557cd464ccd4d742c85733(DeviceNumber, function, ProcessorType.GPU,
                        "Constructed FFT, Above threshold" +
                        string.Format(" ; size n {0} >= {1} (crossover {2})", n, crossover * crossover, crossover));
            }
        }
        #endregion

        #region IBridgeKernel methods
        /// <summary>
        /// Returns the managed FFT kernel for CPU-bound 2D transforms and null otherwise. The
        /// caller must treat null as "no CPU manager supplied for this size". The crossover key is
        /// chosen from precision and domain, and logging happens before any routing decision, so
        /// every request is logged, including STATIC ones.
        /// </summary>
        public IFFTManager GetFftManager(int n, int m, FFTPrecision precision, FFTDomain domain)
        {
            // Starting key. It survives whenever the inner switches below do not match a COMPLEX
            // domain.
            BridgeFunctions function = BridgeFunctions.SINGLE_COMPLEX_2D_FFT;
            switch (precision)
            {
                case FFTPrecision.COMPLEX_SINGLE:
                    // Only FFTDomain.COMPLEX changes the key. Any other domain keeps the initial
                    // SINGLE_COMPLEX_2D_FFT key, and that key is the one looked up in crossovers.
                    switch (domain)
                    {
                        case FFTDomain.COMPLEX:
                            function = BridgeFunctions.SINGLE_COMPLEX_2D_FFT;
                            break;
                    };
                    break;
                default:
                    switch (domain)
                    {
                        case FFTDomain.COMPLEX:
                            function = BridgeFunctions.DOUBLE_COMPLEX_2D_FFT;
                            break;
                    }
                    break;
            };

            // The crossover is read here only when logging is on. The same key is read again
            // further down, so a missing key can throw even when logging is off.
            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogFftRouting(function, n, m, crossovers[function]);
            }

            // STATIC and TEST both return the kernel before the crossover is consulted. In those
            // modes the dictionary lookup below never happens.
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }
            else if (NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.TEST)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }

            // For dimensions below crossover, call reference implementation

            long crossover = crossovers[function];
            // Squared-crossover test on the transform area. For example, crossover 128 with a
            // 100x150 transform gives 15000 < 16384, so the kernel instance is returned.
            if (n * m < crossover * crossover)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }

            // Reached when n*m is at least crossover squared under a non-STATIC, non-TEST
            // configuration. No manager is returned in that case.
            return null;
        }

        /// <summary>
        /// 1D counterpart of the 2D getter, keyed by SINGLE_FFT or DOUBLE_FFT. Any domain other
        /// than COMPLEX keeps the SINGLE_FFT starting key in both precision branches.
        /// </summary>
        public IFFTManager GetFftManager(int length, FFTPrecision precision, FFTDomain domain)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_FFT;
            switch (precision)
            {
                case FFTPrecision.COMPLEX_SINGLE:
                    switch (domain)
                    {
                        case FFTDomain.COMPLEX:
                            function = BridgeFunctions.SINGLE_FFT;
                            break;
                    }
                    break;
                default:
                    switch (domain)
                    {
                        case FFTDomain.COMPLEX:
                            function = BridgeFunctions.DOUBLE_FFT;
                            break;
                    }
                    break;
            };

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogFftRouting(function, length, crossovers[function]);
            }

            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }
            else if (NMathConfiguration.Architecture == NMathConfiguration.ArchitectureType.TEST)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }

            // For dimensions below crossover, call reference implementation

            long crossover = crossovers[function];
            // The length is compared with crossover squared rather than crossover. For example,
            // crossover 32 gives a threshold of 1024, so length 1000 returns the kernel and length
            // 4096 falls through to null.
            if (length < crossover * crossover)
            {
                return NMathKernel.FFTManagerKernel.GetInstance();
            }

            // Null signals that this kernel offers no CPU manager for a length at or above the
            // squared crossover.
            return null;
        }

        /// <summary>
        /// Unlike the other factorizations, this method never checks the binding or the crossover.
        /// After the optional log it always runs the native sgesvd, and results come back only
        /// through the caller's buffers and *info.
        /// </summary>
        public unsafe void SingleSvd(char* jobu, char* jobvt, int* m, int* n, float* a, int* lda, float* s, float* u, int* ldu, float* vt, int* ldvt, float* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_SVD;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                // An lwork of -1 is the LAPACK workspace-size query, so logging is skipped for it.
                // The native call below still runs for the query, and it writes the optimal size
                // into work[0].
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // Make a native (unmanaged) call to the BLAS function here.

            if (NMathConfiguration.LogVerbose == true)
            {
                NMathConfiguration.Log("Native call: sgesvd");
            }

            // All arguments go through unchanged. LAPACK may overwrite a, s, u, vt, work and info,
            // so the caller's buffers must be large enough for the given leading dimensions.
            LapackBindings.Sgesvd(jobu, /* JOBU */
                                                                                        jobvt, /* JOBVT */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        s, /* S */
                                                                                        u, /* U */
                                                                                        ldu, /* LDU */
                                                                                        vt, /* VT */
                                                                                        ldvt, /* LDVT */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
        }

        /// <summary>
        /// General matrix multiply. Routing is only logged; the native sgemm is always called
        /// whatever the binding or size. Its integer result is returned to the caller unchanged.
        /// </summary>
        public unsafe int SingleMultiply(char* transa, char* transb, int* m, int* n, int* k, float* alpha, float* a, int* lda, float* b, int* ldb, float* beta, float* c, int* ldc)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_GEMM;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                // The log uses n and m only, ignoring the inner dimension k. For example, with
                // crossover 64 a 32x32 result is logged as CPU even when k is large.
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // Make a native (unmanaged) call to the BLAS function here.

            if (NMathConfiguration.LogVerbose == true)
            {
                NMathConfiguration.Log("Native call: sgemm");
            }

            // Pointers for transa and transb and all scalars are passed straight through. alpha
            // and beta are read through their pointers, not by value.
            return LapackBindings.Sgemm(transa, /* TRANSA */
                                                                                        transb, /* TRANSB */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        alpha, /* ALPHA */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        b, /* B */
                                                                                        ldb, /* LDB */
                                                                                        beta, /* BETA */
                                                                                        c, /* C */
                                                                                        ldc  /* LDC */);
        }

        /// <summary>
        /// Square eigenproblem. The log uses n for both dimensions. STATIC runs sgeev at once;
        /// otherwise n squared is compared with crossover squared. No workspace-query test guards
        /// this log, so an lwork = -1 call is logged like a real one.
        /// </summary>
        public unsafe int SingleEigen(char* jobvl, char* jobvr, int* n, float* a, int* lda, float* wr, float* wi, float* vl, int* ldvl, float* vr, int* ldvr, float* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_EIGENVALUE;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *n, crossovers[function]);
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgeev");
                }
                // The value returned by the binding is passed back as the method result.
                return LapackBindings.Sgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        wr, /* WR */
                                                                                        wi, /* WI */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }

            // For example, with n = 60 and crossover 64, 3600 < 4096 runs sgeev. With n = 64, 4096
            // is not below 4096, so no routine runs.
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            // call scalar implementation if the matrix size is smaller than crossover
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgeev");
                }
                return LapackBindings.Sgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        wr, /* WR */
                                                                                        wi, /* WI */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }
            // Reached only for a non-STATIC binding at or above the crossover. No routine has run,
            // so whatever the caller left in *info is returned.
            return *info;
        }

        /// <summary>
        /// Forms Q from a prior QR factorization. It runs sorgqr under STATIC, or when n squared is
        /// below crossover squared. Otherwise it returns without calling anything, leaving a and
        /// info as they were.
        /// </summary>
        public unsafe void SingleFormQ(int* m, int* n, int* k, float* a, int* lda, float* tau, float* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_ORGQR;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    // The log passes n and m. The routing test below uses n twice, so m has no
                    // effect on which path is taken.
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sorgqr");
                }
                LapackBindings.Sorgqr(m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // For example, crossover 64 with n = 50 gives 2500 < 4096, so sorgqr runs even if m is
            // much larger.
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            // For matrix sizes below crossover, call scalar implementation
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sorgqr");
                }
                LapackBindings.Sorgqr(m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }
        }

        /// <summary>
        /// QR factorization. Routing follows the shared pattern of STATIC first, then n*m against
        /// crossover squared. Above the crossover on a non-STATIC binding nothing runs and the
        /// outputs are left untouched.
        /// </summary>
        public unsafe void SingleQrFactor(int* m, int* n, float* a, int* lda, float* tau, float* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_GEQRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // Call the scalar versoin if machine doesn't have any GPUs
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgeqrf");
                }
                LapackBindings.Sgeqrf(m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // Call the scalar versoin if the matrix size is smaller than the crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // For example, crossover 100 with a 200x40 matrix gives 8000 < 10000, so sgeqrf runs;
            // a 200x60 matrix gives 12000, so nothing runs here.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgeqrf");
                }
                LapackBindings.Sgeqrf(m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }
        }

        /// <summary>
        /// LU factorization with pivoting. getrf takes no workspace argument, so there is no lwork
        /// query to skip and every call is logged when logging is on.
        /// </summary>
        public unsafe void SingleLuFactor(int* m, int* n, float* a, int* lda, int* ipiv, int* info)
        {
            BridgeFunctions function = BridgeFunctions.SINGLE_GETRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                // m and n are dereferenced here and again for the size test, so both pointers must
                // be valid even on the STATIC path.
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // Call the scalar version if the machine doesn't have any GPUs
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgetrf");
                }
                LapackBindings.Sgetrf(m, n, a, lda, ipiv, info);
                return;
            }

            // Call scalar version if the matrix size is smaller than the crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // For example, crossover 50 with a 40x60 matrix gives 2400 < 2500, so sgetrf fills a
            // and ipiv. At 50x50, 2500 is not below 2500, so ipiv and info are left as the caller
            // set them.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: sgetrf");
                }
                LapackBindings.Sgetrf(m, n, a, lda, ipiv, info);
            }
        }

        /// <summary>
        /// Unlike SingleSvd, this double-precision SVD applies the binding and crossover routing:
        /// under a non-STATIC binding, a matrix at or above the crossover returns without calling
        /// dgesvd.
        /// </summary>
        public unsafe void DoubleSvd(char* jobu, char* jobvt, int* m, int* n, double* a, int* lda, double* s, double* u, int* ldu, double* vt, int* ldvt, double* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_SVD;
            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // call the scalar version if the machine doesn't have any GPUs
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgesvd");
                }
                LapackBindings.Dgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
                return;
            }

            // call the scalar code if the matrix size is below the crossover
            long size = (*m) * (*n);
            long crossover = crossovers[function];
            // For example, crossover 100 with a 90x110 matrix gives 9900 < 10000, so dgesvd runs.
            // The workspace query with lwork = -1 follows the same test, so a large query also
            // returns without filling work[0].
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgesvd");
                }
                LapackBindings.Dgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
            }
        }

        /// <summary>
        /// Double-precision multiply. Like SingleMultiply, routing only affects the log, and dgemm
        /// is always called with the arguments unchanged.
        /// </summary>
        public unsafe int DoubleMultiply(char* transa, char* transb, int* m, int* n, int* k, double* alpha, double* a, int* lda, double* b, int* ldb, double* beta, double* c, int* ldc)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_GEMM;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // Make a native (unmanaged) call to the BLAS function here.
            if (NMathConfiguration.LogVerbose == true)
            {
                NMathConfiguration.Log("Native call: dgemm");
            }

            return LapackBindings.Dgemm(transa, /* TRANSA */
                                                                                        transb, /* TRANSB */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        alpha, /* ALPHA */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        b, /* B */
                                                                                        ldb, /* LDB */
                                                                                        beta, /* BETA */
                                                                                        c, /* C */
                                                                                        ldc  /* LDC */);
        }

        /// <summary>
        /// Double-precision counterpart of SingleEigen. It uses the same n-squared routing, and
        /// returns *info untouched when no routine runs.
        /// </summary>
        public unsafe int DoubleEigen(char* jobvl, char* jobvr, int* n, double* a, int* lda, double* wr, double* wi, double* vl, int* ldvl, double* vr, int* ldvr, double* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_EIGENVALUE;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *n, crossovers[function]);
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgeev");
                }
                return LapackBindings.Dgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        wr, /* WR */
                                                                                        wi, /* WI */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }

            // call scalar implementation if the matrix size is smaller than crossover
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgeev");
                }
                return LapackBindings.Dgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        wr, /* WR */
                                                                                        wi, /* WI */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }

            // Only a non-STATIC binding with n*n at or above crossover squared arrives here, so
            // the returned value is whatever the caller stored in *info.
            return *info;
        }

        /// <summary>
        /// Double-precision Q formation. STATIC or a below-crossover n always runs dorgqr; any
        /// other case returns with a and info unchanged.
        /// </summary>
        public unsafe void DoubleFormQ(int* m, int* n, int* k, double* a, int* lda, double* tau, double* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_ORGQR;
            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    // Both log dimensions are n, matching the n-squared routing test below, so the
                    // logged size equals the size that decides the path.
                    LogRouting(function, *n, *n, crossovers[function]);
                }
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dorgqr");
                }
                LapackBindings.Dorgqr(m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // call scalar implementation if the matrix size is smaller than crossover
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            // For example, crossover 64 with n = 63 gives 3969 < 4096, so dorgqr runs; with n = 64
            // nothing runs.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dorgqr");
                }
                LapackBindings.Dorgqr(m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
            }
        }

        /// <summary>
        /// Double-precision QR. It uses the same n*m against crossover-squared routing as
        /// SingleQrFactor, with the workspace query skipped only in the log.
        /// </summary>
        public unsafe void DoubleQrFactor(int* m, int* n, double* a, int* lda, double* tau, double* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_GEQRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // call the scalar version if the machine is CPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgeqrf");
                }
                LapackBindings.Dgeqrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            tau, /* TAU */
                                                                                            work, /* WORK */
                                                                                            lwork, /* LWORK */
                                                                                            info  /* INFO */);
                return;
            }

            // call the scaler implementation if the matrix size is smaller than crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // A workspace query with lwork = -1 is also subject to this test, so a call at or
            // above the crossover on a non-STATIC binding returns without reporting a workspace
            // size.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgeqrf");
                }
                LapackBindings.Dgeqrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            tau, /* TAU */
                                                                                            work, /* WORK */
                                                                                            lwork, /* LWORK */
                                                                                            info  /* INFO */);
            }
        }

        /// <summary>
        /// Double-precision LU. Its routing matches SingleLuFactor: every call is logged, STATIC
        /// always calls dgetrf, and otherwise n*m decides.
        /// </summary>
        public unsafe void DoubleLuFactor(int* m, int* n, double* a, int* lda, int* ipiv, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_GETRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // call the scalar version if the machine doesn't have any GPUs
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgetrf");
                }
                LapackBindings.Dgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
                return;
            }

            // call the scalar version if the matrix size is smaller than the crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // For example, crossover 32 with a 16x48 matrix gives 768 < 1024, so dgetrf runs and
            // writes the pivots into ipiv.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: dgetrf");
                }
                LapackBindings.Dgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
            }
        }

        /// <summary>
        /// Single-precision complex SVD. It takes an extra real rwork buffer that cgesvd requires,
        /// and singular values come back in the real array s. Routing follows the squared-crossover
        /// pattern.
        /// </summary>
        public unsafe void ComplexSingleSvd(char* jobu, char* jobvt, int* m, int* n, FloatComplex* a, int* lda, float* s, FloatComplex* u, int* ldu, FloatComplex* vt, int* ldvt, FloatComplex* work, int* lwork, float* rwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.COMPLEX_SVD;
            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // call the scalar version if the machine doesn't have any GPUs
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgesvd");
                }
                LapackBindings.Cgesvd(jobu, /* JOBU */
                                                                                        jobvt, /* JOBVT */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        s, /* S */
                                                                                        u, /* U */
                                                                                        ldu, /* LDU */
                                                                                        vt, /* VT */
                                                                                        ldvt, /* LDVT */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // call the scalar version if the size of the matrix is smaller than the crossover
            long size = (*m) * (*n);
            long crossover = crossovers[function];
            // For example, crossover 100 with a 120x80 matrix gives 9600 < 10000, so cgesvd runs;
            // otherwise none of s, u, vt or info is written here.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgesvd");
                }
                LapackBindings.Cgesvd(jobu, /* JOBU */
                                                                                        jobvt, /* JOBVT */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        s, /* S */
                                                                                        u, /* U */
                                                                                        ldu, /* LDU */
                                                                                        vt, /* VT */
                                                                                        ldvt, /* LDVT */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }
        }

        /// <summary>
        /// Single-precision complex multiply. Only the log reflects routing, and cgemm always runs,
        /// returning its integer result.
        /// </summary>
        public unsafe int ComplexSingleMultiply(char* transa, char* transb, int* m, int* n, int* k, FloatComplex* alpha, FloatComplex* a, int* lda, FloatComplex* b, int* ldb, FloatComplex* beta, FloatComplex* c, int* ldc)
        {
            BridgeFunctions function = BridgeFunctions.COMPLEX_GEMM;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }
            if (NMathConfiguration.LogVerbose == true)
            {
                NMathConfiguration.Log("Native call: cgemm");
            }
            // alpha and beta are FloatComplex pointers, so each scalar is read as a complex value
            // by the native routine.
            return LapackBindings.Cgemm(transa, /* TRANSA */
                                                                                        transb, /* TRANSB */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        alpha, /* ALPHA */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        b, /* B */
                                                                                        ldb, /* LDB */
                                                                                        beta, /* BETA */
                                                                                        c, /* C */
                                                                                        ldc  /* LDC */);
        }

        /// <summary>
        /// Complex eigenproblem. It returns eigenvalues in one complex array w rather than separate
        /// real and imaginary arrays, and it needs the real rwork buffer. The routing and the *info
        /// fallback match SingleEigen.
        /// </summary>
        public unsafe int ComplexSingleEigen(char* jobvl, char* jobvr, int* n, FloatComplex* a, int* lda, FloatComplex* w, FloatComplex* vl, int* ldvl, FloatComplex* vr, int* ldvr, FloatComplex* work, int* lwork, float* rwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.COMPLEX_EIGENVALUE;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *n, crossovers[function]);
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgeev");
                }
                return LapackBindings.Cgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        w, /* W */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }

            // For example, crossover 40 with n = 39 gives 1521 < 1600, so cgeev runs; with n = 40
            // the method falls through to return *info.
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            // call scalar implementation if the matrix size is smaller than crossover
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgeev");
                }
                return LapackBindings.Cgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        w, /* W */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }

            // Reached without any routine having run, so the caller's existing *info value becomes
            // the return value.
            return *info;
        }

        /// <summary>
        /// Single-precision complex QR. It uses the same routing as the real versions, so above the
        /// crossover on a non-STATIC binding a, tau and info are left unchanged.
        /// </summary>
        public unsafe void ComplexSingleQrFactor(int* m, int* n, FloatComplex* a, int* lda, FloatComplex* tau, FloatComplex* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.COMPLEX_GEQRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }
            // call Scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgeqrf");
                }
                LapackBindings.Cgeqrf(m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // Size is n times m, so a tall matrix and its transpose route the same way. For
            // example, with crossover 100, both 50x150 and 150x50 give 7500 and run cgeqrf.
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // call scalar implementation if the matrix size is smaller than crossover
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgeqrf");
                }
                LapackBindings.Cgeqrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            tau, /* TAU */
                                                                                            work, /* WORK */
                                                                                            lwork, /* LWORK */
                                                                                            info  /* INFO */);
            }
        }

        /// <summary>
        /// Single-precision complex LU. Every call is logged, and routing is STATIC first, then n*m
        /// against crossover squared.
        /// </summary>
        public unsafe void ComplexSingleLuFactor(int* m, int* n, FloatComplex* a, int* lda, int* ipiv, int* info)
        {
            BridgeFunctions function = BridgeFunctions.COMPLEX_GETRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }
            // Call Scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgetrf");
                }
                LapackBindings.Cgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
                return;
            }

            // For example, crossover 60 with a 59x61 matrix gives 3599 < 3600, so cgetrf runs;
            // 60x60 does not.
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // Call scalar implementation if matrix size is smaller than the crossover
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: cgetrf");
                }
                LapackBindings.Cgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
            }
        }

        /// <summary>
        /// Double-precision complex SVD. It takes a real rwork buffer as zgesvd requires, and
        /// follows the same routing as ComplexSingleSvd.
        /// </summary>
        public unsafe void ComplexDoubleSvd(char* jobu, char* jobvt, int* m, int* n, DoubleComplex* a, int* lda, double* s, DoubleComplex* u, int* ldu, DoubleComplex* vt, int* ldvt, DoubleComplex* work, int* lwork, double* rwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_COMPLEX_SVD;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // Call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgesvd");
                }

                LapackBindings.Zgesvd(jobu, /* JOBU */
                                                                                        jobvt, /* JOBVT */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        s, /* S */
                                                                                        u, /* U */
                                                                                        ldu, /* LDU */
                                                                                        vt, /* VT */
                                                                                        ldvt, /* LDVT */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // For example, crossover 200 with a 150x250 matrix gives 37500 < 40000, so zgesvd
            // runs; otherwise the method returns with no outputs written.
            long size = (*m) * (*n);
            long crossover = crossovers[function];
            // call scalar implementation if the size of the matrix is smaller than the crossover
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgesvd");
                }
                LapackBindings.Zgesvd(jobu, /* JOBU */
                                                                                        jobvt, /* JOBVT */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        s, /* S */
                                                                                        u, /* U */
                                                                                        ldu, /* LDU */
                                                                                        vt, /* VT */
                                                                                        ldvt, /* LDVT */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }
        }

        /// <summary>
        /// Double-precision complex multiply. The log reflects routing, but zgemm is always called
        /// and its result returned.
        /// </summary>
        public unsafe int ComplexDoubleMultiply(char* transa, char* transb, int* m, int* n, int* k, DoubleComplex* alpha, DoubleComplex* a, int* lda, DoubleComplex* b, int* ldb, DoubleComplex* beta, DoubleComplex* c, int* ldc)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_COMPLEX_GEMM;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // Make a native (unmanaged) call to the BLAS function here.
            if (NMathConfiguration.LogVerbose == true)
            {
                NMathConfiguration.Log("Native call: zgemm");
            }
            return LapackBindings.Zgemm(transa, /* TRANSA */
                                                                                        transb, /* TRANSB */
                                                                                        m, /* M */
                                                                                        n, /* N */
                                                                                        k, /* K */
                                                                                        alpha, /* ALPHA */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        b, /* B */
                                                                                        ldb, /* LDB */
                                                                                        beta, /* BETA */
                                                                                        c, /* C */
                                                                                        ldc  /* LDC */);
        }

        /// <summary>
        /// Double-precision complex eigenproblem. It uses the single w array and rwork like
        /// ComplexSingleEigen, and routes and falls back to *info the same way.
        /// </summary>
        public unsafe int ComplexDoubleEigen(char* jobvl, char* jobvr, int* n, DoubleComplex* a, int* lda, DoubleComplex* w, DoubleComplex* vl, int* ldvl, DoubleComplex* vr, int* ldvr, DoubleComplex* work, int* lwork, double* rwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_COMPLEX_EIGENVALUE;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *n, crossovers[function]);
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgeev");
                }
                return LapackBindings.Zgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        w, /* W */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }

            // call scalar implementation if the matrix size is smaller than crossover
            long size = (*n) * (*n);
            long crossover = crossovers[function];
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgeev");
                }
                return LapackBindings.Zgeev(jobvl, /* JOBVL */
                                                                                        jobvr, /* JOBVR */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        w, /* W */
                                                                                        vl, /* VL */
                                                                                        ldvl, /* LDVL */
                                                                                        vr, /* VR */
                                                                                        ldvr, /* LDVR */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        rwork, /* RWORK */
                                                                                        info  /* INFO */);
            }

            // Only the non-STATIC, at-or-above-crossover case reaches here, so *info holds the
            // caller's value.
            return *info;
        }

        /// <summary>
        /// Double-precision complex QR. The workspace query is skipped only in the log; the routing
        /// test itself applies to every call.
        /// </summary>
        public unsafe void ComplexDoubleQrFactor(int* m, int* n, DoubleComplex* a, int* lda, DoubleComplex* tau, DoubleComplex* work, int* lwork, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_COMPLEX_GEQRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                if (*lwork != -1)
                {
                    LogRouting(function, *n, *m, crossovers[function]);
                }
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgeqrf");
                }
                LapackBindings.Zgeqrf(m, /* M */
                                                                                        n, /* N */
                                                                                        a, /* A */
                                                                                        lda, /* LDA */
                                                                                        tau, /* TAU */
                                                                                        work, /* WORK */
                                                                                        lwork, /* LWORK */
                                                                                        info  /* INFO */);
                return;
            }

            // call scalar implementation if the matrix size is smaller than crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // For example, crossover 100 with a 99x101 matrix gives 9999 < 10000, so zgeqrf runs;
            // a 100x100 matrix returns without a call.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgeqrf");
                }
                LapackBindings.Zgeqrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            tau, /* TAU */
                                                                                            work, /* WORK */
                                                                                            lwork, /* LWORK */
                                                                                            info  /* INFO */);
            }
        }

        /// <summary>
        /// Double-precision complex LU. It follows the shared LU pattern: every call is logged,
        /// STATIC always calls zgetrf, and otherwise the squared-crossover test decides.
        /// </summary>
        public unsafe void ComplexDoubleLuFactor(int* m, int* n, DoubleComplex* a, int* lda, int* ipiv, int* info)
        {
            BridgeFunctions function = BridgeFunctions.DOUBLE_COMPLEX_GETRF;

            if (BridgeManager.Instance.IsLoggingEnabled)
            {
                LogRouting(function, *n, *m, crossovers[function]);
            }

            // call scalar implementation if machine has no GPU
            if (processorBinding == BridgeManager.ProcessorBinding.STATIC)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgetrf");
                }
                LapackBindings.Zgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
                return;
            }

            // call scalar implementation if the matrix size is smaller than crossover
            long size = (*n) * (*m);
            long crossover = crossovers[function];
            // For example, crossover 30 with a 20x40 matrix gives 800 < 900, so zgetrf writes a,
            // ipiv and info. Above the threshold on a non-STATIC binding all three are left as
            // passed in.
            if (size < crossover * crossover)
            {
                if (NMathConfiguration.LogVerbose == true)
                {
                    NMathConfiguration.Log("Native call: zgetrf");
                }
                LapackBindings.Zgetrf(m, /* M */
                                                                                            n, /* N */
                                                                                            a, /* A */
                                                                                            lda, /* LDA */
                                                                                            ipiv, /* IPIV */
                                                                                            info  /* INFO */);
            }
        }

        #endregion
    }
}
