using System.IO;
using System.Threading.Tasks;

namespace CyviNia.GamerGift.Services.Zip
{
    public interface IZipService
    {
        /// <summary>
        /// Writes every entry of the zip under the destination folder, replacing files already there.
        /// </summary>
        Task UnZipAsync(Stream stream, string destinationPath);
    }
}
