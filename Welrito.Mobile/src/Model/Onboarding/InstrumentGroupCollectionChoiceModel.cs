/*
 * A named list of instrument-group choices in which each group's zero-based position becomes its
 * Ordinal: the first group gets 0, the second 1, and so on.
 */
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.Model.Onboarding
{
    public class InstrumentGroupCollectionChoiceModel
    {
        public string Name { get; }

        public IReadOnlyList<OnboardingChoiceModel> Items { get; }

        public InstrumentGroupCollectionChoiceModel(InstrumentGroupCollectionModel instrumentGroupCollectionModel)
        {
            Name = instrumentGroupCollectionModel.Name;
            Items = instrumentGroupCollectionModel.InstrumentGroups.Select((x, i) => new InstrumentGroupChoiceModel(x, i)).ToList();
        }
    }
}
