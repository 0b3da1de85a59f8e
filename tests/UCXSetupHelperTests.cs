/*
 * Runs UCXSetupHelper.exe in a child mono process against folders built in a private temp root,
 * and checks its output and the resulting files. The first argument picks the function: "2"
 * compresses a folder's files to .cmp, "1" restores them, "0" extracts target/cmp into lib64 and
 * writes SetupLog.txt, and "3" renames unexpected folders with an _Old_ timestamp. Each Run call
 * also asserts a zero exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests {
    // Runs the built UCXSetupHelper.exe as the installer does: under mono with MONO_IOMAP=all.
    public class UCXSetupHelperTests : IDisposable {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, and
        /// Dispose deletes it afterwards.
        /// </summary>
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ucx" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() {
            Directory.Delete(root, true);
        }

        private static string Run(string timeZone, params string[] args) {
            // Each argument is wrapped in quotes so that a temp path containing spaces still
            // arrives as one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UCXSetupHelper.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // With a null zone, the child inherits the test process's TZ.
            if (timeZone != null)
                info.EnvironmentVariables["TZ"] = timeZone;
            using (Process process = Process.Start(info)) {
                // Standard output is read to the end before waiting, so a child that fills the
                // pipe cannot block while the test waits on it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        private string Folder(string name, params string[] files) {
            string folder = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
            // "content " has 8 characters, so a.txt holds 5 + 1 + 1600 = 1606 bytes, the figure
            // checked below, and the repeated text compresses well.
            foreach (string file in files)
                File.WriteAllText(Path.Combine(folder, file), file + " " + string.Concat(Enumerable.Repeat("content ", 200)));
            return folder;
        }

        private static string[] Names(string folder) {
            // An ordinal sort makes expected arrays independent of file system order: ".hidden"
            // sorts before "a", and "SetupLog.txt" sorts before "cmp" because uppercase comes
            // first.
            return Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void CompressWritesCmpFiles() {
            string source = Folder("src", "a.txt", "b.dll", ".hidden", "old.cmp");
            string destination = Path.Combine(root, "dst");
            Run(null, "2", source, destination);
            // A second run replaces the .cmp files left by the first.
            string output = Run(null, "2", source, destination);
            // The test expects old.cmp to be moved out of the source rather than copied, while the
            // hidden file stays where it is.
            Assert.Equal(new[] { ".hidden", "a.txt", "b.dll" }, Names(source));
            // .hidden gets no .cmp, and old.cmp arrives as it is rather than as old.cmp.cmp.
            Assert.Equal(new[] { "a.txt.cmp", "b.dll.cmp", "old.cmp" }, Names(destination));
            long size = new FileInfo(Path.Combine(destination, "a.txt.cmp")).Length;
            Assert.Contains("Compressed a.txt from 1606 to " + size + " bytes.", output);
            Assert.True(size > 0 && size < 1606);

            string inPlace = Folder("inplace", "c.txt");
            // Given only one folder, the helper compresses in place and leaves the original next
            // to its .cmp.
            Run(null, "2", inPlace);
            Assert.Equal(new[] { "c.txt", "c.txt.cmp" }, Names(inPlace));
        }

        [Fact]
        public void DecompressRestoresTheBytes() {
            string source = Folder("src", "a.txt");
            string cmp = Path.Combine(root, "cmp");
            Run(null, "2", source, cmp);
            string destination = Path.Combine(root, "dst");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(destination).FullName, "a.txt"), "older");
            // The "older" file already at the destination must be overwritten with the restored
            // bytes.
            Run(null, "1", cmp, destination);
            Assert.Equal(File.ReadAllBytes(Path.Combine(source, "a.txt")), File.ReadAllBytes(Path.Combine(destination, "a.txt")));
            Assert.Equal(new[] { "a.txt.cmp" }, Names(cmp));

            Run(null, "1", cmp);
            Assert.Equal(File.ReadAllBytes(Path.Combine(source, "a.txt")), File.ReadAllBytes(Path.Combine(cmp, "a.txt")));
        }

        [Fact]
        public void SetupExtractRestoresCmpIntoLib64() {
            string lib = Folder("lib", "sqlite.dll");
            string target = Folder("target", "AdminGuide.pdf");
            string cmp = Path.Combine(target, "cmp");
            Run(null, "2", lib, cmp);
            // A file without the .cmp extension in cmp is expected to be left alone and not
            // extracted.
            File.WriteAllText(Path.Combine(cmp, "readme.txt"), "not compressed");
            Run(null, "0", target);
            // A reinstall replaces an older library in lib64.
            File.WriteAllText(Path.Combine(target, "lib64", "sqlite.dll"), "older");
            Run(null, "0", target);
            Assert.Contains("SETUP STARTED ON : ", File.ReadAllText(Path.Combine(target, "SetupLog.txt")));
            // After setup, AdminGuide.pdf is expected to be gone from the target.
            Assert.Equal(new[] { "SetupLog.txt", "cmp", "lib64" }, Names(target));
            Assert.Equal(new[] { "readme.txt", "sqlite.dll.cmp" }, Names(cmp));
            Assert.Equal(File.ReadAllBytes(Path.Combine(lib, "sqlite.dll")), File.ReadAllBytes(Path.Combine(target, "lib64", "sqlite.dll")));
        }

        [Fact]
        public void RenameOldFoldersStampsTheOthers() {
            string target = Folder("target");
            string[] kept = { "charts", "Cmp", "DATA", "icons", "Lib32", "LIB64", "done_Old_201001011300" };
            foreach (string name in kept.Concat(new[] { "bin" }))
                Directory.CreateDirectory(Path.Combine(target, name));
            // A zone where it is now 15:xx, so a 12-hour stamp would differ from the 24-hour one.
            int offset = 15 - DateTime.UtcNow.Hour;
            // UTC hour 3 gives offset 12, so local time is 15:xx. UTC hour 0 gives 15, which is
            // beyond the +14 limit of Etc zones, so the offset becomes -9, giving 15:xx on the
            // previous day.
            if (offset > 14)
                offset -= 24;
            if (offset < -12)
                offset += 24;
            // Stamps taken before and after the run cover a minute that rolls over while the
            // helper runs.
            string before = DateTime.UtcNow.AddHours(offset).ToString("yyyyMMddHHmm");
            // Etc/GMT names use the opposite sign: Etc/GMT-12 is UTC+12.
            Run("Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset), "3", target);
            string after = DateTime.UtcNow.AddHours(offset).ToString("yyyyMMddHHmm");
            string[] names = Names(target);
            string moved = names.Single(n => n.StartsWith("bin"));
            Assert.Matches(new Regex("^bin_Old_(" + before + "|" + after + ")$"), moved);
            // Kept folders in any letter case and an existing _Old_ folder stay unchanged; only
            // bin is renamed, and a SetupLog.txt is added.
            Assert.Equal(kept.Concat(new[] { moved, "SetupLog.txt" }).OrderBy(n => n, StringComparer.Ordinal), names);
            Assert.Contains("bin folder moved.", File.ReadAllText(Path.Combine(target, "SetupLog.txt")));
        }

        [Fact]
        public void NoFunctionChangesNothing() {
            string target = Folder("target", "a.txt.cmp", "AdminGuide.pdf");
            Directory.CreateDirectory(Path.Combine(target, "bin"));
            // Neither no arguments nor an unknown function "9" prints anything, and neither
            // touches the .cmp file, the pdf or bin, all of which the other functions would act
            // on.
            Assert.Equal("", Run(null));
            Assert.Equal("", Run(null, "9", target));
            Assert.Equal(new[] { "AdminGuide.pdf", "a.txt.cmp", "bin" }, Names(target));
        }
    }
}
