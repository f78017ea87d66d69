/*
 * Each time the page appears, wires the nav bar to its view model, places a new upgrade button and
 * empties the dynamic price label holder.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using System.Runtime.CompilerServices;
using Exception = System.Exception;

namespace Welrito.Mobile.Views.Subscription;

public partial class SimpleNewSubscriptionPage : PrismPageBase
{
	public SimpleNewSubscriptionPage()
	{
		try
		{
			InitializeComponent();
		}
		catch (Exception)
		{
		}

    }

    protected override void OnAppearing()
	{
		base.OnAppearing();

        // Runs on every appearance, so this setup repeats whenever the page is shown.
        SetupPage();
    }

    private void SetupPage()
	{
        // The nav bar and button are set up only when the binding context is this view model.
        if (BindingContext is SimpleNewSubscriptionPageViewModel vm)
        {
            navBar.SetParameters(vm);
			upgradeButtonPresenter.SetContentView(new CustomControls.Buttons.WithConfig.UpgradeButton());
		}

		// ToList copies the children first, so removing them does not change the collection being
		// looped over.
		foreach (var elem in DynamicPriceLabelHolder.Children.ToList())
		{
			DynamicPriceLabelHolder.Remove(elem);
		}
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {

    }
}
