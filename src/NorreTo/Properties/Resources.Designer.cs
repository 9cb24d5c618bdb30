namespace NorreTo.Properties {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("NorreTo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Icon icon24 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("icon24"); }
        }
        
        internal static System.Drawing.Bitmap warning {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("warning"); }
        }
        
        internal static System.Drawing.Bitmap csdOn {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("csdOn"); }
        }
        
        internal static System.Drawing.Bitmap csdOff {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("csdOff"); }
        }
        
        internal static System.Drawing.Bitmap enterFullscreen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("enterFullscreen"); }
        }
        
        internal static System.Drawing.Bitmap exitFullscreen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("exitFullscreen"); }
        }
    }
}
