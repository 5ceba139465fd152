namespace Obmevan.Properties {
    using System;

    /// <summary>
    /// The menu images (Properties/Resources.resx).
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Obmevan.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Print_11009 {
            get { return (System.Drawing.Bitmap) ResourceManager.GetObject("Print_11009"); }
        }

        internal static System.Drawing.Bitmap NavigateBackwards_6270 {
            get { return (System.Drawing.Bitmap) ResourceManager.GetObject("NavigateBackwards_6270"); }
        }

        internal static System.Drawing.Bitmap NavigateForward_6271 {
            get { return (System.Drawing.Bitmap) ResourceManager.GetObject("NavigateForward_6271"); }
        }

        internal static System.Drawing.Bitmap Home_5699 {
            get { return (System.Drawing.Bitmap) ResourceManager.GetObject("Home_5699"); }
        }
    }
}
