namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    /// <summary>
    /// The kinds of emulated instrument. An ASM21L reports the type of each slot device by its
    /// number in IDENTIFY (0 for an empty slot; both VICI valve kinds as 2), so the slot device
    /// kinds keep these numbers; the others follow from 100.
    /// </summary>
    public enum EInstrType
    {
        NONE = 0,
        ASM_20P = 1,
        ASM_VVALVE_6_2 = 2,
        ASM_10P = 3,
        ASM_UVD21S = 4,
        ASM_S295 = 5,
        ASM_KVALVE = 7,
        All = 100,
        P61L,
        UVD21L,
        ASM21L,
        KVALVE_6_2,
        KVALVE_6_6,
        ASM_VVALVE_6_6,
        ASM_VVALVE_10_10
    }
}
