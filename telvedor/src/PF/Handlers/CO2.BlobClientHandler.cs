/*
 * Downloads one blob from a storage account to a local file. It creates the service and container
 * clients from a connection string and hands the transfer to BlobContainerHandler.
 */
using Azure.Storage.Blobs;
using System;

namespace telvedor.PF.Handlers
{
    public class BlobClientHandler
    {
        public void DownloadDataToFile(string connectionString, string blobContainerName, string blobClientName, string localFilePath)
        {
            // Every exception is discarded here, including those BlobContainerHandler throws for
            // empty names or a missing blob. The method therefore gives no signal of success or
            // failure, and callers must check the local file.
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    return;
                }
                BlobContainerClient blobContainerClient = GetBlobContainerClient(connectionString, blobContainerName);
                // Exists() is a service call; a missing container ends the call quietly, the same
                // way an empty connection string does.
                if(!blobContainerClient.Exists())
                {
                    return;
                }
                BlobContainerHandler handler = new BlobContainerHandler(blobContainerClient);
                handler.DownloadBlobContentToFile(blobClientName, localFilePath);
            }
            catch (Exception)
            {
            }
        }

        private BlobContainerClient GetBlobContainerClient(string connectionString, string blobContainerName)
        {
            BlobServiceClient containerClient = new BlobServiceClient(connectionString);
            return containerClient.GetBlobContainerClient(blobContainerName);
        }
    }
}
