/*
 * Checks ZipService by building a zip in memory that holds a root file and a file in a subfolder.
 * The zip is extracted over a temp folder that already contains the root file, and both files are
 * read back.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using CyviNia.GamerGift.Services.Zip;
using Xunit;

namespace CyviNia.GamerGift.Wpf.Updater.Tests
{
    public class ZipServiceTests
    {
        private static void AddEntry(ZipArchive archive, string name, string content)
        {
            // Disposing the writer closes the entry stream, which Create mode needs before the
            // next entry can be created; the UTF-8 byte order mark it writes is stripped again by
            // File.ReadAllText.
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), Encoding.UTF8))
            {
                writer.Write(content);
            }
        }

        [Fact]
        public async Task UnZipAsyncWritesEntriesAndReplacesExistingFiles()
        {
            var destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(destination);
            File.WriteAllText(Path.Combine(destination, "App.exe.config"), "old");

            using (var stream = new MemoryStream())
            {
                // leaveOpen keeps the memory stream usable after the archive is disposed, and
                // disposing writes the central directory that the reader needs.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    AddEntry(archive, "App.exe.config", "new");
                    AddEntry(archive, "Data/level.txt", "level 1");
                }

                // Rewinds so the service reads the archive from its start.
                stream.Position = 0;
                await new ZipService().UnZipAsync(stream, destination);
            }

            // "new" in place of "old" shows that the existing file was overwritten.
            Assert.Equal("new", File.ReadAllText(Path.Combine(destination, "App.exe.config")));
            // The Data folder did not exist beforehand, so this also shows that it was created.
            Assert.Equal("level 1", File.ReadAllText(Path.Combine(destination, "Data", "level.txt")));
        }
    }
}
