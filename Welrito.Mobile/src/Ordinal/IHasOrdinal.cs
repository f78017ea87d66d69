/*
 * Marks objects that carry a settable integer position called Ordinal.
 */
namespace Welrito.Mobile.Ordinal
{
    public interface IHasOrdinal
    {
        int Ordinal { get; set; }
    }
}
