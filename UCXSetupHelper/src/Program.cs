/*
 * Runs as a hidden console helper whose first argument, a number, picks one of four file tasks on
 * Windows folders. Compress and Decompress turn a file into a raw Deflate stream with a .cmp
 * suffix and back, writing beside the input. The Main cases then move the results to a destination
 * folder, deleting any older file of that name there first. The extract and rename cases append to
 * SetupLog.txt in the target folder by redirecting Console output, so every later
 * Console.WriteLine in that run lands in the log, including those inside Decompress during
 * extraction. GetArgument supplies every positional value, trimmed or null.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;

namespace UCXSetupHelper {
    class Program {
        #region [ Enums ]
        /// <summary>
        /// Positions within args: index 0 holds the task number and index 1 the target folder for
        /// the extract and rename tasks. Compress and DeCompress also read index 2, by literal
        /// number, as an optional destination.
        /// </summary>
        private enum ParameterIndicator
        {
            Function = 0,
            SetupTargetPath = 1
        }

        /// <summary>
        /// Values of the first argument.
        /// </summary>
        private enum FunctionIndicator
        {
            /// <summary>
            /// Each value is the number passed as the first argument; for example args {"3",
            /// folder} runs RenameOldFolders on that folder. Numbers outside 0 to 3 match no case,
            /// and the program then does nothing.
            /// </summary>
            SqliteExtract = 0,
            DeCompress = 1,
            Compress = 2,
            RenameOldFolders = 3
        }
        #endregion

        #region [ PRIVATE CONST STRING ]
        private const string ERROR = "ERROR";
        #endregion


        /// <summary>
        /// This is to hide console window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Hides its own window, then dispatches on the first argument; with no arguments it
        /// returns at once. The try/finally around the switch flushes and closes the log writer,
        /// when one was opened, whichever task ran or failed.
        /// </summary>
        static void Main(string[] args) {
            //The following code is to hide the console window while console is loading.
            ShowWindow(Process.GetCurrentProcess().MainWindowHandle, 0);
            if (args != null && args.Length > 0) {
                FileStream fileStream = null;
                StreamWriter streamWriter = null;

                // -1 stands for a missing or blank first argument and matches no case. int.Parse
                // runs before the try, so a non-numeric value throws out of Main instead of
                // reaching the handler below.
                int functionIndicator = -1;
                string paramFunctionIndicator = GetArgument(args, (int)ParameterIndicator.Function);
                if (!string.IsNullOrEmpty(paramFunctionIndicator))
                    functionIndicator = int.Parse(paramFunctionIndicator);

                try {
                    switch (functionIndicator) {
                        case (int)FunctionIndicator.SqliteExtract: //Extract
                            #region [ SqliteExtract ]
                            //Create Setup Log File
                            string setupTargetPath = GetArgument(args, (int)ParameterIndicator.SetupTargetPath);
                            // FileMode.Append creates SetupLog.txt if it is absent and otherwise
                            // adds to its end, so repeated setups collect in one log. If opening
                            // fails, for example because the folder does not exist, the outer
                            // catch reports to the original console.
                            fileStream = new FileStream(setupTargetPath + "\\SetupLog.txt", FileMode.Append);
                            streamWriter = new StreamWriter(fileStream);
                            streamWriter.AutoFlush = true;
                            // From here every Console.WriteLine, including those inside
                            // Decompress, goes to the log. AutoFlush pushes each write through the
                            // writer instead of holding it in the writer's buffer.
                            Console.SetOut(streamWriter);
                            Console.WriteLine("************************************************************");
                            Console.WriteLine("SETUP STARTED ON : " + DateTime.Now.ToString());
                            Console.WriteLine("");

                            //----Start (To use AdminGui with NT2000 and XP)----
                            if (!string.IsNullOrEmpty(setupTargetPath)) {
                                // The trailing separator lets file names be appended directly, as
                                // in setupTargetPath + "AdminGuide.pdf".
                                if (!setupTargetPath.EndsWith("\\"))
                                    setupTargetPath += "\\";

                                Console.WriteLine("Setup Target Path = " + setupTargetPath);

                                // This delete has its own try, so a locked or read-only file only
                                // logs an error and extraction still goes ahead.
                                try {
                                    //Delete AdminGuide.pdf
                                    if (File.Exists(setupTargetPath + "AdminGuide.pdf")) {
                                        Console.WriteLine("Removing " + setupTargetPath + "AdminGuide.pdf"); //UCXV650 P0019
                                        File.Delete(setupTargetPath + "AdminGuide.pdf");
                                        Console.WriteLine("Removed " + setupTargetPath + "AdminGuide.pdf"); //UCXV650 P0019
                                    }
                                } catch (Exception exThread) {
                                    Console.WriteLine("Error while Removing AdminGuide.pdf ." + exThread.Message);
                                }

                                //Extract
                                try {

                                    // Both paths are built from the trimmed argument, not the
                                    // slash-terminated copy, so cmp and lib64 are direct
                                    // subfolders of the target.
                                    String source = GetArgument(args, (int)ParameterIndicator.SetupTargetPath) + "\\cmp"; //UCXV600 P0020
                                    String target = GetArgument(args, (int)ParameterIndicator.SetupTargetPath) + "\\lib64";
                                    Console.WriteLine("Source=" + source);
                                    Console.WriteLine("Destination=" + target);

                                    if (!source.Equals(target, StringComparison.OrdinalIgnoreCase)) {
                                        DirectoryInfo directorySelected = new DirectoryInfo(source);
                                        if (!Directory.Exists(target))
                                            Directory.CreateDirectory(target);

                                        // GetFiles lists the folder once before the loop, so files
                                        // decompressed into cmp during the loop are not revisited.
                                        // The catch lies outside the loop, so a failure on one
                                        // file leaves the later .cmp files unextracted.
                                        foreach (FileInfo fileToDecompress in directorySelected.GetFiles()) {
                                            //................ Is current file a zip file?
                                            if (fileToDecompress.Extension.Equals(".cmp", StringComparison.OrdinalIgnoreCase)) {
                                                Decompress(fileToDecompress);
                                                // Dropping four characters removes exactly the .cmp
                                                // extension checked above; for example foo.dll.cmp
                                                // gives foo.dll, the same name Decompress wrote.
                                                string destination = fileToDecompress.Name.Substring(0, fileToDecompress.Name.Length - 4);

                                                // Decompress writes its output beside the .cmp file,
                                                // so that is where the file is looked for before
                                                // moving. A file of that name already in lib64 is
                                                // replaced, as File.Move will not overwrite it.
                                                if (File.Exists(fileToDecompress.Directory.FullName + "\\" + destination)) {
                                                    File.Delete(target + "\\" + destination);
                                                    File.Move(source + "\\" + destination, target + "\\" + destination);
                                                }
                                            }
                                        }
                                    }
                                } catch (Exception ex) {
                                    // Errors are logged only when they carry a message, and the
                                    // case then runs on to its end.
                                    if (!string.IsNullOrEmpty(ex.Message))
                                        Console.WriteLine(ex.Message);
                                }

                            }
                            //----End (To use AdminGui with NT2000 and XP)----
                            #endregion
                            break;
                        case (int)FunctionIndicator.Compress:
                            #region [ Compress ]
                            // Here args[1] is the folder to compress and args[2] an optional
                            // destination. Without a destination, the .cmp files stay where they
                            // were made.
                            string sourceCmp = GetArgument(args, 1);
                            string destinationCmp = GetArgument(args, 2);
                            if (string.IsNullOrEmpty(destinationCmp))
                                destinationCmp = sourceCmp;

                            if (!string.IsNullOrEmpty(sourceCmp) && !string.IsNullOrEmpty(destinationCmp)) {
                                // The first pass hands every file to Compress. Compress skips
                                // hidden files and files already ending in lowercase .cmp, and
                                // overwrites any existing name.cmp.
                                DirectoryInfo directorySelected = new DirectoryInfo(sourceCmp);
                                //................ Check each file in selected directory
                                foreach (FileInfo fileToCompress in directorySelected.GetFiles()) {
                                    //........ Compress file
                                    Compress(fileToCompress);
                                }
                                // The second GetFiles call comes after compression so that the new
                                // .cmp files are listed. Every .cmp in the source is moved,
                                // including ones left there by earlier runs.
                                if (!sourceCmp.Equals(destinationCmp, StringComparison.OrdinalIgnoreCase)) {
                                    if (!Directory.Exists(destinationCmp))
                                        Directory.CreateDirectory(destinationCmp);

                                    //................ Check each file in selected directory
                                    foreach (FileInfo fileCmp in directorySelected.GetFiles()) {
                                        //................ Is current file a zip file?
                                        if (fileCmp.Extension.Equals(".cmp", StringComparison.OrdinalIgnoreCase)) {
                                            // An older .cmp of that name is replaced, as MoveTo will not overwrite it.
                                            if (!fileCmp.FullName.Equals(Path.GetFullPath(destinationCmp + "\\" + fileCmp.Name), StringComparison.OrdinalIgnoreCase))
                                                File.Delete(destinationCmp + "\\" + fileCmp.Name);
                                            // When source and destination name the same folder in
                                            // different spellings, such as with and without a
                                            // trailing backslash, the full-path check above skips
                                            // the delete, so the file is not lost before this
                                            // move.
                                            fileCmp.MoveTo(destinationCmp + "\\" + fileCmp.Name);
                                        }
                                    }
                                }
                            }
                            #endregion
                            break;
                        case (int)FunctionIndicator.DeCompress:
                            #region [ Decompress ]
                            // Same argument rules as Compress: args[1] is the folder holding .cmp
                            // files, and args[2] is an optional destination that defaults to it.
                            string sourceDcp = GetArgument(args, 1);
                            string destinationDcp = GetArgument(args, 2);
                            if (string.IsNullOrEmpty(destinationDcp))
                                destinationDcp = sourceDcp;

                            if (!string.IsNullOrEmpty(sourceDcp) && !string.IsNullOrEmpty(destinationDcp)) {
                                DirectoryInfo directorySelected = new DirectoryInfo(sourceDcp);
                                // With a distinct destination, each .cmp is decompressed beside
                                // itself and then moved. Otherwise the else branch only
                                // decompresses in place, and File.Create overwrites earlier
                                // outputs.
                                if (!sourceDcp.Equals(destinationDcp, StringComparison.OrdinalIgnoreCase)) {
                                    if (!Directory.Exists(destinationDcp))
                                        Directory.CreateDirectory(destinationDcp);

                                    foreach (FileInfo fileToDecompress in directorySelected.GetFiles()) {
                                        //................ Is current file a zip file?
                                        if (fileToDecompress.Extension.Equals(".cmp", StringComparison.OrdinalIgnoreCase)) {
                                            Decompress(fileToDecompress);
                                            string destination = fileToDecompress.Name.Substring(0, fileToDecompress.Name.Length - 4);

                                            if (File.Exists(fileToDecompress.Directory.FullName + "\\" + destination)) {
                                                // An older file of that name is replaced, as File.Move will not overwrite it.
                                                if (!Path.GetFullPath(sourceDcp + "\\" + destination).Equals(Path.GetFullPath(destinationDcp + "\\" + destination), StringComparison.OrdinalIgnoreCase))
                                                    File.Delete(destinationDcp + "\\" + destination);
                                                // The move reads from sourceDcp, the folder whose
                                                // existence was just checked through
                                                // fileToDecompress.Directory. When both paths
                                                // resolve to the same file, the full-path test skips
                                                // the delete so the freshly written file survives.
                                                File.Move(sourceDcp + "\\" + destination, destinationDcp + "\\" + destination);
                                            }
                                        }
                                    }
                                } else {
                                    //................ Check each file in selected directory
                                    foreach (FileInfo fileToDecompress in directorySelected.GetFiles()) {
                                        //................ Is current file a zip file?
                                        if (fileToDecompress.Extension.Equals(".cmp", StringComparison.OrdinalIgnoreCase))
                                            Decompress(fileToDecompress);
                                    }
                                }

                            }
                            #endregion
                            break;
                        case (int)FunctionIndicator.RenameOldFolders:
                            #region [ RenameOldFolders ]
                            //Create Setup Log File
                            string renameSetupTargetPath = GetArgument(args, (int)ParameterIndicator.SetupTargetPath);
                            // As in the extract case, the log is appended in the target folder and
                            // Console output is redirected to it before any folder work starts.
                            fileStream = new FileStream(renameSetupTargetPath + "\\SetupLog.txt", FileMode.Append);
                            streamWriter = new StreamWriter(fileStream);
                            streamWriter.AutoFlush = true;
                            Console.SetOut(streamWriter);
                            Console.WriteLine("************************************************************");
                            Console.WriteLine("SETUP STARTED ON (RenameOldFolders) : " + DateTime.Now.ToString());
                            Console.WriteLine("");

                            if (!string.IsNullOrEmpty(renameSetupTargetPath)) {
                                DirectoryInfo directorySelected = new DirectoryInfo(renameSetupTargetPath);
                                // Names are compared against directory.Name.ToUpper(), so these
                                // folders are kept whatever their casing. Every other subfolder of
                                // the target is renamed.
                                List<string> listFolderToCheckAgainst = new List<string>();
                                listFolderToCheckAgainst.Add("CHARTS");
                                listFolderToCheckAgainst.Add("CMP");
                                listFolderToCheckAgainst.Add("DATA");
                                listFolderToCheckAgainst.Add("ICONS");
                                listFolderToCheckAgainst.Add("LIB32");
                                listFolderToCheckAgainst.Add("LIB64");
                                listFolderToCheckAgainst.Add("LIB32");
                                // GetDirectories returns the set once, so folders renamed in the
                                // loop are not visited again.
                                List<DirectoryInfo> subfolder = new List<DirectoryInfo>(directorySelected.GetDirectories());
                                string oldFolder = null;
                                foreach (DirectoryInfo directory in subfolder) {
                                    if (!listFolderToCheckAgainst.Contains(directory.Name.ToUpper())) {
                                        // The try around each folder lets one locked or
                                        // conflicting folder fail without stopping the rest.
                                        try {
                                            // This case-sensitive test keeps folders renamed by an
                                            // earlier run from gaining a second suffix.
                                            if (!directory.Name.Contains("_Old_")) {
                                                oldFolder = directory.Name;
                                                // The suffix is _Old_ plus twelve digits of local
                                                // year, month, day, hour and minute, so a folder
                                                // named Temp becomes Temp_Old_ followed by those
                                                // digits. MoveTo throws if that name already exists,
                                                // and the catch below logs it.
                                                directory.MoveTo(directory.FullName + "_Old_" + DateTime.Now.ToString("yyyyMMddHHmm"));
                                                Console.WriteLine(oldFolder + " folder moved.");
                                            }
                                        } catch (Exception exThread) {
                                            Console.WriteLine("Exception1 : " + exThread.Message);
                                            Console.WriteLine("Error while moving folder : " + directory.FullName + ".");
                                        }
                                    }
                                }
                            }
                            #endregion
                            break;
                    }
                } catch (Exception exThread) {
                    // Exceptions not handled inside a case land here. The compress and decompress
                    // cases open no log, so for them this goes to the standard output of the
                    // hidden console.
                    Console.WriteLine("Exception  : " + exThread.Message);
                    Console.WriteLine("StackTrace : " + exThread.StackTrace);
                } finally {
                    // Closing the writer also closes the underlying fileStream, so below only the
                    // reference is cleared.
                    if (streamWriter != null) {
                        streamWriter.Flush();
                        streamWriter.Close();
                        streamWriter = null;
                    }
                    if (fileStream != null)
                        fileStream = null;
                }

            }
        }

        /// <summary>
        /// This function is to read the parameters is available and return the result
        /// </summary>
        /// <param name="pArguments">Arguments</param>
        /// <param name="pIndex">Value/Position to check in arry</param>
        /// <returns>this return argument value if the parameter is available 
        /// otherwise return null</returns>
        private static string GetArgument(string[] pArguments, int pIndex) {
            string argumentResult = null;
            // Returns null when the index lies past the end or the entry is empty. A
            // whitespace-only entry passes this test and comes back as an empty string, which the
            // callers' IsNullOrEmpty checks also treat as missing.
            if (pArguments.Length > pIndex && !string.IsNullOrEmpty(pArguments[pIndex]))
                argumentResult = pArguments[pIndex].Trim();
            return argumentResult;
        }

        /// <summary>
        /// This function is to compress the file
        /// </summary>
        public static void Compress(FileInfo fi) {
            // Get the stream of the source file.
            using (FileStream inFile = fi.OpenRead()) {
                // Prevent compressing hidden and 
                // already compressed files.
                if (!((File.GetAttributes(fi.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden)
                    & fi.Extension != ".cmp") {
                    // Create the compressed file.
                    using (FileStream outFile =
                        File.Create(fi.FullName + ".cmp")) {
                        // Only the exact lowercase .cmp extension is skipped, and the hidden test
                        // reads the file's current attributes from disk. Passing true leaves
                        // outFile open after this DeflateStream is disposed, and that disposal
                        // must come first so the final block is written before outFile.Length is
                        // read below.
                        using (DeflateStream Compress =
                            new DeflateStream(outFile, CompressionMode.Compress, true)) {

                            // Copy the source file into 
                            // the compression stream.
                            byte[] buffer = new byte[4096];
                            int numRead;
                            // Read returns 0 only at the end of the file, so the loop copies the
                            // source in chunks of up to 4096 bytes; for example a 10000-byte file
                            // takes reads of 4096, 4096 and 1808.
                            while ((numRead = inFile.Read(buffer, 0, buffer.Length)) != 0) {
                                Compress.Write(buffer, 0, numRead);
                            }
                        }

                        // fi.Length is the source size. outFile.Length is read after the deflate
                        // stream has closed, so it covers the whole compressed output. Skipped
                        // files print nothing.
                        Console.WriteLine("Compressed {0} from {1} to {2} bytes.",
                            fi.Name, fi.Length.ToString(), outFile.Length.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// This function is to decompress the file compressed
        /// </summary>
        public static void Decompress(FileInfo fi) {
            // Get the stream of the source file.
            using (FileStream inFile = fi.OpenRead()) {
                // Get original file extension, for example
                // "doc" from report.doc.cmp.
                string curFile = fi.FullName;
                // Removes the last extension from the full path, so a path ending foo.dll.cmp
                // gives foo.dll in the same folder, which is the name Main later looks for and
                // moves.
                string origName = curFile.Remove(curFile.Length - fi.Extension.Length);

                //Create the decompressed file.
                using (FileStream outFile = File.Create(origName)) {
                    // File.Create has already made or truncated the output, so if the input is not
                    // valid Deflate data, Read throws and an empty or partial file remains.
                    // Disposing this stream also closes inFile, because leaveOpen is not set.
                    using (DeflateStream Decompress =
                        new DeflateStream(inFile, CompressionMode.Decompress)) {
                        // Copy the decompression stream 
                        // into the output file.
                        byte[] buffer = new byte[4096];
                        int numRead;
                        // The decompressed size is not known in advance, so the loop reads until
                        // the stream returns 0.
                        while ((numRead = Decompress.Read(buffer, 0, buffer.Length)) != 0) {
                            outFile.Write(buffer, 0, numRead);
                        }
                        Console.WriteLine("Decompressed: {0}", fi.Name);
                    }
                }
            }
        }
    }
}
