namespace CenterSpace.NMath.Native {
    /// <summary>
    /// Configuration parameters of the native transform descriptor, with the native parameter
    /// numbers.
    /// </summary>
    internal enum ConfigParam {
        ForwardScale = 4, BackwardScale = 5, NumberOfTransforms = 7, Placement = 11, InputStrides = 12, InputDistance = 14, PackedFormat = 21
    }

    /// <summary>
    /// Configuration values of the native transform descriptor, with the native value numbers.
    /// </summary>
    internal enum ConfigValue {
        Real = 33, Complex = 32, Single = 35, Double = 36, InPlace = 43, NotInPlace = 44, CcsFormat = 54, PackFormat = 55
    }

    /// <summary>
    /// Error classes of the native transform routines, with the native class numbers.
    /// </summary>
    internal enum ErrorClass {
        NoError = 0, MemoryError = 1, InconsistentConfiguration = 3, BadDescriptor = 5
    }
}
