/*
 * Creates a key, saves its encrypt-only part and its whole to two files, encrypts the space-joined
 * arguments with the key reloaded from the first file, prints the block as Base64 and decrypts it
 * with the second.
 */
using System;
using DeepL.Models.Cryptography;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            ICryptography cryptography = new HybridCryptography();
            ICryptographyKey key = cryptography.CreateKey();
            cryptography.SaveKey(key, "public.key", SaveKeyOption.ForEncryptOnly);
            cryptography.SaveKey(key, "private.key", SaveKeyOption.ForDecryptAndEncrypt);

            byte[] block = cryptography.Encrypt(string.Join(" ", args), cryptography.LoadKey("public.key"));
            Console.WriteLine(Convert.ToBase64String(block));
            Console.WriteLine(cryptography.Decrypt(block, cryptography.LoadKey("private.key")));
        }
    }
}
