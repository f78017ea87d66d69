namespace Welrito.Mobile.Audio.SoundPlayer
{
    /// <summary>
    /// The short sounds shipped with the app, by the names they are played under.
    /// </summary>
    public static class AudioFileName
    {
        public static readonly string[] AllAudioFileNames =
        {
            "checkmark_badge",
            "entry_completed",
            "lesson_completed",
            "popup_sound",
            "star_short",
            "woosh",
            "violin_tuner_g",
            "violin_tuner_d",
            "violin_tuner_a",
            "violin_tuner_e",
        };
    }
}
