using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace CyviNia.GamerGift.Services.Zip
{
    public class ZipService : IZipService
    {
        public Task UnZipAsync(Stream stream, string destinationPath)
        {
            // The caller is the window's thread, so the extraction runs on the thread pool.
            return Task.Run(() =>
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
                {
                    foreach (var entry in archive.Entries)
                    {
                        var path = Path.Combine(destinationPath, entry.FullName);
                        // A folder entry has an empty name and only makes its folder.
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        if (entry.Name.Length == 0)
                        {
                            continue;
                        }

                        using (var entryStream = entry.Open())
                        using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                        {
                            entryStream.CopyTo(fileStream);
                        }
                    }
                }
            });
        }
    }
}
