/*
 * Holds a secret string in its stored form. Protect encrypts it with Windows DPAPI for the current
 * user and keeps Base64 text, while on other platforms the plaintext itself is kept. Unprotect
 * reverses this, and returns the stored text unchanged when it is not Base64 or cannot be
 * decrypted. Null and empty input both map to Empty.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;

namespace ServiceFileUploader.Contracts
{
    /// <summary>
    /// Represents a string that can be safely persisted using <see cref="System.Security.Cryptography.ProtectedData"/>
    /// on Windows. On other platforms the value is stored as-is to preserve functional parity.
    /// </summary>
    [JsonConverter(typeof(EncryptedStringConverter))]
    public readonly struct EncryptedString : IEquatable<EncryptedString>
    {
        /// <summary>
        /// Null for default instances; Value and IsEmpty treat null the same as an empty string.
        /// </summary>
        private readonly string? _value;

        public static readonly EncryptedString Empty = default;

        public string Value => _value ?? string.Empty;

        private EncryptedString(string? value)
        {
            _value = value;
        }

        public bool IsEmpty => string.IsNullOrEmpty(_value);

        public static EncryptedString Protect(string? plaintext)
        {
            if (string.IsNullOrEmpty(plaintext))
            {
                return Empty;
            }

            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return new EncryptedString(plaintext ?? string.Empty);
            }

            // CurrentUser scope means only the same Windows user account can decrypt the result,
            // and no extra entropy is used, so none is needed to unprotect.
            var protectedBytes = ProtectedData.Protect(
                Encoding.UTF8.GetBytes(plaintext!),
                optionalEntropy: null,
                DataProtectionScope.CurrentUser);

            return new EncryptedString(Convert.ToBase64String(protectedBytes));
        }

        public string Unprotect()
        {
            if (string.IsNullOrEmpty(_value))
            {
                return string.Empty;
            }

            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return _value ?? string.Empty;
            }

            try
            {
                var plaintext = ProtectedData.Unprotect(
                    Convert.FromBase64String(_value!),
                    optionalEntropy: null,
                    DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(plaintext);
            }
            catch (FormatException)
            {
                // The stored text is not Base64, for example plaintext written on another
                // platform, so it is returned as-is.
                return _value ?? string.Empty;
            }
            catch (CryptographicException)
            {
                // If the data cannot be decrypted (for example when copied from another
                // machine), fall back to the stored value.
                return _value ?? string.Empty;
            }
        }

        /// <summary>
        /// Wraps text that is already in stored form without encrypting it.
        /// </summary>
        internal static EncryptedString FromValue(string? value) => new EncryptedString(value);

        /// <summary>
        /// Compares stored text, not decrypted plaintext, so Empty equals any null- or empty-valued
        /// instance.
        /// </summary>
        public bool Equals(EncryptedString other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is EncryptedString other && Equals(other);

        /// <summary>
        /// Hashes the same normalized Value that Equals compares, keeping the two consistent.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(EncryptedString left, EncryptedString right) => left.Equals(right);

        public static bool operator !=(EncryptedString left, EncryptedString right) => !left.Equals(right);

        public override string ToString() => Value;
    }
}
