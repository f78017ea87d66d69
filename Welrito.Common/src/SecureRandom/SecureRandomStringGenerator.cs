/*
 * Produces random hex strings from the cryptographic random number generator.
 */
namespace Welrito.Common.SecureRandom
{
    using System;
    using System.Security.Cryptography;

    public class SecureRandomStringGenerator : ISecureRandomStringGenerator
    {
        public string CreateRandomHexString(int sizeInBytes)
        {
            var bytes = new byte[sizeInBytes];
            RandomNumberGenerator.Fill(bytes);
            // BitConverter writes uppercase pairs such as "0A-FF". Removing the dashes leaves 2 ×
            // sizeInBytes characters, e.g. 32 for 16 bytes, and zero bytes gives an empty string.
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
