/*
 * Prism pub-sub event whose payload is a single bool, sent from publishers to subscribers through
 * the event aggregator.
 */
using Prism.Events;

namespace Welrito.Mobile.ViewModels._Helper {
    public class TrialWasCanceledEvent : PubSubEvent<bool> { }
}
