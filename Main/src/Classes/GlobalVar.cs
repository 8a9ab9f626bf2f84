/*
 * Holds shared settings: an owner name, a fixed label, an upload folder under the temp directory,
 * and the upload endpoint and scope kept as EncryptedString values.
 */
using System.IO;
using System.Resources;
using ServiceFileUploader.Contracts;

namespace Main.Classes
{
    public static class GlobalVar
    {
        public const string OwnerName = "PDP_Speci5";
        public static string txtES
        {
            get
            {
                return "ES/EQ";
            }
        }

        /// <summary>
        /// Built once, on first use of the class, as the temp path plus PDP_Speci5\Uploads; nothing
        /// here creates the folder.
        /// </summary>
        public static string UploadDirectory { get; } = Path.Combine(Path.GetTempPath(), OwnerName, "Uploads");

        public static EncryptedString Endpoint { get; } =
            EncryptedString.Protect("https://upload-service.example/api/upload_cs5_zip");

        public static EncryptedString Scope { get; } = EncryptedString.Protect("api://00000000-0000-0000-0000-000000000000/Default");
    }
}
