namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// The play types the server sends as ClientGeneralTrack.PlayType (an int). Where a value
    /// means the same as the app's PlayType it has the same number (0 regular play, 1 rhythm game,
    /// 5 note picker, which PlayType calls Control).
    /// </summary>
    public static class ClientGeneralTrackPlayType
    {
        public const int None = 0;
        public const int RhythmGame = 1;
        public const int Instrument = 2;
        public const int Playback = 3;
        public const int E2E = 4;
        public const int NotePicker = 5;
        public const int EvenNotes = 6;
    }
}
