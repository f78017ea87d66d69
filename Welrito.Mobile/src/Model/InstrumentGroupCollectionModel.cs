namespace Welrito.Mobile.Model
{
    /// <summary>
    /// Instrument groups shown under one heading, e.g. woodwind and brass.
    /// </summary>
    public class InstrumentGroupCollectionModel
    {
        public string Name { get; }

        public IReadOnlyList<InstrumentGroupModel> InstrumentGroups { get; }

        public InstrumentGroupCollectionModel(string name, IReadOnlyList<InstrumentGroupModel> instrumentGroups)
        {
            Name = name;
            InstrumentGroups = instrumentGroups;
        }
    }
}
