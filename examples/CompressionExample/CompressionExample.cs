/*
 * Prints each command-line argument's compressed size next to the text restored from it, reusing
 * one Compressor and one DeCompressor for every argument.
 */
using System;
using CompressionLibrary;
namespace CompressionExample {

    // Compresses each argument and restores it from the compressor's buffer.
    public class CompressionExample {
        public static void Main(String[] args) {
            Compressor compressor = new Compressor();
            DeCompressor deCompressor = new DeCompressor();
            foreach (String message in args) {
                int length = compressor.compress(message);
                // Only the first length bytes of the shared buffer belong to this message.
                String restored = deCompressor.deCompress(compressor.getBuffer(), 0, length);
                Console.WriteLine(length + " bytes: " + restored);
            }
        }
    }
}
