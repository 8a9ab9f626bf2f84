/*
 * Copies a file and its cs5 and json companions to an upload path asynchronously.
 */
using System.Threading.Tasks;

namespace telvedor.Common.ServiceFileUploader
{
    public interface IServiceFileUploaderHandler {
        Task CopyToUploadPathAsync(string fileName, string cs5File, string jsonFile);
    }
}
