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
            Compressor compressor = this;
            int tempInt1 = 65536;
            if (tempInt1 < 0)
            {
                throw new NegativeArraySizeException();
            }
            // Output is capped at 65536 bytes; one deflate call fills at most this, so larger
            // output is cut short.
            compressor.buffer = new sbyte[tempInt1];
        }

        public virtual int compress(String pMessage) {
            // Reset is needed because finish() from the last call leaves the deflater unable to
            // take new input.
            deflater.reset();
            sbyte[] tempByteArray1 = StringImpl.getBytes(pMessage);
            deflater.setInput(tempByteArray1);
            deflater.finish();
            // Returns only the bytes written by this one call; bytes past that count are left from
            // earlier messages.
            return deflater.deflate(buffer);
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
            return (object)base.MemberwiseClone();
        }

        [JavaFlags(4227073)]
        public override String ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
}
