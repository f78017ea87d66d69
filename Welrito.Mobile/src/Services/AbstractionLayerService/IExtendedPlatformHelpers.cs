/*
 * Declares a contract for asynchronously handling an exception and for returning a pair of
 * greeting colors.
 */
using Welrito.Mobile.Services.BillingService;
using System;
using System.Threading.Tasks;

namespace Welrito.Mobile.Services.AbstractionLayerService;

public interface IExtendedPlatformHelpers
{
    Task HandleErrorEventAsync(Exception exception);
    (Color, Color) GetGreeting();
}
