/*
 * Above-or-below choice for a mark; Slur holds it nullable, with null meaning not given.
 */
namespace MusicXml.Lib.Domain
{
    public enum Placement
    {
        Above,
        Below,
    }
}
