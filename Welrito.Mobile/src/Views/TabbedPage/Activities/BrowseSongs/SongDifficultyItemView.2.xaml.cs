/*
 * Builds the difficulty item view from its XAML and binds its background color to a shared style
 * resource.
 */
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs;

public partial class SongDifficultyItemView
{
    public SongDifficultyItemView()
    {
        InitializeComponent();
        // As a dynamic resource, the background follows later changes to that resource's value
        // instead of being fixed once.
        SetDynamicResource(BackgroundColorProperty, StyleConstants.TAB_ACTIVITIES_BACK_COLOR);
    }
}
