using System.Security.Cryptography;

namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Hybrid cryptography key.
    /// </summary>
    class HybridCryptographyKey : ICryptographyKey
    {
        /// <summary>
        /// Initializes a new instance of the HybridCryptographyKey class.
        /// </summary>
        public HybridCryptographyKey()
        {
            // Create a new key.
            CspParameters cspp = new CspParameters();
            // With a 4096-bit key, RSA output is 512 bytes. Encrypt writes that size into the key
            // length header.
            Rsa = new RSACryptoServiceProvider(cspp)
            {
                PersistKeyInCsp = true,
                KeySize = 4096
            };
        }

        /// <summary>
        /// Initializes a new instance of the HybridCryptographyKey class.
        /// </summary>
        /// <param name="xmlText">Text retrieved from cryptographic key file.</param>
        internal HybridCryptographyKey(string xmlText)
        {
            CspParameters cspp = new CspParameters();
            Rsa = new RSACryptoServiceProvider(cspp);
            // The XML comes from SaveKey. If it holds only public parameters, the key can encrypt
            // but Decrypt fails.
            Rsa.FromXmlString(xmlText);
            Rsa.PersistKeyInCsp = true;
        }

        /// <summary>
        /// RSA crypto service which holds the RSA key.
        /// </summary>
        public RSACryptoServiceProvider Rsa { get; }
    }
}
