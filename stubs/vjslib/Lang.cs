// Stand-in for the J# runtime (vjslib): the java.lang types that CompressionLibrary uses.
// No java.lang.String: J# maps it to System.String.
using System;

namespace java.lang {

    public class CloneNotSupportedException : Exception {
    }

    public interface Cloneable {
    }
}
