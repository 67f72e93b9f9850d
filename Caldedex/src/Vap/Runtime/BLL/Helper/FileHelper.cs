/*
 * File-system helpers that check for existence before acting and log through an optional logger.
 * Move and copy both reuse SafeDeleteFile to clear the destination, then create a missing target
 * folder before calling File. When an IOException occurs, the helpers fall back: a locked file is
 * renamed aside instead of deleted, and a numbered file name is tried instead of the taken one.
 * Article construction image names, which may contain wildcards, are resolved against a configured
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
    public static class FileHelper
    {
        public static string MakeFullArticleConstructionImagePath(string imageFilename, Base.AppHost.HostSettings settings)
        {
            if (string.IsNullOrEmpty(imageFilename))
                return imageFilename;

            // The folder setting is concatenated rather than combined, so it must end with a
            // separator; for example, C:\img\ plus a.png gives C:\img\a.png.
            var imgPath = settings.ArticleConstructionImagesPath + imageFilename;
            // Names containing ? or * skip the direct check and go to the directory search, where
            // they act as wildcards.
            if (imgPath.IndexOfAny(new[] { '?', '*' }) == -1 && SafeFileExists(imgPath))
                return imgPath;

            // imageFilename serves as a search pattern here. If part_*.png matches three files,
            // the last entry of the returned array is used; no match gives null.
            var picpath = Directory.GetFiles(settings.ArticleConstructionImagesPath, imageFilename);
            if (picpath.Length == 0)
                return null;
            var idx = picpath.Length - 1;
            return SafeFileExists(picpath[idx]) ? picpath[idx] : null;
        }

        public static void SafeDeleteFile(string filePath, IVapLogging logger = null)
        {
            if(logger != null)
            {
                logger.LogInfo("About to safe-delete file '" + filePath + "'.");
            }
            // A null, empty or missing path is only logged, and nothing is deleted.
            if (!string.IsNullOrEmpty(filePath) && SafeFileExists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (IOException)
                {
                    // When the delete fails with an IOException, for example because the file is
                    // still open, the file is renamed aside to a name such as
                    // report.pdf.{guid}.deleted so the path becomes free. Other exceptions, and a
                    // failing rename, propagate to the caller.
                    var deletedFileName = string.Format("{0}.{1:B}.deleted", filePath, Guid.NewGuid());
                    if (logger != null)
                    {
                        logger.LogWarning("Caught IOException while deleting file '" + filePath + "'. Renaming now to '" + deletedFileName + "'.");
                    }
                    File.Move(filePath, deletedFileName);
                }
            }
            else
            {
                if (logger != null)
                {
                    logger.LogInfo("Not safe-deleting file '" + filePath + "', because the file does not exist.");
                }
            }
        }

        public static bool SafeFileExists(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;
            return File.Exists(filePath);

        }
        public static void SafeMoveFile(string sourcePath, string dstFilePath, IVapLogging logger = null)
        {
            if (logger != null)
            {
                logger.LogInfo("About to safe-move file from '" + sourcePath + "' to '" + dstFilePath + "'.");
            }

            if (SafeFileExists(sourcePath))
            {
                // An existing destination has to go first because File.Move does not overwrite.
                // The logger is not passed on, so this clear-out is not logged.
                SafeDeleteFile(dstFilePath);

                var dstFolderPath = Path.GetDirectoryName(dstFilePath);
                if (!Directory.Exists(dstFolderPath))
                {
                    if (logger != null)
                    {
                        logger.LogInfo("Creating non-existing folder '" + dstFolderPath + "'.");
                    }

                    Directory.CreateDirectory(dstFolderPath);
                }

                File.Move(sourcePath, dstFilePath);
            }
            else
            {
                if (logger != null)
                {
                    logger.LogInfo("Source file path to move does not exist: '" + sourcePath + "'.");
                }
            }
        }

        public static void SafeCopyFile(string sourcePath, string dstFilePath, bool overwrite, IVapLogging logger = null)
        {
            if (logger != null)
            {
                logger.LogInfo(string.Format("About to safe-copy file from '{0}' to '{1}' with overwrite = '{2}'.", sourcePath, dstFilePath, overwrite));
            }

            // Paths that are equal apart from letter case count as the same file. Without this
            // check, an overwrite copy would first delete the source itself through
            // SafeDeleteFile.
            if (string.Compare(sourcePath, dstFilePath, true) == 0)
            {
                if (logger != null)
                {
                    logger.LogInfo("Source path and destination path are the same: '" + sourcePath + "' is '" + dstFilePath + "'. Not copying.");
                }
                return;
            }

            if (SafeFileExists(sourcePath))
            {
                if (overwrite)
                {
                    // With overwrite false, an existing destination is left in place, and
                    // File.Copy then throws.
                    SafeDeleteFile(dstFilePath);
                }

                var dstFolderPath = Path.GetDirectoryName(dstFilePath);
                if (!Directory.Exists(dstFolderPath))
                {
                    if (logger != null)
                    {
                        logger.LogInfo("Creating non-existing folder '" + dstFolderPath + "'.");
                    }

                    Directory.CreateDirectory(dstFolderPath);
                }
                File.Copy(sourcePath, dstFilePath, overwrite);
            }
            else
            {
                if (logger != null)
                {
                    logger.LogInfo("Source file path to copy does not exist: '" + sourcePath + "'.");
                }
            }
        }

        public static long SafeGetFileLength(FileInfo fileInfo)
        {
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.FullName))
                return 0;

            // A missing file gives 0 instead of letting Length throw.
            if (SafeFileExists(fileInfo.FullName))
            {
                return fileInfo.Length;
            }
            else
            {
                return 0;
            }
        }

        public static string SafeGetWritableFilePath(string path, string filename)
        {
            int i = 0;
            var currFilename = filename;
            do
            {
                var f = PathHelper.Combine(path, currFilename);
                try
                {
                    var fi = new FileInfo(f);
                    if (fi.Exists)
                        fi.Delete();
                    return f;
                }
                catch (IOException)
                {
                    // Each retry is built from the original name, so a locked report.pdf leads to
                    // report (1).pdf, then report (2).pdf, and so on. An existing candidate is
                    // deleted and its path returned. After the original and report (1) through
                    // (99) all fail, null is returned; exceptions other than IOException
                    // propagate.
                    i++;
                    currFilename = string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(filename), i, Path.GetExtension(filename));
                    continue;
                }
            } while (i < 100);

            return null;
        }

        /// <summary>
        /// Every invalid file name character, every blank and every slash becomes an underscore;
        /// for example, "a b:c.txt" becomes "a_b_c.txt".
        /// </summary>
        public static string GetSafeFileName(string s)
        {
            // remove illegal chars from file name
            s = Path.GetInvalidFileNameChars().Aggregate(s, (current, character) => current.Replace(character, '_'));
            // we don't like blanks, and slashes
            s = s.Replace(" ", "_");
            s = s.Replace("/", "_");
            return s;
        }
    }
}
