using System;
using System.IO;
using System.Linq;
using Caldedex.Vap.Runtime.Base;

namespace Caldedex.Vap.Runtime.Helper {
    /// <summary>
    /// Static file helpers that treat null, empty or missing paths as a no-op or a "not found"
    /// result instead of throwing.
    /// </summary>
    public static class FileHelper {

        /// <summary>
        /// Creates a full image file system path to a construction image. If the given
        /// image is a file mask like 'image?.*', the file is being looked up
        /// in the directory and the latest match is returned. 'Latest' here means
        /// the image which comes last when sorting the image files by name ascending.
        /// If no existing files match the file mask or if the original filename does
        /// not exist, the method is returning null.
        /// </summary>
        /// <param name="imageFilename">The image file name to find a full path for. May be a file mask.</param>
        /// <returns>The full image path or null, if the file does not exist.</returns>
        public static String MakeFullArticleConstructionImagePath(String imageFilename) {
            // Null or empty input is returned unchanged, so an empty name gives back an empty
            // string rather than null.
            if (String.IsNullOrEmpty(imageFilename))
                return imageFilename;

            // The settings path is joined by plain concatenation, so it must already end with a
            // directory separator.
            String fullImagePath = AppHost.Host.Current.Settings.ArticleConstructionImagesPath + imageFilename;
            // A literal name that exists is returned at once. A literal name that is missing falls
            // through to GetFiles, where it works as a pattern without wildcards and so yields
            // null.
            if (-1 == fullImagePath.IndexOfAny(new char[] { '?', '*' })) {
                // no op on wildcard chars
                if (SafeFileExists(fullImagePath))
                    return fullImagePath;
            } // else it's a mask, so no-op too

            String[] matchingFilePaths = Directory.GetFiles(AppHost.Host.Current.Settings.ArticleConstructionImagesPath, imageFilename);
            if (matchingFilePaths.Length == 0)
                return null;

            // Only the last entry GetFiles returns is taken, e.g. with "img1.png" and "img2.png"
            // matching "img?.*" the result is the path of "img2.png".
            int maxIx = matchingFilePaths.Length - 1; // last in sorted list
            if (true == SafeFileExists(matchingFilePaths[maxIx]))
                return matchingFilePaths[maxIx];

            return null; // file not found
        }

        /// <summary>
        /// Null, empty or missing paths are only logged. If deletion throws an IOException, the
        /// file is renamed aside instead, which frees its path. Only IOException is caught, and a
        /// failing rename throws.
        /// </summary>
        public static void SafeDeleteFile(string filePath) {
            Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("About to safe-delete file '{0}'.", filePath));
            if (!string.IsNullOrEmpty(filePath) && FileHelper.SafeFileExists(filePath)) {
                try {
                    File.Delete(filePath);
                } catch (IOException ex) {
                    // The {1:B} format writes the Guid in braces, e.g. "a.doc.{…}.deleted", so
                    // every renamed copy gets a unique name.
                    string newFilePath = string.Format("{0}.{1:B}.deleted", filePath, Guid.NewGuid());
                    Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogWarn(string.Format("Caught IOException while deleting file '{0}'. Renaming now to '{1}'.",
                                                                                            filePath, newFilePath), ex);
                    File.Move(filePath, newFilePath);
                }
            } else {
                Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Not safe-deleting file '{0}', because the file does not exist.", filePath));
            }
        }

        public static bool SafeFileExists(string filePath) {
            if (String.IsNullOrEmpty(filePath))
                return false;

            return File.Exists(filePath);
        }

        /// <summary>
        /// The destination is cleared and its folder created before moving, because File.Move
        /// throws when the target exists or its folder is missing. A missing source is only logged.
        /// </summary>
        public static void SafeMoveFile(string sourcePath, String dstFilePath) {
            Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("About to safe-move file from '{0}' to '{1}'.", sourcePath, dstFilePath));
            if (FileHelper.SafeFileExists(sourcePath)) {
                SafeDeleteFile(dstFilePath);
                string path = Path.GetDirectoryName(dstFilePath);
                if (!Directory.Exists(path)) {
                    Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Creating non-existing folder '{0}'.", path));
                    Directory.CreateDirectory(path);
                }
                File.Move(sourcePath, dstFilePath);
            } else {
                Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Source file path to move does not exist: '{0}'.", sourcePath));
            }
        }

        /// <summary>
        /// Paths are compared ignoring case. Without this, overwrite=true would delete the source
        /// before copying it onto itself. When overwrite is false and the destination exists,
        /// File.Copy throws.
        /// </summary>
        public static void SafeCopyFile(string sourcePath, string dstFilePath, bool overwrite) {
            Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("About to safe-copy file from '{0}' to '{1}' with overwrite = '{2}'.", sourcePath, dstFilePath, overwrite));
            if (string.Compare(sourcePath, dstFilePath, true) == 0) {
                Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Source path and destination path are the same: '{0}' is '{1}'. Not copying.",
                                                           sourcePath, dstFilePath));
                return;
            }
            if (FileHelper.SafeFileExists(sourcePath)) {
                if (overwrite) {
                    SafeDeleteFile(dstFilePath);
                }
                string path = Path.GetDirectoryName(dstFilePath);
                if (!Directory.Exists(path)) {
                    Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Creating non-existing folder '{0}'.", path));
                    Directory.CreateDirectory(path);
                }
                File.Copy(sourcePath, dstFilePath, overwrite);
            } else {
                Zeta.EnterpriseLibrary.Logging.LogCentral.Current.LogInfo(string.Format("Source file path to copy does not exist: '{0}'.", sourcePath));
            }
        }

        /// <summary>
        /// Returns 0 for a null FileInfo, an empty name or a missing file, and never throws for
        /// those cases.
        /// </summary>
        public static Int64 SafeGetFileLength(System.IO.FileInfo fileInfo) {
            if (null == fileInfo || String.IsNullOrEmpty(fileInfo.FullName))
                return 0;

            if (FileHelper.SafeFileExists(fileInfo.FullName)) {
                return fileInfo.Length;
            }
            return 0;
        }


        /// <summary>
        /// Tries "name.ext", then "name (1).ext" up to "name (99).ext", 100 attempts in all. An
        /// existing file at a tried path is deleted. Only an IOException moves on to the next name,
        /// and null means every attempt failed.
        /// </summary>
        public static String SafeGetWritableFilePath(String path, String filename) {
            int cnt = 0;
            String fn = filename;
            String fileFilePath;
            String resultFilePath;

            do {
                fileFilePath = Zeta.EnterpriseLibrary.Common.IO.PathHelper.Combine(path, fn);

                try {
                    FileInfo fi = new FileInfo(fileFilePath);
                    if (fi.Exists)
                        fi.Delete();

                    resultFilePath = fileFilePath;
                } catch (IOException) {
                    ++cnt;
                    // The name is built from the original filename, not the last attempt, so
                    // suffixes never stack: "report.doc" becomes "report (2).doc", not "report (1)
                    // (2).doc".
                    fn = String.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(filename), cnt, Path.GetExtension(filename));
                    continue;
                }

                return resultFilePath;

            } while (cnt < 100);

            return null; // gave up
        }
    }
}
