/*
 * Lets a type expose a string discriminator through one read-only property.
 */
namespace Welrito.Common
{
    public interface IHasDiscriminator
    {
        string Discriminator { get; }
    }
}
