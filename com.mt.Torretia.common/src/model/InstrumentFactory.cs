/*
 * Turns an instrument model code string into a new driver object for that instrument. A static
 * HashMap, filled once in the static constructor, maps each known code to an INSTRUMENT_TYPES
 * constant. createInstrument looks up the code, tests the result against each constant in turn and
 * constructs the matching BaseInstrument subclass, passing the model string and logger straight
 * through. The map is the only shared state. It is written only during static initialisation,
 * which the runtime completes before createInstrument can read it, and every later call only reads
 * it.
 */
using System;

using ikvm.runtime;

using global::java.lang;
using global::java.util;

using global::com.mt.Torretia.common.model.instrument;
using global::com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model
{
	/// <summary>
	/// Holds no instance state. All behaviour lives in the static map and the static
	/// createInstrument method, so callers never need an instance.
	/// </summary>
	public class InstrumentFactory : java.lang.Object
	{
		/// <summary>
		/// Built in the Java enum style on java.lang.Enum. Each of the 19 constants carries its
		/// field name and an ordinal from 0 to 18. That ordinal must equal the constant's index in
		/// VALUES, because java.lang.Enum compares and orders constants by ordinal.
		/// </summary>
		[Serializable]
		internal sealed class INSTRUMENT_TYPES : java.lang.Enum
		{
			/// <summary>
			/// Only one map entry, "ASM2.2L", resolves to this constant, and it yields a
			/// SimpleInstrument.
			/// </summary>
			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES SIMPLE_INSTRUMENT_TYPE;

			/// <summary>
			/// Only "ASM21L" resolves here, and it yields an ObmevanInstrument.
			/// </summary>
			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES OBMEVAN_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES NON_OBMEVAN_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES TORRETIA_VALVE_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES VICI_VALVE_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES UVD21L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES P61L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES UVD21S_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES P41S_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES WIZ_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES DAD21L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES RID21L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES CT21_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES CT61L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES SPARK_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES IFU2_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES P81L_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES VU41_INSTRUMENT_TYPE;

			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES FOXY_INSTRUMENT_TYPE;

			/// <summary>
			/// Holds the constants in ordinal order, SIMPLE_INSTRUMENT_TYPE at index 0 through
			/// FOXY_INSTRUMENT_TYPE at index 18. It is private so that only values() exposes it,
			/// and only as a copy.
			/// </summary>
			private static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES[] VALUES;

			/// <summary>
			/// Private, so the static constructor below is the only place that creates constants.
			/// The set therefore stays fixed at the 19 fields declared above.
			/// </summary>
			private INSTRUMENT_TYPES(string str, int i) : base(str, i)
			{
				GC.KeepAlive(this);
			}

			/// <summary>
			/// Returns a fresh clone of VALUES on each call. A caller that sorts or overwrites the
			/// returned array leaves the shared array and later values() results unchanged.
			/// </summary>
			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES[] values()
			{
				return global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VALUES.Clone() as global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES[];
			}

			/// <summary>
			/// Delegates to java.lang.Enum.valueOf with this type's class literal. The name must
			/// match a constant name exactly, such as "WIZ_INSTRUMENT_TYPE", not a model code like
			/// "WIZ". An unknown name throws IllegalArgumentException, as Enum.valueOf does.
			/// </summary>
			public static global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES valueOf(string name)
			{
				return java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES>.Value, name) as global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES;
			}

			/// <summary>
			/// Creates each constant with its ordinal, then builds VALUES from the finished fields.
			/// Adding a constant means giving it the next ordinal here and appending it to VALUES
			/// at the same position.
			/// </summary>
			static INSTRUMENT_TYPES()
			{
				SIMPLE_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("SIMPLE_INSTRUMENT_TYPE", 0);
				OBMEVAN_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("OBMEVAN_INSTRUMENT_TYPE", 1);
				NON_OBMEVAN_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("NON_OBMEVAN_INSTRUMENT_TYPE", 2);
				TORRETIA_VALVE_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("TORRETIA_VALVE_INSTRUMENT_TYPE", 3);
				VICI_VALVE_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("VICI_VALVE_INSTRUMENT_TYPE", 4);
				UVD21L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("UVD21L_INSTRUMENT_TYPE", 5);
				P61L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("P61L_INSTRUMENT_TYPE", 6);
				UVD21S_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("UVD21S_INSTRUMENT_TYPE", 7);
				P41S_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("P41S_INSTRUMENT_TYPE", 8);
				WIZ_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("WIZ_INSTRUMENT_TYPE", 9);
				DAD21L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("DAD21L_INSTRUMENT_TYPE", 10);
				RID21L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("RID21L_INSTRUMENT_TYPE", 11);
				CT21_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("CT21_INSTRUMENT_TYPE", 12);
				CT61L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("CT61L_INSTRUMENT_TYPE", 13);
				SPARK_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("SPARK_INSTRUMENT_TYPE", 14);
				IFU2_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("IFU2_INSTRUMENT_TYPE", 15);
				P81L_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("P81L_INSTRUMENT_TYPE", 16);
				VU41_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("VU41_INSTRUMENT_TYPE", 17);
				FOXY_INSTRUMENT_TYPE = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES("FOXY_INSTRUMENT_TYPE", 18);
				VALUES = new global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES[]
				{
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SIMPLE_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.OBMEVAN_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.NON_OBMEVAN_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VICI_VALVE_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P61L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21S_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P41S_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.WIZ_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.DAD21L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.RID21L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT21_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT61L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SPARK_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.IFU2_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P81L_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VU41_INSTRUMENT_TYPE, 
					global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.FOXY_INSTRUMENT_TYPE
				};
			}
		}

		/// <summary>
		/// Raw java.util.Map from model code string to INSTRUMENT_TYPES constant. Lookups use
		/// String equality, so keys are exact and case-sensitive, with no trimming. For example,
		/// "wiz" or "WIZ " is not found.
		/// </summary>
		private static Map INSTRUMENT_MODELS;

		/// <summary>
		/// Makes a new instrument on every call, with no caching. The same code twice gives two
		/// separate objects. Worked example: "DAD6.1L" looks up DAD21L_INSTRUMENT_TYPE, fails every
		/// test before the DAD21L branch, and returns new DAD21LInstrument("DAD6.1L", logger).
		/// </summary>
		public static BaseInstrument createInstrument(string model, TorretiaLogger logger)
		{
			// The map's values are all INSTRUMENT_TYPES, so this cast cannot fail. A code that is
			// not a key gives null, and the cast keeps it null.
			global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES instrumentTypes = (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES)global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.get(model);
			// Each test calls equals on the constant, not on the looked-up value. A null lookup
			// result therefore never throws; it just fails every test and reaches the fallback.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SIMPLE_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new SimpleInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.OBMEVAN_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new ObmevanInstrument(model, logger);
			}
			// Builds the same SmallInstrument class as the fallback at the end. Mapping a code
			// here or leaving it unmapped gives the same class, and only the fallback path adds
			// the class-initialisation call.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.NON_OBMEVAN_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new SmallInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new TorretiaValveInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VICI_VALVE_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new ViciValveInstrument(model, logger);
			}
			// This test sits earlier in the chain than the constant's ordinal suggests. Every
			// constant is distinct and each has exactly one branch, so the order of the tests does
			// not change which class is built.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VU41_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new VU41Instrument(model, logger);
			}
			// "UVD21L" reaches this branch, and "UVD2.1S" reaches the UVD21S branch below. The two
			// codes differ in dotting, so the exact key decides which driver is built.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new UVD21LInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P61L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new P61LInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21S_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new UVD21SInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P41S_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new P41SInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.WIZ_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new WIZInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.DAD21L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new DAD21LInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.RID21L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new RID21LInstrument(model, logger);
			}
			// The constant is CT21 but the map key is "CT2.1". Only the dotted string reaches this
			// branch, and "CT21" as a code falls through to SmallInstrument.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT21_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new CT21Instrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT61L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new CT61LInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SPARK_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new SparkInstrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.IFU2_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new IFU2Instrument(model, logger);
			}
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P81L_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new P81LInstrument(model, logger);
			}
			// Builds FoxyR1Instrument, whose name differs from the constant. Only the hyphenated
			// key "FOXY-R1" reaches this branch.
			if (global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.FOXY_INSTRUMENT_TYPE.equals(instrumentTypes))
			{
				return new FoxyR1Instrument(model, logger);
			}
			// Every model code that reaches this point gets a SmallInstrument, the same class that
			// NON_OBMEVAN_INSTRUMENT_TYPE gets. That covers codes missing from INSTRUMENT_MODELS and
			// a null model as well. The explicit SmallInstrument class initialisation runs only on this path, so it
			// marks an unmapped code, not an explicit "P2.1S" or "UNKNOWN" entry.
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SmallInstrument).TypeHandle);
			// Worked example: "p4.1s" is not a key because lookups are case-sensitive, so it gets
			// a SmallInstrument here rather than a P41SInstrument. The same happens to "P6.1L",
			// because the map holds only the undotted "P61L".
			return new SmallInstrument(model, logger);
		}

		/// <summary>
		/// The class has no instance fields, so an instance carries no state. Every code path used
		/// here goes through the static members.
		/// </summary>
		public InstrumentFactory()
		{
		}

		/// <summary>
		/// Runs once, before the first access to createInstrument, so the map is full before any
		/// lookup. A repeated key in put would overwrite the earlier entry, and all keys here are
		/// distinct. A new code for an existing type needs only a put here. A new type also needs a
		/// constant, its ordinal, a VALUES entry and a createInstrument branch; without the branch
		/// it falls through to SmallInstrument.
		/// </summary>
		static InstrumentFactory()
		{
			// A plain HashMap without synchronisation. That holds up only because it is filled
			// once during static initialisation and only read afterwards.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS = new HashMap();
			// Codes mix dotted and undotted spellings. For example, "P4.1S" and "P8.1L" are
			// dotted, while "P61L" and "P21L" are not. A caller must pass exactly the spelling
			// stored here.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P4.1S", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P41S_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VICI VALVE", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VICI_VALVE_INSTRUMENT_TYPE);
			// "P61L" is one of three codes, with "P21L" and "P2.2L", that all build
			// P61LInstrument.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P61L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P61L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P8.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P81L_INSTRUMENT_TYPE);
			// ASM21L and ASM2.2L look like siblings but map to different types, OBMEVAN and SIMPLE,
			// so they get different driver classes.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("ASM21L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.OBMEVAN_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("ASM2.2L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SIMPLE_INSTRUMENT_TYPE);
			// "UVD21L" is stored without a dot, unlike "UVD2.1S". "UVD2.1L" is therefore unmapped
			// and gets the SmallInstrument fallback.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("UVD21L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("UVD2.1S", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.UVD21S_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("TORRETIA VALVE", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE);
			// P2.1S is not in the same family as P4.1S. It maps to NON_OBMEVAN, which is the same
			// SmallInstrument that unmapped codes receive.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P2.1S", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.NON_OBMEVAN_INSTRUMENT_TYPE);
			// Several codes share one type: AS3950, AS6.1L and AS1 all build SparkInstrument.
			// Likewise MWD2.1L, DAD2.1L and DAD6.1L all build DAD21LInstrument, the four VALVE
			// codes and TORRETIA VALVE all build TorretiaValveInstrument, and P21L and P2.2L share
			// P61LInstrument. The original model string is passed to each constructor, so the
			// driver can still tell them apart.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("AS3950", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SPARK_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("AS6.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SPARK_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("AS1", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.SPARK_INSTRUMENT_TYPE);
			// CT2.1 and CT6.1L map to two different constants, unlike the shared DAD and Spark
			// groups. Each gets its own driver class.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("CT2.1", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT21_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("CT6.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.CT61L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("MWD2.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.DAD21L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("DAD2.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.DAD21L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("DAD6.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.DAD21L_INSTRUMENT_TYPE);
			// "RID2.1L" is the only key for RID21L_INSTRUMENT_TYPE, so the dotted spelling is
			// required to get RID21LInstrument.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("RID2.1L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.RID21L_INSTRUMENT_TYPE);
			// Keys with spaces must match the single space exactly. "VALVE6" or "VALVE  6" would
			// be unmapped and yield SmallInstrument instead of TorretiaValveInstrument.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VALVE 6", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VALVE 12", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VALVE 16", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VALVE LI", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.TORRETIA_VALVE_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P21L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P61L_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("P2.2L", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.P61L_INSTRUMENT_TYPE);
			// "WIZ" and "IFU2" are bare codes with no dot or suffix, and each is the only key for
			// its constant.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("WIZ", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.WIZ_INSTRUMENT_TYPE);
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("IFU2", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.IFU2_INSTRUMENT_TYPE);
			// "VU4.1" is dotted while its constant is VU41. This key is the only route to
			// VU41Instrument.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("VU4.1", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.VU41_INSTRUMENT_TYPE);
			// The hyphen is part of the key, so "FOXY R1" or "FOXYR1" falls through to the
			// SmallInstrument fallback.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("FOXY-R1", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.FOXY_INSTRUMENT_TYPE);
			// An explicit "UNKNOWN" code gives the same class as an unmapped code, but it is found
			// in the map, so it does not take the fallback path with the explicit class initialisation.
			com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_MODELS.put("UNKNOWN", global::com.mt.Torretia.common.model.InstrumentFactory.INSTRUMENT_TYPES.NON_OBMEVAN_INSTRUMENT_TYPE);
		}
	}
}
