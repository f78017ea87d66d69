/*
 * Defines the three variants of a subscription split test and a manager interface over them. The
 * interface extends the generic split test manager with checks for the non-baseline variants and
 * lookups for subscription page names.
 */
using System.Diagnostics.CodeAnalysis;
using Welrito.Mobile.SplitTest.Utility;

namespace Welrito.Mobile.SplitTest.MultiOptSubsSplitTest;

[SuppressMessage("csharp", "CA1707:UnderscoresAreRequired")]
public enum MultiOptSubsSplitTest
{
    /// <summary>
    /// <inheritdoc cref="SplitTestOptions.IsBaseline"/>
    /// </summary>
    Baseline,
    MultiOption,
    OldUiNewPrices
}

public interface IMultiOptSubsSplitTestTestManager : ISplitTestManager<MultiOptSubsSplitTest>
{
    public bool IsMultiOption();
    public bool IsOldUiNewPrices();
    public string GetOfferSubscriptionPageName();
    public string GetOptInFreeTrialSubscriptionPageName();
    public string GetSimpleSubscriptionPageName();
}
