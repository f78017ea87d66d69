/*
 * Holds the data for subscription choice cards. Each card has an id, a title and a list of
 * sub-items, and each sub-item carries its own discount and a bindable selection flag, so a view
 * can show which option is chosen.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Welrito.Mobile.Application.Subscription;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.View;
using Welrito.Mobile.Interfaces.View.Ads;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Events;
using System.Collections.Generic;

namespace Welrito.Mobile.Model;

public class SubscriptionCardModel
{
    public string Id { get; }
    public string Title { get; }
    public IList<SubscriptionCardSubItemModel> Items { get; }
    

    /// <summary>
    /// Stores the given list itself, so later changes to that list show up in Items.
    /// </summary>
    public SubscriptionCardModel(string id, string title, IList<SubscriptionCardSubItemModel> subItems)
    {
        Id = id;
        Items = subItems;
        Title = title;
    }
}

public class SubscriptionCardSubItemModel : BindableBase
{
    private bool _isSelected;
        
    public string ParentId { get; }
    public string Id { get; }
    public double Discount { get; }
    
    /// <summary>
    /// A discount of 0 or less hides the badge; a discount of 20 shows it.
    /// </summary>
    public bool ShowDiscountBadge => Discount > 0;

    public string DiscountBadgeDescription =>
        ResxHelper.Localize("SeeAllSubscriptionSaveBadge", Discount);
    
    public string Title { get; }
    public string Subtitle { get; }
    public bool IsSelected
    {
        get => _isSelected;
        // SetProperty raises a change notice only when the value actually changes.
        set => SetProperty(ref _isSelected, value);
    }

    public SubscriptionCardSubItemModel(string id, double discount, string parentId, string title, string subtitle)
    {
        Id = id;
        ParentId = parentId;
        Title = title;
        Subtitle = subtitle;
        Discount = discount;
    }
}
