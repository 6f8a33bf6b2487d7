namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Specifies that cryptography key can be saved for decryption, for encryption
    /// or for both.
    /// </summary>
    public enum SaveKeyOption
    {
        /// <summary>
        /// Order to save cryptography key only that part of the key which is 
        /// used for decryption.
        /// </summary>
        ForDecryptOnly,

        /// <summary>
        /// Order to save cryptography key only that part of the key which is 
        /// used for encryption.
        /// </summary>
        ForEncryptOnly,

        /// <summary>
        /// Order to save cryptography key all parts of the key which are used for
        /// decryption or for encryption.
        /// </summary>
        ForDecryptAndEncrypt
    }
}
