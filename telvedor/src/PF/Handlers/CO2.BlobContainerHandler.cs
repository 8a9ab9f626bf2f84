/*
 * Wraps a BlobContainerClient and copies one named blob from it to a file path. It checks both
 * arguments and the blob's existence first, and throws a plain Exception on each failure.
 */
using Azure.Storage.Blobs;
using System;

namespace telvedor.PF.Handlers
{
    public class BlobContainerHandler : IBlobContainerHandler
    {
        private BlobContainerClient containerClient;

        public BlobContainerHandler(BlobContainerClient containerClient)
        {
            this.containerClient = containerClient;
        }

        public void DownloadBlobContentToFile(string blobClientName, string filePath)
        {
            if(string.IsNullOrEmpty(blobClientName))
            {
                throw new Exception("Blob Name is Empty");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new Exception("File Path Name is Empty");
            }

            BlobClient blob = GetBlobClient(blobClientName);
            blob.DownloadTo(filePath);
            return;
        }

        private BlobClient GetBlobClient(string name)
        {
            BlobClient blob = this.containerClient.GetBlobClient(name);
            // Exists() asks the service before DownloadTo runs, so a missing blob fails with this
            // message rather than with an error from the download.
            if(blob == null || !blob.Exists())
            {
                throw new Exception("Blob Client does not exists");
            }
            return blob;
        }
    }
}
