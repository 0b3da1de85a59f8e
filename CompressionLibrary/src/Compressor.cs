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
            // Output starts at 65536 bytes; compress grows the buffer when the output fills it.
            compressor.buffer = new sbyte[tempInt1];
        }

        public virtual int compress(String pMessage) {
            // Reset is needed because finish() from the last call leaves the deflater unable to
            // take new input.
            deflater.reset();
            sbyte[] tempByteArray1 = StringImpl.getBytes(pMessage);
            deflater.setInput(tempByteArray1);
            deflater.finish();
            // Returns only the bytes written for this message; bytes past that count are left from
            // earlier messages.
            int tempInt1 = deflater.deflate(buffer);
            // A full buffer may leave output behind: grow it and deflate on.
            while (tempInt1 == buffer.Length) {
                sbyte[] tempByteArray2 = new sbyte[Math.Max(buffer.Length * 2, 65536)];
                Array.Copy(buffer, tempByteArray2, tempInt1);
                buffer = tempByteArray2;
                tempInt1 += deflater.deflate(buffer, tempInt1, buffer.Length - tempInt1);
            }
            return tempInt1;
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
