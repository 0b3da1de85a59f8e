using System;
using CompressionLibrary;
using java.util.zip;
using Xunit;

namespace Tests {
    public class CompressionLibraryTests {
        [Fact]
        public void MessagesInARowRestoreThroughOneCompressorAndDeCompressor() {
            Compressor compressor = new Compressor();
            DeCompressor deCompressor = new DeCompressor();
            foreach (String message in new[] { "a first message, longer than the second one", "second" }) {
                int length = compressor.compress(message);
                Assert.Equal(message, deCompressor.deCompress(compressor.getBuffer(), 0, length));
            }
        }

        [Fact]
        public void SliceAtAnOffsetRestores() {
            Compressor compressor = new Compressor();
            int length = compressor.compress("héllo wörld");
            sbyte[] data = new sbyte[length + 20];
            Array.Copy(compressor.getBuffer(), 0, data, 7, length);
            Assert.Equal("héllo wörld", new DeCompressor().deCompress(data, 7, length));
        }

        [Fact]
        public void BytesThatAreNotDeflateDataThrow() {
            sbyte[] data = { 1, 2, 3, 4, 5, 6 };
            Assert.Throws<DataFormatException>(() => new DeCompressor().deCompress(data, 0, data.Length));
        }

        [Fact]
        public void ProgramMainReturns() {
            Program.main(new String[0]);
        }
    }
}
