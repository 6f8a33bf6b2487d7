namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Interface, which is implemented by all cryptography classes.
    /// </summary>
    public interface ICryptography
    {
        /// <summary>
        /// Creates a new cryptography key that can be used for encryption or 
        /// decryption by this cryptography class.
        /// </summary>
        /// <returns>The newly created cryptography key.</returns>
        ICryptographyKey CreateKey();

        /// <summary>
        /// Loads a cryptography key from a cryptography key file.
        /// </summary>
        /// <param name="filename">
        /// The name of the cryptography key file to be loaded.
        /// </param>
        /// <returns>
        /// The newly loaded cryptography key.
        /// </returns>
        ICryptographyKey LoadKey(string filename);

        /// <summary>
        /// Saves the given cryptography key into a cryptography key file.
        /// </summary>
        /// <param name="key">
        /// Cryptography key to be saved.
        /// </param>
        /// <param name="filename">
        /// Name of the cryptography key file to be stored the key into.
        /// </param>
        /// <param name="saveKeyOption">
        /// Sets the key save option, which defines which part of the key will 
        /// be saved to the key file.
        /// </param>
        void SaveKey(ICryptographyKey key, string filename, SaveKeyOption saveKeyOption);

        /// <summary>
        /// Encrypts the given text by using the given cryptography key and 
        /// storing the encrypted text in a byte array.
        /// </summary>
        /// <param name="text">Text to be encrypted.</param>
        /// <param name="key">Key to be used for encryption.</param>
        /// <returns>The encrypted data.</returns>
        byte[] Encrypt(string text, ICryptographyKey key);

        /// <summary>
        /// Decrypts the given encrypted text by using the given cryptography key.
        /// </summary>
        /// <param name="data">Encrypted text to be decrypted.</param>
        /// <param name="key">Key to be used for decryption.</param>
        /// <returns>The decrypted text.</returns>
        string Decrypt(byte[] data, ICryptographyKey key);
    }
}
