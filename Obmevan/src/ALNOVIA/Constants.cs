/*
 * Fixed key strings as compile-time constants. Several string values differ from the member names:
 * DataRate is samplingRate, Position is currentPosition and the four *Type members drop that word.
 * Code must refer to the constant, not a guess from its name.
 */
using System;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;


namespace ALNOVIA
{
    public static class Constants
    {
        public const String Flow = "flowUlMin";
        public const String Gradient = "gradient";
        public const String MinPressure = "pCurrentMinKPa";
        public const String MaxPressure = "pCurrentMaxKPa";
        public const String WaveLength = "waveLength";
        public const String DataRate = "samplingRate";
        public const String TimeConstant = "timeConstant";
        public const String Autozero = "autozero";
        public const String Position = "currentPosition";
        public const String EluentDeliveryType = "eluentDelivery";
        public const String SampleInjectionType = "injection";
        public const String ColumnPeripheryType = "column";
        public const String DetectionType = "detection";
        public const String FractionCollectionType = "fractionCollection";
    }
}
