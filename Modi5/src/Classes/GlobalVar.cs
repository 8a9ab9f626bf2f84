/*
 * Supplies application-wide settings: an owner name, a fixed label, a temporary upload folder
 * path, and the upload endpoint and scope, which are held as EncryptedString values created when
 * the class is first used.
 */
using ServiceFileUploader.Contracts;
using System.IO;

namespace Modi5.Classes
{
    public static class GlobalVar
    {
        public const string OwnerName = "Modi5";  //  <<<<==================== change owner

        public static string txtES
        {
            get { return ("ES/EQ"); }
        }

        /// <summary>
        /// This only builds the path under the system temp folder; nothing here creates the
        /// directory.
        /// </summary>
        public static string UploadDirectory { get; } =
            Path.Combine(Path.GetTempPath(), "Modi5", "Uploads");

        public static EncryptedString Endpoint { get; } =
           EncryptedString.Protect("https://upload-service.example/api/upload_cs5_zip");

        public static EncryptedString Scope { get; } =
          EncryptedString.Protect("api://00000000-0000-0000-0000-000000000000/Default");
    }
}
