/*
 * Downloads a named blob to a file path; declared without a modifier, so it is internal to its
 * assembly.
 */
namespace telvedor.PF.Handlers
{
    interface IBlobContainerHandler
    {
        void DownloadBlobContentToFile(string blobName, string filePath);
    }
}
