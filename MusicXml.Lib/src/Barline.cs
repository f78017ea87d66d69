/*
 * Holds a barline's style as a free-form string.
 */
namespace MusicXml.Lib.Domain
{
    public class Barline
    {
        /// <summary>
        /// Null until set, and any string is accepted.
        /// </summary>
        public string BarStyle { get; set; }
    }
}
