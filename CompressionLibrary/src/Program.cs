/*
 * Runs as the program's entry point. It runs the ObjectImpl class constructor, sets the Windows
 * Forms visual styles and the text rendering default, then calls the runtime cleanup, and it opens
 * no window.
 */
using System;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.util;
using com.ms.vjsharp.cor;
using java.lang;
using com.ms.vjsharp.lang;
using System.Windows.Forms;
namespace CompressionLibrary {

    // C# version of: CompressionLibrary.Program (Program.jsl)
    public class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void main(String[] args) {
            // Forces ObjectImpl's static initialization to run before any other call here.
            RuntimeHelpers.RunClassConstructor(typeof(ObjectImpl).TypeHandle);
            Application.EnableVisualStyles();
            // Windows Forms requires this call before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Utilities.cleanupAfterMainReturns();
        }
        [JavaFlags(4227077), JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone() {
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [JavaFlags(4227073)]
        public override String ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
}
