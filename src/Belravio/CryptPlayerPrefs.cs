/*
 * Typed getters and setters turn ints, bools, strings and bool arrays into text, and every one of
 * them goes through SetValue or GetValue, which hash the key name and encrypt or decrypt that
 * text. A getter returns the caller's default whenever GetValue gives null, so a missing entry and
 * one that fails to decrypt look the same. Each entry is kept in PlayerPrefs as one Base64 string.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Belravio
{
    /// <summary>
    /// PlayerPrefs with hidden keys and encrypted values. Each key is stored under its HMAC-SHA256
    /// and each value as AES-GCM (random nonce, the stored key as associated data), so a value
    /// copied to another key or edited by hand no longer decrypts and reads as the default.
    /// </summary>
    public static class CryptPlayerPrefs
    {
        private const int NonceSize = 12;
        private const int TagSize = 16;

        /// <summary>
        /// Fixed app-specific secret; the AES and HMAC keys are derived from it.
        /// </summary>
        private static readonly byte[] AppSecret =
        {
            0x77, 0x3E, 0x68, 0x01, 0x33, 0x3C, 0x59, 0x59, 0x33, 0x0B, 0x2D, 0x78, 0x2d, 0xD6, 0x65, 0xc2,
            0x36, 0x25, 0x9e, 0x23, 0xa7, 0x5C, 0xfe, 0xb1, 0x4f, 0x30, 0xfc, 0x28, 0x4b, 0xbf, 0x37, 0xa7,
        };

        /// <summary>
        /// Both keys come from the same secret, and the different info strings keep the value key
        /// and the name-hashing key apart.
        /// </summary>
        private static readonly byte[] ValueKey = HKDF.DeriveKey(HashAlgorithmName.SHA256, AppSecret, 32, null,
            Encoding.UTF8.GetBytes("CryptPlayerPrefs.value"));

        private static readonly byte[] NameKey = HKDF.DeriveKey(HashAlgorithmName.SHA256, AppSecret, 32, null,
            Encoding.UTF8.GetBytes("CryptPlayerPrefs.key"));

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            var str = GetValue(key);
            // Invariant culture makes the text the same on every device locale; for example, a
            // stored "-5" reads back as -5, and unparsable text gives the default.
            return str != null && int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            var str = GetValue(key);
            // Stored text other than exactly "1" or "0" gives the default.
            return str == "1" || str == "0" ? str == "1" : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            SetValue(key, value ? "1" : "0");
        }

        public static string GetString(string key, string defaultValue)
        {
            return GetValue(key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // A null is stored as empty text, so it reads back as "" and not as the default.
            SetValue(key, value ?? string.Empty);
        }

        /// <summary>
        /// Always returns length entries: stored ones first, padded with defaultValue; stored
        /// entries past length are dropped.
        /// </summary>
        public static bool[] GetBoolArray(string key, int length, bool defaultValue)
        {
            var str = GetValue(key) ?? string.Empty;
            var values = new bool[length];
            for (int i = 0; i < length; i++)
            {
                // For example, stored "10" read with length 4 and default true gives true, false,
                // true, true.
                values[i] = i < str.Length ? str[i] == '1' : defaultValue;
            }
            return values;
        }

        public static void SetBoolArray(string key, bool[] values)
        {
            var builder = new StringBuilder(values.Length);
            foreach (var value in values)
            {
                builder.Append(value ? '1' : '0');
            }
            SetValue(key, builder.ToString());
        }

        private static string StoredKey(string key)
        {
            // HMAC gives the same output for the same name, so a name maps to the same stored key
            // on every read and write.
            return Convert.ToBase64String(HMACSHA256.HashData(NameKey, Encoding.UTF8.GetBytes(key)));
        }

        private static void SetValue(string key, string value)
        {
            var storedKey = StoredKey(key);
            var plain = Encoding.UTF8.GetBytes(value);
            // The layout is a 12-byte nonce, then a 16-byte tag, then ciphertext as long as the
            // UTF-8 plaintext.
            var data = new byte[NonceSize + TagSize + plain.Length];
            var nonce = new Span<byte>(data, 0, NonceSize);
            // A fresh nonce on each write means that saving the same value twice gives different
            // stored text.
            RandomNumberGenerator.Fill(nonce);
            using (var aes = new AesGcm(ValueKey, TagSize))
            {
                aes.Encrypt(nonce, plain, new Span<byte>(data, NonceSize + TagSize, plain.Length),
                    new Span<byte>(data, NonceSize, TagSize), Encoding.UTF8.GetBytes(storedKey));
            }
            PlayerPrefs.SetString(storedKey, Convert.ToBase64String(data));
        }

        /// <summary>
        /// Null when the key is missing or its value does not decrypt.
        /// </summary>
        private static string GetValue(string key)
        {
            var storedKey = StoredKey(key);
            var stored = PlayerPrefs.GetString(storedKey, string.Empty);
            if (string.IsNullOrEmpty(stored))
            {
                return null;
            }
            try
            {
                var data = Convert.FromBase64String(stored);
                // Data shorter than 28 bytes gives a negative length, and the array allocation
                // then throws OverflowException, which is caught below.
                var plain = new byte[data.Length - NonceSize - TagSize];
                using (var aes = new AesGcm(ValueKey, TagSize))
                {
                    // Altered bytes, or a value copied in under another stored key, make the tag
                    // check fail, and Decrypt throws CryptographicException.
                    aes.Decrypt(new ReadOnlySpan<byte>(data, 0, NonceSize), new ReadOnlySpan<byte>(data, NonceSize + TagSize, plain.Length),
                        new ReadOnlySpan<byte>(data, NonceSize, TagSize), plain, Encoding.UTF8.GetBytes(storedKey));
                }
                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is OverflowException
                || e is ArgumentException)
            {
                // Bad Base64, a short buffer or a failed tag check all read as a missing value.
                return null;
            }
        }
    }
}
