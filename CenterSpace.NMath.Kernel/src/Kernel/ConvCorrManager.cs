/*
 * Pairs a native convolution task handle with the x, y and z shape lengths given at creation, so
 * later execute and delete calls can read both from one object.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  [Serializable]
  public class ConvCorrManager : IConvCorrManager
  {
    public ConvCorrManager( IntPtr task, Int32 xshape, Int32 yshape, 
      Int32 zshape)
    {
      task_ = task;
      xshape_ = xshape;
      yshape_ = yshape;
      zshape_ = zshape;
    }

    public IntPtr TaskDescriptor
    {
      get { return task_; }
    }

    public Int32 XShape
    {
      get { return xshape_; }
    }

    public Int32 YShape
    {
      get { return yshape_; }
    }

    public Int32 ZShape
    {
      get { return zshape_; }
    }

    /// <summary>
    /// Not serialized, so a deserialized instance reports IntPtr.Zero for the handle but keeps its
    /// three shapes.
    /// </summary>
    [NonSerialized()]
    IntPtr task_;

    Int32 zshape_;
    Int32 yshape_;
    Int32 xshape_;

  }

}
