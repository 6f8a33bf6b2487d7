using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Used for exceptions related to encryption or decryption.
    /// </summary>
    public class DeepLCryptographyException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DeepLCryptographyException() { }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message for this exception.</param>
        public DeepLCryptographyException(string message) : base (message) { }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message for this exception.</param>
        /// <param name="innerException">Exception to be wrapped by this exception.</param>
        public DeepLCryptographyException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Contextual information.</param>
        protected DeepLCryptographyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
