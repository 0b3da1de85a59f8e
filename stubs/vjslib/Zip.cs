// Stand-in for the J# runtime (vjslib): java.util.zip's Deflater and Inflater, handed on to
// SharpZipLib in zlib format, as Java's defaults are.
using System;
using ICSharpCode.SharpZipLib;

namespace java.util.zip {

    public class DataFormatException : Exception {
        public DataFormatException(string message) : base(message) {
        }
    }

    public class Deflater {
        private readonly ICSharpCode.SharpZipLib.Zip.Compression.Deflater deflater =
            new ICSharpCode.SharpZipLib.Zip.Compression.Deflater();

        public void setLevel(int level) {
            deflater.SetLevel(level);
        }
        public void reset() {
            deflater.Reset();
        }
        public void setInput(sbyte[] input) {
            deflater.SetInput(Bytes.From(input, 0, input.Length));
        }
        public void finish() {
            deflater.Finish();
        }
        public int deflate(sbyte[] output) {
            return deflate(output, 0, output.Length);
        }
        /// <summary>
        /// Java's Deflater first checks that offset and length fit the array and throws
        /// ArrayIndexOutOfBoundsException; this stub has no check, so a bad slice fails later in a
        /// .NET call.
        /// </summary>
        public int deflate(sbyte[] output, int offset, int length) {
            byte[] bytes = new byte[length];
            int count = deflater.Deflate(bytes);
            Buffer.BlockCopy(bytes, 0, output, offset, count);
            return count;
        }
    }

    public class Inflater {
        private readonly ICSharpCode.SharpZipLib.Zip.Compression.Inflater inflater =
            new ICSharpCode.SharpZipLib.Zip.Compression.Inflater();

        public void reset() {
            inflater.Reset();
        }
        public void setInput(sbyte[] input, int offset, int length) {
            inflater.SetInput(Bytes.From(input, offset, length));
        }
        public int inflate(sbyte[] output) {
            return inflate(output, 0, output.Length);
        }
        /// <summary>
        /// As with deflate, there is no bounds check ahead of the copy.
        /// </summary>
        public int inflate(sbyte[] output, int offset, int length) {
            byte[] bytes = new byte[length];
            int count;
            try {
                count = inflater.Inflate(bytes);
            } catch (SharpZipBaseException e) {
                throw new DataFormatException(e.Message);
            }
            Buffer.BlockCopy(bytes, 0, output, offset, count);
            return count;
        }
    }

    internal static class Bytes {
        // Mono's Array.Copy refuses an sbyte[] seen as byte[], so the bytes are block-copied.
        internal static byte[] From(sbyte[] input, int offset, int length) {
            byte[] bytes = new byte[length];
            Buffer.BlockCopy(input, offset, bytes, 0, length);
            return bytes;
        }
    }
}
