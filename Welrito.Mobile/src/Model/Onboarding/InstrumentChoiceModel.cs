/*
 * An onboarding choice that wraps an instrument, taking its name, value and ordinal for display
 * and equality.
 */
namespace Welrito.Mobile.Model.Onboarding
{
    public class InstrumentChoiceModel : OnboardingChoiceModel
    {
        public InstrumentModel Instrument { get; }

        public InstrumentChoiceModel(InstrumentModel instrument) : base(instrument.Name, instrument.Value, instrument.Ordinal)
        {
            Instrument = instrument;
        }
    }
}
