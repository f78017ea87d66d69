namespace Welrito.LiveFeedback.Lib.Timers
{
    /// <summary>
    /// <para>Notifies the listener that a beat occured</para>
    /// </summary>
    /// <param name="preBeatsLeft">The amount of pre-beats left</param>
    /// <param name="totalNumberOfPreBeats">The amount of overall pre-beats</param>
    public delegate void BeatCallback(int preBeatsLeft, int totalNumberOfPreBeats);
}
