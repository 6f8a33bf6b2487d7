using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Class supporting encryption and decryption using hybrid combination of Rsa and Aes.
    /// </summary>
    public class HybridCryptography : ICryptography
    {
        private static readonly int cryptVersion;

        /// <summary>
        /// Creates a new hybrid cryptography key.
        /// </summary>
        /// <returns>New hybrid cryptography key.</returns>
        public ICryptographyKey CreateKey()
        {
            return new HybridCryptographyKey();
        }
        /// <summary>
        /// Loads a hybrid cryptography key.
        /// </summary>
        /// <param name="filename">The filename of the key file.</param>
        /// <returns>The loaded hybrid cryptography key.</returns>
        public ICryptographyKey LoadKey(string filename)
        {
            return new HybridCryptographyKey(File.ReadAllText(filename));
        }

        /// <summary>
        /// Saves a hybrid cryptography key.
        /// </summary>
        /// <param name="key">The hybrid key to be saved.</param>
        /// <param name="filename">The filename of the key to be saved.</param>
        /// <param name="saveKeyOption">The key save option to be used.</param>
        public void SaveKey(ICryptographyKey key, string filename, SaveKeyOption saveKeyOption)
        {
            // Only HybridCryptographyKey carries an RSA instance, so other key types are rejected
            // before any file is written.
            if (!(key is HybridCryptographyKey hybridKey))
            {
                throw new DeepLCryptographyException("Invalid type of key: " + key.GetType().Name);
            }

            // Only ForEncryptOnly leaves out the private parameters. ForDecryptOnly and
            // ForDecryptAndEncrypt both write the full private key.
            string xmlKeyText = hybridKey.Rsa.ToXmlString(saveKeyOption != SaveKeyOption.ForEncryptOnly);
            File.WriteAllText(filename, xmlKeyText);
        }

        /// <summary>
        /// Encrypts text with the given hybrid key instance, storing the result into a data block.
        /// </summary>
        /// <param name="text">Text to be encrypted.</param>
        /// <param name="key">Hybrid key to be used for the encryption.</param>
        /// <returns>Byte array which contains encrypted data of the given text.</returns>
        public byte[] Encrypt(string text, ICryptographyKey key)
        {
            if (!(key is HybridCryptographyKey hybridKey))
            {
                throw new DeepLCryptographyException("Invalid type of key: " + key.GetType().Name);
            }

            try
            {
                // KeySize is set before the key or encryptor is first used, so the generated key
                // is 256 bits (32 bytes). It is small enough for RSA encryption with PKCS#1 v1.5
                // padding.
                Aes encryptionAesKey = Aes.Create();
                encryptionAesKey.Padding = PaddingMode.PKCS7;
                encryptionAesKey.Mode = CipherMode.CBC;
                encryptionAesKey.KeySize = 256;
                var encryptor = encryptionAesKey.CreateEncryptor();

                // RSA encrypted AES key
                var encryptedAesKey = hybridKey.Rsa.Encrypt(encryptionAesKey.Key, false);
                var encryptedAesKeyLength = encryptedAesKey.Length;
                var encryptedAesKeyLengthAsBytes = BitConverter.GetBytes(encryptedAesKeyLength);

                // AES IV
                var encryptionAesKeyIv = encryptionAesKey.IV;
                var encryptionAesKeyIvLength = encryptionAesKeyIv.Length;
                var encryptionAesKeyIvLengthAsBytes = BitConverter.GetBytes(encryptionAesKeyIvLength);

                using (encryptionAesKey)
                using (encryptor)
                using (MemoryStream crypted = new MemoryStream())
                {
                    // The layout is: version, encrypted key length, IV length (4 bytes each, in
                    // machine byte order), then the encrypted key, the IV and the ciphertext.
                    // Decrypt reads the fields at these fixed offsets. cryptVersion keeps its
                    // default of zero, and Decrypt ignores this field.
                    crypted.Write(BitConverter.GetBytes(cryptVersion), 0, 4);
                    crypted.Write(encryptedAesKeyLengthAsBytes, 0, 4);
                    crypted.Write(encryptionAesKeyIvLengthAsBytes, 0, 4);
                    crypted.Write(encryptedAesKey, 0, encryptedAesKeyLength);
                    crypted.Write(encryptionAesKey.IV, 0, encryptionAesKeyIvLength);
                    using (CryptoStream cs = new CryptoStream(crypted, encryptor, CryptoStreamMode.Write))
                    {
                        var utf8Bytes = Encoding.UTF8.GetBytes(text);
                        cs.Write(utf8Bytes, 0, utf8Bytes.Length);
                        // The final block adds PKCS7 padding, so the ciphertext is a multiple of
                        // 16 bytes. Empty text still yields one block.
                        cs.FlushFinalBlock();
                    }
                    // Disposing the CryptoStream also closes crypted; ToArray still works on a
                    // closed MemoryStream.
                    return crypted.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including RSA and stream errors, is rethrown as
                // DeepLCryptographyException with the cause kept as inner exception.
                throw new DeepLCryptographyException("Could not encrypt", ex);
            }
        }

        /// <summary>
        /// Decrypts the given byte array using the given hybrid cryptography key. 
        /// </summary>
        /// <param name="encrypted">Byte array containing encrypted data.</param>
        /// <param name="key">Key to be used for decryption.</param>
        /// <returns>String containing decrypted data from the given byte array.</returns>
        public string Decrypt(byte[] encrypted, ICryptographyKey key)
        {
            if (!(key is HybridCryptographyKey hybridKey))
            {
                throw new DeepLCryptographyException("Invalid type of key: " + key.GetType().Name);
            }

            try
            {
                Aes decryptionAesKey = Aes.Create();
                decryptionAesKey.Padding = PaddingMode.PKCS7;
                decryptionAesKey.Mode = CipherMode.CBC;
                decryptionAesKey.KeySize = 256;

                // Bytes reserved for the version - never used
                byte[] version = new byte[4];

                // Bytes reserved for the length of the encrypted AES key by DeepL
                byte[] deeplAesKeyLength = new byte[4];

                // Bytes reserved for the length of the AES IV used by DeepL
                byte[] deeplIvLength = new byte[4];

                using (decryptionAesKey)
                using (MemoryStream crypted = new MemoryStream(encrypted))
                {
                    // Read the version at the beginning - currently ignored
                    crypted.Seek(0, SeekOrigin.Begin);
                    crypted.Read(version, 0, 4);

                    // Read the length of the encrypted AES key
                    crypted.Seek(4, SeekOrigin.Begin);
                    // Only three of the four length bytes are read and the fourth stays zero. On a
                    // little-endian machine the length is therefore taken from its low 24 bits and
                    // must stay below 16,777,216.
                    crypted.Read(deeplAesKeyLength, 0, 3);

                    // Read the length of the IV
                    crypted.Seek(8, SeekOrigin.Begin);
                    // The IV length is read the same way, from three bytes with the top byte left
                    // at zero.
                    crypted.Read(deeplIvLength, 0, 3);

                    // Calculate the position where the actual crypted text begins
                    int encryptedAesKeyLength = BitConverter.ToInt32(deeplAesKeyLength, 0);
                    int ivLength = BitConverter.ToInt32(deeplIvLength, 0);
                    // The header is three 4-byte fields. For a 4096-bit key, the encrypted AES key
                    // is 512 bytes and the IV is 16, so the ciphertext starts at 512 + 16 + 12 =
                    // 540.
                    int beginCryptedText = encryptedAesKeyLength + ivLength + 12;
                    
                    // Calculate the length of the crypted text
                    int cryptedTextLength = (int)crypted.Length - beginCryptedText;

                    // Create byte array to hold encryption key
                    byte[] encryptedAesKey = new byte[encryptedAesKeyLength];

                    // Create byte array to hold IV
                    byte[] iv = new byte[ivLength];

                    // Read encrypted symmetric AES encryption key
                    crypted.Seek(12, SeekOrigin.Begin);
                    crypted.Read(encryptedAesKey, 0, encryptedAesKeyLength);

                    // Read IV for the AES encryption
                    crypted.Seek(12 + encryptedAesKeyLength, SeekOrigin.Begin);
                    crypted.Read(iv, 0, ivLength);

                    // Decrypt the AES encryption key using the private RSA key
                    byte[] aesKey = hybridKey.Rsa.Decrypt(encryptedAesKey, false);

                    // Create a decryptor using our decrypted AES Key and the AES IV we got from DeepL
                    ICryptoTransform decryptor = decryptionAesKey.CreateDecryptor(aesKey, iv);
                    // The AES key was recovered with PKCS#1 v1.5 padding, matching Encrypt. That
                    // needs the private RSA part, so a key saved ForEncryptOnly fails at that
                    // step.
                    using (decryptor)
                    using (MemoryStream msDecrypted = new MemoryStream())
                    {
                        // If the header lengths point past the end of the data, cryptedTextLength
                        // is negative. This allocation then throws, and the error surfaces as
                        // DeepLCryptographyException.
                        byte[] decryptedBytes = new byte[cryptedTextLength];
                        crypted.Seek(beginCryptedText, SeekOrigin.Begin);
                        // FlushFinalBlock strips the PKCS7 padding. A wrong key or corrupted data
                        // usually fails here with a padding error.
                        using (CryptoStream cs = new CryptoStream(msDecrypted, decryptor, CryptoStreamMode.Write))
                        {
                            // Read the crypted text
                            int readBytesCount = crypted.Read(decryptedBytes, 0, cryptedTextLength);
                            
                            // Write the decrypted text
                            cs.Write(decryptedBytes, 0, readBytesCount);

                            // Finalize the decryption process
                            cs.FlushFinalBlock();
                        }

                        decryptedBytes = msDecrypted.ToArray();

                        // Encrypt encodes with UTF-8, so decoding must use UTF-8 too.
                        return Encoding.UTF8.GetString(decryptedBytes);
                    }                    
                }
            }
            catch (Exception ex)
            {
                throw new DeepLCryptographyException("Could not decrypt", ex);
            }
        }
    }
}
