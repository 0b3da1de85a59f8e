using System;
using java.util.zip;
using com.ms.vjsharp.cor;
using java.lang;
using com.ms.vjsharp.lang;
namespace CompressionLibrary {

    // C# version of: CompressionLibrary.Compressor (Compressor.jsl)
    public class Compressor {
        /// <summary>
        /// Holds settings across calls; compress resets it each time, so each message is a fresh
        /// deflate stream.
        /// </summary>
        private java.util.zip.Deflater deflater;
        private sbyte[] buffer;

        public Compressor() {
            deflater = new Deflater();
            // Level -1 selects the library's default compression level rather than a fixed one.
            deflater.setLevel(-1);
            // Output starts at 65536 bytes; compress grows the buffer when the output fills it.
            buffer = new sbyte[65536];
        }

        public virtual int compress(String pMessage) {
            // Reset is needed because finish() from the last call leaves the deflater unable to
            // take new input.
            deflater.reset();
            deflater.setInput(StringImpl.getBytes(pMessage));
            deflater.finish();
            // Returns only the bytes written for this message; bytes past that count are left from
            // earlier messages.
            int count = deflater.deflate(buffer);
            // A full buffer may leave output behind: grow it and deflate on.
            while (count == buffer.Length) {
                sbyte[] grown = new sbyte[Math.Max(buffer.Length * 2, 65536)];
                Array.Copy(buffer, grown, count);
                buffer = grown;
                count += deflater.deflate(buffer, count, buffer.Length - count);
            }
            return count;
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
