namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// The state of one beam level at a note.
    /// </summary>
    public enum BeamValue
    {
        Begin,
        Continue,
        End,
        ForwardHook,
        BackwardHook,
        BeginContinue,
        ContinueEnd,
    }
}
