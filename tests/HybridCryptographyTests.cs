/*
 * Tests HybridCryptography through ICryptography: a non-ASCII round trip, which part of a key each
 * save option writes, the byte layout of an encrypted block, and that foreign keys or cut blocks
 * raise DeepLCryptographyException. SaveAndLoad sends keys through a temporary file so tests see
 * what a reload returns.
 */
using System;
using System.IO;
using Xunit;

namespace DeepL.Models.Cryptography.Tests
{
    public class HybridCryptographyTests
    {
        /// <summary>
        /// A key type the library never creates, used to check that foreign keys are rejected.
        /// </summary>
        private class OtherKey : ICryptographyKey { }

        private readonly ICryptography cryptography = new HybridCryptography();

        private ICryptographyKey SaveAndLoad(ICryptographyKey key, SaveKeyOption saveKeyOption)
        {
            // GetTempFileName creates the file, and the finally block deletes it even when saving
            // or loading throws.
            string filename = Path.GetTempFileName();
            try
            {
                cryptography.SaveKey(key, filename, saveKeyOption);
                return cryptography.LoadKey(filename);
            }
            finally
            {
                File.Delete(filename);
            }
        }

        [Fact]
        public void DecryptGivesBackTheEncryptedText()
        {
            var key = cryptography.CreateKey();
            const string text = "Grüße, 世界!";

            Assert.Equal(text, cryptography.Decrypt(cryptography.Encrypt(text, key), key));
        }

        [Fact]
        public void SavedKeyHoldsOnlyThePartTheOptionAsksFor()
        {
            var key = cryptography.CreateKey();
            var publicKey = SaveAndLoad(key, SaveKeyOption.ForEncryptOnly);
            // The key saved for decrypting still opens a block made with the encrypt-only key.
            var wholeKey = SaveAndLoad(key, SaveKeyOption.ForDecryptOnly);

            byte[] block = cryptography.Encrypt("text", publicKey);

            Assert.Equal("text", cryptography.Decrypt(block, key));
            Assert.Equal("text", cryptography.Decrypt(block, wholeKey));
            Assert.Throws<DeepLCryptographyException>(() => cryptography.Decrypt(block, publicKey));
        }

        [Fact]
        public void EncryptLaysOutHeaderKeyIvAndAesBlocks()
        {
            byte[] block = cryptography.Encrypt("text", cryptography.CreateKey());

            int keyLength = BitConverter.ToInt32(block, 4);
            // The layout is a 12-byte header of three Int32 values, the key bytes, a 16-byte IV,
            // then AES data; for example, 300 bytes with keyLength 256 leave 300 - 12 - 256 - 16 =
            // 16 AES bytes.
            int aesLength = block.Length - 12 - keyLength - 16;
            Assert.Equal(0, BitConverter.ToInt32(block, 0));
            Assert.Equal(16, BitConverter.ToInt32(block, 8));
            Assert.True(keyLength > 0 && aesLength > 0 && aesLength % 16 == 0);
        }

        [Fact]
        public void FailuresAreReportedAsTheLibrarysException()
        {
            var key = cryptography.CreateKey();
            byte[] block = cryptography.Encrypt("text", key);
            var otherKey = new OtherKey();

            Assert.Throws<DeepLCryptographyException>(() => cryptography.SaveKey(otherKey, "unused", SaveKeyOption.ForDecryptAndEncrypt));
            Assert.Throws<DeepLCryptographyException>(() => cryptography.Encrypt("text", otherKey));
            Assert.Throws<DeepLCryptographyException>(() => cryptography.Decrypt(block, otherKey));

            // Halving cuts off data the header promises, so decryption must fail with the
            // library's exception and not another type.
            Array.Resize(ref block, block.Length / 2);
            Assert.Throws<DeepLCryptographyException>(() => cryptography.Decrypt(block, key));
        }
    }
}
