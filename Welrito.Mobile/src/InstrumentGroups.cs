/*
 * String constants for eleven instrument groups; each value is the same text as its field name,
 * for example Trumpet holds "Trumpet".
 */
namespace Welrito.Mobile
{
    public static class InstrumentGroups
    {
        public const string Trumpet = "Trumpet";
        public const string Recorder = "Recorder";
        public const string Clarinet = "Clarinet";
        public const string Euphonium = "Euphonium";
        public const string Flute = "Flute";
        public const string Horn = "Horn";
        public const string Saxophone = "Saxophone";
        public const string Trombone = "Trombone";
        public const string Tuba = "Tuba";
        public const string Violin = "Violin";
        public const string Piano = "Piano";
    }
}
