/*
 * Copies a server instrument group's names and picture into a read-only model. It pairs them with
 * an instrument list that the caller builds, kept as passed.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// An instrument group with its instruments, in their order.
    /// </summary>
    public class InstrumentGroupModel
    {
        public string InternalName { get; }

        public string LocalizedName { get; }

        public string Value => InternalName;

        public string GlyphImageIdentifier { get; }

        public IReadOnlyList<InstrumentModel> Instruments { get; }

        public InstrumentGroupModel(ClientPublicInstrumentGroup instrumentGroup, IReadOnlyList<InstrumentModel> instruments)
        {
            InternalName = instrumentGroup.InternalName;
            // Without a localized name, the internal name is shown instead.
            LocalizedName = instrumentGroup.LocalizedName ?? instrumentGroup.InternalName;
            GlyphImageIdentifier = instrumentGroup.PictureIdentifier;
            Instruments = instruments;
        }
    }
}
