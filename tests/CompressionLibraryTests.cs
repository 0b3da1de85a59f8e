/*
 * Round-trips strings through CompressionLibrary's Compressor and DeCompressor and checks that
 * text comes back unchanged when one pair of objects is reused across messages of very different
 * sizes and when the compressed bytes sit at an offset. It also checks that bad input fails with
 * java.util.zip's DataFormatException and that Program.main returns.
 */
using System;
using System.Linq;
using CompressionLibrary;
using java.util.zip;
using Xunit;

namespace Tests {
    public class CompressionLibraryTests {
        [Fact]
        public void MessagesInARowRestoreThroughOneCompressorAndDeCompressor() {
            Compressor compressor = new Compressor();
            DeCompressor deCompressor = new DeCompressor();
            // Random text of 200000 bytes: both it and its compressed form outgrow the 65536-byte buffers.
            Random random = new Random(1);
            String large = new String(Enumerable.Range(0, 200000).Select(i => (char)random.Next(32, 127)).ToArray());
            // The long message runs first and the short one last, so bytes left over from an
            // earlier, larger message would show up in a later result.
            foreach (String message in new[] { "a first message, longer than the second one", large, "second" }) {
                int length = compressor.compress(message);
                Assert.Equal(message, deCompressor.deCompress(compressor.getBuffer(), 0, length));
            }
        }

        [Fact]
        public void SliceAtAnOffsetRestores() {
            Compressor compressor = new Compressor();
            int length = compressor.compress("héllo wörld");
            // The data is copied in after 7 bytes of padding and followed by 13 more, so the round
            // trip only passes if deCompress keeps to both the offset and the length.
            sbyte[] data = new sbyte[length + 20];
            Array.Copy(compressor.getBuffer(), 0, data, 7, length);
            Assert.Equal("héllo wörld", new DeCompressor().deCompress(data, 7, length));
        }

        [Fact]
        public void BytesThatAreNotDeflateDataThrow() {
            sbyte[] data = { 1, 2, 3, 4, 5, 6 };
            // The stub Inflater turns SharpZipLib's exception into DataFormatException, and the
            // test expects that type to reach the caller.
            Assert.Throws<DataFormatException>(() => new DeCompressor().deCompress(data, 0, data.Length));
        }

        [Fact]
        public void ProgramMainReturns() {
            Program.main(new String[0]);
        }
    }
}
