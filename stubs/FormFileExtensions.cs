// Stand-in for the IFormFile extension of Volo.Abp.AspNetCore (not served).
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.AspNetCore.Http;

public static class AbpFormFileExtensions
{
    public static async Task<byte[]> GetAllBytesAsync(this IFormFile file)
    {
        using var stream = new MemoryStream();
        await file.CopyToAsync(stream);
        return stream.ToArray();
    }
}
