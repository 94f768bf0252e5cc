// Zips a file with a password (AES-256) and unzips password zips (AES or classic), on SharpZipLib.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Each method opens and closes its own streams; instances hold no state.
    /// </summary>
    public class Compactador : IDisposable
    {
        /// <summary>Writes destDir/zipName holding the file origem under its own name.</summary>
        public void Compactar(string origem, string destDir, string zipName, string password, int level)
        {
            // The destination folder is created if needed; an existing zip of the same name is
            // overwritten.
            Directory.CreateDirectory(destDir);
            // ReadWrite sharing lets the file be read while another handle still has it open for
            // writing.
            using (var input = new FileStream(origem, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var zip = new ZipOutputStream(File.Create(Path.Combine(destDir, zipName))))
            {
                // Clamps the level to SharpZipLib's 0–9 range: 12 becomes 9 and -1 becomes 0.
                zip.SetLevel(Math.Max(0, Math.Min(9, level)));
                // An empty password means no encryption at all.
                zip.Password = string.IsNullOrEmpty(password) ? null : password;
                // The entry keeps the source file's last write time.
                var entry = new ZipEntry(Path.GetFileName(origem)) { DateTime = File.GetLastWriteTime(origem) };
                // AES-256 is set only when a password was given.
                if (zip.Password != null)
                    entry.AESKeySize = 256;
                zip.PutNextEntry(entry);
                input.CopyTo(zip);
                zip.CloseEntry();
            }
        }

        /// <summary>Extracts every file of fileName into destPath; a wrong password throws.</summary>
        public void DescompactarArquivo(string fileName, string destPath, string password)
        {
            // The trailing separator makes a sibling such as "dest2" fail the prefix check for
            // "dest".
            string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(destPath)) + Path.DirectorySeparatorChar;
            using (var zip = new ZipFile(fileName))
            {
                zip.Password = string.IsNullOrEmpty(password) ? null : password;
                foreach (ZipEntry entry in zip)
                {
                    // Folder entries are skipped; the folders are created from the file paths
                    // instead.
                    if (!entry.IsFile)
                        continue;
                    // Resolves "..", so an entry that escapes root stops the extraction with an
                    // exception, and files already written stay in place.
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (!target.StartsWith(root, StringComparison.Ordinal))
                        throw new InvalidDataException("Entrada fora da pasta de destino: " + entry.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (var input = zip.GetInputStream(entry))
                    using (var output = File.Create(target))
                        input.CopyTo(output);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
