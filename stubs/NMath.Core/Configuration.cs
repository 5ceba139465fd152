// Stand-in for the numeric library's configuration, bridge manager and kernel hub (Core), as the
// numeric kernel calls them. The bridge kernel and the FFT manager live in the kernel assembly; they
// are created through its factory classes, found by name, so Core needs no reference to it.
using System;
using System.Collections.Generic;

namespace CenterSpace.NMath.Core
{
  public static class NMathConfiguration
  {
    public enum ArchitectureType { X86, X64, TEST }

    public static ArchitectureType Architecture = Environment.Is64BitProcess ? ArchitectureType.X64 : ArchitectureType.X86;

    /// <summary>When true the kernel logs every native call through Log.</summary>
    public static bool LogVerbose = false;

    /// <summary>Where Log writes; the standard error stream unless set.</summary>
    public static System.IO.TextWriter LogWriter = Console.Error;

    public static void Log( string message )
    {
      LogWriter.WriteLine( message );
    }
  }

  public static class NMathKernel
  {
    internal const string KernelAssembly = "CenterSpace.NMath.Kernel";

    public interface IBridgeKernelFactory
    {
      IBridgeKernel GetBridgeKernel( IComputeDevice device, BridgeManager.ProcessorBinding binding,
        Dictionary<BridgeFunctions, int> crossovers );
    }

    public interface IHardwareConfigurationInstantiator
    {
      IHardwareConfiguration GetInstance();
    }

    static IFFTManager fftManagerKernel;

    /// <summary>The kernel's FFT manager; GetInstance() on it gives a new manager.</summary>
    public static IFFTManager FFTManagerKernel
    {
      get
      {
        if ( fftManagerKernel == null )
          fftManagerKernel = (IFFTManager)CreateKernelObject( "FFTManager" );
        return fftManagerKernel;
      }
    }

    internal static object CreateKernelObject( string className )
    {
      Type type = Type.GetType( "CenterSpace.NMath.Kernel." + className + ", " + KernelAssembly, true );
      return Activator.CreateInstance( type );
    }
  }

  public class BridgeManager
  {
    public enum ProcessorBinding { STATIC, DYNAMIC }

    static readonly BridgeManager instance = new BridgeManager();

    public static BridgeManager Instance { get { return instance; } }

    IBridgeKernel currentBridgeKernel;

    /// <summary>
    /// The bridge kernel of the CPU, bound STATIC (every function on the CPU), made by the
    /// kernel's factories on first use.
    /// </summary>
    public IBridgeKernel CurrentBridgeKernel
    {
      get
      {
        if ( currentBridgeKernel == null )
        {
          var hardware = (NMathKernel.IHardwareConfigurationInstantiator)
            NMathKernel.CreateKernelObject( "HardwareConfigurationInstantiator" );
          var factory = (NMathKernel.IBridgeKernelFactory)
            NMathKernel.CreateKernelObject( "BridgeKernelFactory" );
          var crossovers = new Dictionary<BridgeFunctions, int>();
          foreach ( BridgeFunctions f in Enum.GetValues( typeof( BridgeFunctions ) ) )
            crossovers[f] = Int32.MaxValue;
          currentBridgeKernel = factory.GetBridgeKernel( hardware.GetInstance().CPU,
            ProcessorBinding.STATIC, crossovers );
        }
        return currentBridgeKernel;
      }
      set { currentBridgeKernel = value; }
    }

    /// <summary>When true the bridge logs where each function runs.</summary>
    public bool IsLoggingEnabled { get; set; }

    public void BeginLogging( int deviceNumber, BridgeFunctions function, ProcessorType processor, string message )
    {
      cc819820175557cd464ccd4d742c85733( deviceNumber, function, processor, message );
    }

    /// <summary>Writes one routing line to the log.</summary>
    public void cc819820175557cd464ccd4d742c85733( int deviceNumber, BridgeFunctions function, ProcessorType processor, string message )
    {
      NMathConfiguration.Log( string.Format( "Bridge device {0}: {1} on {2}: {3}", deviceNumber, function, processor, message ) );
    }
  }
}
