namespace CenterSpace.NMath.Native {
    /// <summary>
    /// Configuration parameters of the native transform descriptor; each value is the native
    /// parameter number in its name.
    /// </summary>
    internal enum Phase {
        Step4 = 4, Step5 = 5, Step7 = 7, Step11 = 11, Step12 = 12, Step14 = 14, Step21 = 21
    }

    /// <summary>
    /// Configuration values of the native transform descriptor; each value is the native value
    /// number in its name, but for the domains: FFTManager passes Code33 for the complex domain
    /// (native 32) and Code32 for the real one (native 33).
    /// </summary>
    internal enum ResultCode {
        Code32 = 33, Code33 = 32, Code35 = 35, Code36 = 36, Code43 = 43, Code44 = 44, Code54 = 54, Code55 = 55
    }

    /// <summary>
    /// Error classes of the native transform routines; each value is the class number in its name.
    /// </summary>
    internal enum Numeral {
        Digit0 = 0, Digit1 = 1, Digit3 = 3, Digit5 = 5
    }
}
