namespace CidMenu.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CidMenu.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap plny {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("plny", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap triC {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("triC", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap polovina {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("polovina", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap jednaT {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("jednaT", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap prazdny {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("prazdny", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap noAdapter {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("noAdapter", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatHigh {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatHigh", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatMid {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatMid", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatLow {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatLow", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatWar {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatWar", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatCri {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatCri", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap BatNot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BatNot", resourceCulture)));
            }
        }
    }
}
