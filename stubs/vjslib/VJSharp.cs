// Stand-in for the J# runtime (vjslib): the com.ms.vjsharp helpers that J#'s converted code calls.
using System;
using System.Text;

namespace com.ms.vjsharp.cor {

    public class JavaFlagsAttribute : Attribute {
        public JavaFlagsAttribute(int flags) {
        }
    }

    public class JavaThrownExceptionsAttribute : Attribute {
        public JavaThrownExceptionsAttribute(string exceptions) {
        }
    }
}

namespace com.ms.vjsharp.lang {

    public static class StringImpl {
        // Java's String uses the platform's default encoding.
        public static sbyte[] getBytes(string s) {
            byte[] bytes = Encoding.Default.GetBytes(s);
            sbyte[] result = new sbyte[bytes.Length];
            Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
            return result;
        }
        public static string createString(sbyte[] data, int offset, int length) {
            return Encoding.Default.GetString(java.util.zip.Bytes.From(data, offset, length));
        }
    }

    public static class ObjectImpl {
        // Java's Object.toString: class name, '@', hash code in hex.
        public static string jloToString(object obj) {
            return obj.GetType().FullName + "@" + obj.GetHashCode().ToString("x");
        }
        // Java's Object.clone refuses an object that is not Cloneable.
        public static void clone(object obj) {
            if (!(obj is java.lang.Cloneable))
                throw new java.lang.CloneNotSupportedException();
        }
    }
}

namespace com.ms.vjsharp.util {

    public static class Utilities {
        public static void cleanupAfterMainReturns() {
            Console.Out.Flush();
        }
    }
}
