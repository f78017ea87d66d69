/*
 * Prism PubSubEvent with no payload, so subscribers learn only that it was published.
 */
using Prism.Events;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Favorites
{
    public class FavoritesUpdatedEvent : PubSubEvent
    {
    }
}
