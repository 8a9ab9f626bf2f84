using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace telvedor.Ixnera
{
    public static class Cryptography
    {
        /// <summary>
        /// Encrypts the given data.
        /// </summary>
        /// <param name="data">The data to encrypt.</param>
        /// <param name="writeLengthHeader">Specify if the fist bytes should be a lenght header. Use True for FileStream and False for Net stream's</param>
        /// <returns>The encrypted data.</returns>
        public static byte[] Encrypt(byte[] data, bool writeLengthHeader)
        {
            if (data == null) { throw new ArgumentNullException("data"); }

            using (RijndaelManaged cryptography = new RijndaelManaged())
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    using (CryptoStream encryptionStream = new CryptoStream(outputStream,
                                        cryptography.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        //Write the length header.
                        if (writeLengthHeader)
                        {
                            byte[] lengthHeader = new byte[] { 0, 0, 0, 1, 0, 0, 0, 0 };
                            outputStream.Write(lengthHeader, 0, 8);
                        }

                        //Write data length.
                        encryptionStream.Write(BitConverter.GetBytes(data.Length), 0, 4);

                        //Write data.
                        encryptionStream.Write(data, 0, data.Length);

                        encryptionStream.FlushFinalBlock();

                        if (writeLengthHeader)
                        {
                            //Fix the lenght header.
                            outputStream.Position = 4;
                            outputStream.Write(BitConverter.GetBytes(outputStream.Length), 0, 4);
                        }


                        return outputStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Encrypts the given data with a length header, the form a file holds.
        /// </summary>
        public static byte[] Encrypt(byte[] data)
        {
            return Encrypt(data, true);
        }

        /// <summary>
        /// Decrypts the given data.
        /// </summary>
        /// <param name="data">The data to decrypt.</param>
        /// <param name="readLengthHeader">Specify if there is a lenght header to read. This is the first 8 bytes. True for FileStream and False for Net stream's</param>
        /// <returns>The decrypted data.</returns>
        public static byte[] Decrypt(byte[] data, bool readLengthHeader)
        {
            using (RijndaelManaged cryptography = new RijndaelManaged())
            {
                using (MemoryStream outputStream = new MemoryStream(data))
                {
                    using (CryptoStream encryptionStream = new CryptoStream(outputStream, cryptography.CreateDecryptor(Key, IV), CryptoStreamMode.Read))
                    {
                        //Read/skip the length header.
                        if (readLengthHeader)
                        {
                            byte[] lengthHeader = new byte[8];
                            outputStream.Read(lengthHeader, 0, lengthHeader.Length);
                            if (lengthHeader[3] != Version || BitConverter.ToInt32(lengthHeader, 4) != outputStream.Length) { throw new Exception("Decrypt error, the data is probably corrupted."); }
                        }

                        //Read the lenght of the data.
                        byte[] dataLength = new byte[4];
                        encryptionStream.Read(dataLength, 0, dataLength.Length);
                        int length = BitConverter.ToInt32(dataLength, 0);
                        if (length < 0) { throw new Exception("Decrypt error, the data is probably corrupted."); }

                        //Read the data
                        byte[] newdata = new byte[length];
                        int offset = 0, read;
                        while (offset < newdata.Length && (read = encryptionStream.Read(newdata, offset, newdata.Length - offset)) > 0) { offset += read; }

                        return newdata;
                    }
                }
            }
        }

        /// <param name="sourcePath"></param>
        /// <param name="destinationPath"></param>
        /// <param name="writeLengthHeader">Specify if the fist bytes should be a lenght header. Use True for FileStream and False for Net stream's</param>
        /// <param name="removeSource"></param>
        public static void EncryptFile(string sourcePath, string destinationPath, bool writeLengthHeader, bool removeSource)
        {
            File.WriteAllBytes(destinationPath, Encrypt(File.ReadAllBytes(sourcePath), writeLengthHeader));

            if (removeSource && sourcePath != destinationPath) { Core5Funcs.DeleteFile(sourcePath); }
        }

        /// <param name="sourcePath"></param>
        /// <param name="destinationPath"></param>
        /// <param name="readLengthHeader">Specify if there is a lenght header to read. This is the first 8 bytes. Use True for FileStream and False for Net stream's</param>
        public static void DecryptFile(string sourcePath, string destinationPath, bool readLengthHeader)
        {
            File.WriteAllBytes(destinationPath, Decrypt(File.ReadAllBytes(sourcePath), readLengthHeader));
        }

        /// <summary>
        /// Encrypts a file with a length header and deletes the plain source.
        /// </summary>
        public static void EncryptFile(string sourcePath, string destinationPath)
        {
            EncryptFile(sourcePath, destinationPath, true, true);
        }

        /// <summary>
        /// Decrypts a file that starts with a length header.
        /// </summary>
        public static MemoryStream DecryptFile(string sourcePath)
        {
            return DecryptFile(sourcePath, true);
        }

        public static MemoryStream DecryptFile(string sourcePath, bool readLengthHeader)
        {
            return new MemoryStream(Decrypt(File.ReadAllBytes(sourcePath), readLengthHeader));
        }

        #region Private Fields

        private const Int32 Version = 1;
        //'OBS! Ändra nycklarna så krypteringen blir unik per produkt
        private static readonly byte[] Key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static readonly byte[] IV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        #endregion


    }
}
