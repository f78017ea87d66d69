/*
 * Fetches the instrument list on each call and reshapes it in two passes. The first pass builds
 * instrument groups keyed by the group's internal name. The second gathers those groups into the
 * headed collections, each with a localized title. Both public getters go through the same private
 * method. Preload hands the same server call to the request manager's Preload, without UI handlers
 * or a cancellation token.
 */
using System.Linq;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.InstrumentsFetcher
{
    /// <summary>
    /// Fetches the instruments and sorts their groups under three headings: keys (piano), strings
    /// (violin) and woodwind and brass (every other group).
    /// </summary>
    public class UserInstrumentsFetcher : IUserInstrumentsFetcher
    {
        private readonly IWebRequestManager _webRequestManager;

        public UserInstrumentsFetcher(IWebRequestManager webRequestManager)
        {
            _webRequestManager = webRequestManager;
        }

        public void Preload()
        {
            _webRequestManager.FetchUncachedWithoutCancellation(client => client.GetInstrumentsAsync())
                              .Preload();
        }

        public Task<IReadOnlyList<InstrumentGroupCollectionModel>> GetAllInstrumentsAsync(IHasUiHandlers handlers)
        {
            return GetInstrumentGroupCollectionsAsync(handlers);
        }

        /// <summary>
        /// A group is active when the server offers at least one instrument of it.
        /// </summary>
        public Task<IReadOnlyList<InstrumentGroupCollectionModel>> GetActiveInstrumentsOnlyAsync(IHasUiHandlers handlers)
        {
            return GetInstrumentGroupCollectionsAsync(handlers);
        }

        private async Task<IReadOnlyList<InstrumentGroupCollectionModel>> GetInstrumentGroupCollectionsAsync(IHasUiHandlers handlers)
        {
            var instruments = await _webRequestManager.FetchUncached(handlers, (client, cancellationToken) => client.GetInstrumentsAsync(cancellationToken))
                                                      .WithDefaultFailureHandlers(handlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting instruments")
                                                      .FetchAndGetOrRethrowAsync(handlers)
                                                      .ConfigureAwait(false);

            // A null response is treated as empty, and instruments without a group or a group name
            // are dropped. Within a group, instruments are sorted by their own Ordinal. Groups are
            // ordered by the Ordinal of the group object on the first instrument found with that
            // name.
            var instrumentGroups = (instruments ?? Array.Empty<ClientPublicInstrument>())
                                   .Where(instrument => instrument.InstrumentGroup?.InternalName != null)
                                   .GroupBy(instrument => instrument.InstrumentGroup.InternalName)
                                   .Select(group => new InstrumentGroupModel(group.First().InstrumentGroup,
                                                                             group.OrderBy(instrument => instrument.Ordinal)
                                                                                  .Select(instrument => new InstrumentModel(instrument))
                                                                                  .ToList()))
                                   .OrderBy(group => instruments.First(instrument => instrument.InstrumentGroup?.InternalName == group.InternalName).InstrumentGroup.Ordinal)
                                   .ToList();

            // Each group gets a collection key from GetCollectionKey, and collections are sorted
            // by that key's position in CollectionOrder. With groups piano, violin and two others,
            // the result is the wind collection holding the two others, then strings, then keys.
            // The key also serves as the resource name of the heading.
            return instrumentGroups.GroupBy(GetCollectionKey)
                                   .OrderBy(collection => CollectionOrder.IndexOf(collection.Key))
                                   .Select(collection => new InstrumentGroupCollectionModel(ResxHelper.Localize(collection.Key), collection.ToList()))
                                   .ToList();
        }

        /// <summary>
        /// The index in this list sets the order of the headings; a key missing from it would get
        /// IndexOf -1 and sort first.
        /// </summary>
        private static readonly List<string> CollectionOrder = new List<string> { "InstrumentGroupWind", "InstrumentGroupStrings", "InstrumentGroupKeys" };

        private static string GetCollectionKey(InstrumentGroupModel instrumentGroup)
        {
            // Only the two internal names matched here get their own heading; every other group
            // name falls into the wind collection.
            return instrumentGroup.InternalName switch
            {
                InstrumentGroups.Piano => "InstrumentGroupKeys",
                InstrumentGroups.Violin => "InstrumentGroupStrings",
                _ => "InstrumentGroupWind"
            };
        }
    }
}
