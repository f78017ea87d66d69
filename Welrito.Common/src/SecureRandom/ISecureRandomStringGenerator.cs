/*
 * Declares one method that returns a string for a requested size in bytes.
 */
namespace Welrito.Common.SecureRandom {
    public interface ISecureRandomStringGenerator {
        string CreateRandomHexString(int sizeInBytes);
    }
}
