namespace DeepL.Models.Cryptography
{
    /// <summary>
    /// Interface, which is implemented by all cryptography keys.
    /// </summary>
    public interface ICryptographyKey
    {
    }
}
