/*
 * Inflates a deflate-compressed byte range back into a string, reusing one Inflater and one
 * growable byte buffer across calls. Each deCompress call resets the inflater, so calls do not
 * depend on one another. The buffer that getBuffer exposes may be larger than the last result and
 * still hold bytes from earlier calls.
 */
using System;
using java.util.zip;
using com.ms.vjsharp.cor;
using java.lang;
using com.ms.vjsharp.lang;
namespace CompressionLibrary {

    // C# version of: CompressionLibrary.DeCompressor (DeCompressor.jsl)
    public class DeCompressor {
        private java.util.zip.Inflater inflater;
        private sbyte[] buffer;

        public DeCompressor() {
            inflater = new Inflater();
            // Restored text starts at 65536 bytes; deCompress grows the buffer when the text fills
            // it.
            buffer = new sbyte[65536];
        }

        [JavaThrownExceptions("1;java/util/zip/DataFormatException;")]
        public virtual String deCompress(sbyte[] pData, int pOffSet, int pLength) {
            // Reset discards any state left by the previous call, so each call starts a fresh
            // stream.
            inflater.reset();
            inflater.setInput(pData, pOffSet, pLength);
            int count = inflater.inflate(buffer);
            // A full buffer may leave text behind: grow it and inflate on.
            while (count == buffer.Length) {
                // The buffer doubles in size, so 65536 becomes 131072. The Max floor turns an
                // empty array given through setBuffer into 65536 bytes rather than leaving it
                // empty.
                sbyte[] grown = new sbyte[Math.Max(buffer.Length * 2, 65536)];
                Array.Copy(buffer, grown, count);
                buffer = grown;
                // Inflation resumes at offset count and fills only the new tail. The loop ends
                // once a pass leaves room unused.
                count += inflater.inflate(buffer, count, buffer.Length - count);
            }
            // Only the first count bytes form the string; bytes past them may be left from
            // earlier, longer messages.
            return StringImpl.createString(buffer, 0, count);
        }
        public virtual sbyte[] getBuffer() {
            return buffer;
        }
        public virtual void setBuffer(sbyte[] pBuffer) {
            buffer = pBuffer;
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
