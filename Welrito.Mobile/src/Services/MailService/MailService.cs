/*
 * Declares a MailService class implementing IMailService, whose body declares no fields,
 * constructors or methods.
 */
using Prism.Events;
using Welrito.Mobile.Events;
using Welrito.Mobile.Events.DialogService;
using Welrito.Mobile.Impl.Platform;
using Welrito.Mobile.Services.AbstractionLayerService;
using Welrito.Mobile.Services.DialogService;
using Shades_of_Pitch_libary_b2c.Event;

namespace Welrito.Mobile.Services.MailService;

public class MailService : IMailService
{
}
