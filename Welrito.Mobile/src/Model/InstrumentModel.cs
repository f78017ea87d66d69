using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// The user's instrument as the app keeps it: InternalName is the server's name, Name the
    /// localized one.
    /// </summary>
    public class InstrumentModel
    {
        public Guid Id { get; set; }

        public string InternalName { get; set; }

        public string Name { get; set; }

        public string InstrumentGroupInternalName { get; set; }

        public int Ordinal { get; set; }

        public int Transposition { get; set; }

        public Guid InstrumentGroupId { get; set; }

        /// <summary>
        /// The pitch range the tuner listens in for this instrument (the server does not send one,
        /// so the play screen's default range applies).
        /// </summary>
        public float MinDetectFrequency { get; set; } = 100f;

        public float MaxDetectFrequency { get; set; } = 4000f;

        /// <summary>
        /// The value of the instrument as an onboarding choice.
        /// </summary>
        public string Value => InternalName;

        public InstrumentModel()
        {
        }

        public InstrumentModel(ClientPublicInstrument instrument)
        {
            Id = instrument.Id;
            InternalName = instrument.Name;
            Name = instrument.LocalizedName ?? instrument.Name;
            InstrumentGroupInternalName = instrument.InstrumentGroup?.InternalName;
            Ordinal = instrument.Ordinal;
            Transposition = instrument.Transposition;
            InstrumentGroupId = instrument.InstrumentGroup?.Id ?? Guid.Empty;
        }
    }
}
