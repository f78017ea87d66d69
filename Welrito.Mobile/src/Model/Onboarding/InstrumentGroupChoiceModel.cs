/*
 * An onboarding choice for an instrument group. It uses the group's localized name, value and
 * glyph, keeps its internal name, and wraps each of its instruments as an InstrumentChoiceModel in
 * source order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.Model.Onboarding
{
    public class InstrumentGroupChoiceModel : OnboardingChoiceModel
    {
        public IReadOnlyList<InstrumentChoiceModel> Instruments { get; }

        public string InternalName { get; }

        /// <summary>
        /// The ordinal comes from the caller, which passes the group's index in its collection
        /// rather than a value from the group model.
        /// </summary>
        public InstrumentGroupChoiceModel(InstrumentGroupModel instrumentGroupModel, int ordinal) : base(
            instrumentGroupModel.LocalizedName,
            instrumentGroupModel.Value,
            instrumentGroupModel.GlyphImageIdentifier,
            ordinal)
        {
            Instruments = instrumentGroupModel.Instruments
                                              .Select(x => new InstrumentChoiceModel(x))
                                              .ToList();
            InternalName = instrumentGroupModel.InternalName;
        }
    }
}
