/*
 * Names three placements: over, under, or undefined.
 */
namespace MusicXml.Lib.Domain
{
    public enum Orientation
    {
        /// <summary>
        /// Over is zero, so an unset Orientation defaults to Over, not Undefined.
        /// </summary>
        Over,
        Under,
        Undefined,
    }
}
