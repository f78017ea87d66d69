/*
 * Decides which subscription page variant to show and returns that page's navigation name. The
 * choice depends on the split-test group this install is in, the device platform and a
 * configuration feature flag. Each of the three name getters switches to a "New" page only when
 * the multi-option check passes.
 */
using Microsoft.Maui.Devices;
using Welrito.Common.Analytics;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.SubscriptionsPage.MultiOption;
using Welrito.Mobile.SplitTest.Utility;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using System.Runtime.CompilerServices;
using Welrito.Mobile.ConfigAndUser;

namespace Welrito.Mobile.SplitTest.MultiOptSubsSplitTest;

public class MultiOptSubsSplitTestTestManager : SplitTestManagerBase<MultiOptSubsSplitTest>, 
    IMultiOptSubsSplitTestTestManager
{
    protected override System.Version StartVersion => new System.Version(5, 101);
    
    public MultiOptSubsSplitTestTestManager(IInitialInstallAppVersionProvider initialInstallAppVersionProvider,
        ISplitTestBranchProvider splitTestBranchProvider,
        IBehaviorTracker behaviorTracker, IConfigurationProvider configurationProvider) :
        base(initialInstallAppVersionProvider, splitTestBranchProvider, behaviorTracker, configurationProvider)
    {
    }
    
    /// <summary>
    /// True only for the MultiOption group, on iOS, with the feature flag off. When no group is
    /// assigned, GetValueOrDefault yields the enum's default value instead.
    /// </summary>
    public virtual bool IsMultiOption() => 
        CurrentSplitTestGroup.GetValueOrDefault() == MultiOptSubsSplitTest.MultiOption 
        && DeviceInfo.Platform == DevicePlatform.iOS 
        && !ConfigurationProvider.GetConfiguration().FeatureFlagEnabled;
    
    /// <summary>
    /// Uses the same platform and flag conditions as IsMultiOption, but checks for the
    /// OldUiNewPrices group.
    /// </summary>
    public virtual bool IsOldUiNewPrices() => 
        CurrentSplitTestGroup.GetValueOrDefault() == MultiOptSubsSplitTest.OldUiNewPrices
        && DeviceInfo.Platform == DevicePlatform.iOS
        && !ConfigurationProvider.GetConfiguration().FeatureFlagEnabled;
    
    /// <summary>
    /// On Android, for example, this returns "OfferSubscriptionPage" whatever the group.
    /// </summary>
    public string GetOfferSubscriptionPageName()
    {
        if (IsMultiOption())
        {
            return "OfferNewSubscriptionPage";
        }
        
        return "OfferSubscriptionPage";
    }

    public string GetOptInFreeTrialSubscriptionPageName()
    {
        if (IsMultiOption())
        {
            return "OptInFreeTrialNewSubscriptionPage";
        }
        
        return "OptInFreeTrialSubscriptionPage";
    }
    public string GetSimpleSubscriptionPageName()
    {
        if (IsMultiOption())
        {
            return "SimpleNewSubscriptionPage";
        }
        
        return "SimpleSubscriptionPage";
    }
}
