/*
 * Part of the song search page: it exposes the page's view model under its concrete type, keeps a
 * per-song-group map of long values, loads the compiled XAML, and builds a template that draws
 * each entry's difficulty as a small colored dot.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Akavache;
using Newtonsoft.Json;
using Prism.Services;
using Welrito.Common.Contracts.Models;
using Welrito.Common.Models;
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Resx;
using Welrito.Mobile.Services;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchSongsPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Casts the base ViewModel on every access, so it throws if the page is bound to a view
        /// model of another type.
        /// </summary>
        private SearchSongsPageViewModel _viewModel => (SearchSongsPageViewModel)ViewModel;
        private Dictionary<SongGroupModel, long> _cachedViewDuration = new Dictionary<SongGroupModel, long>();

        public SearchSongsPage()
        {
            // Loads the compiled XAML; named elements are unavailable until this runs.
            InitializeComponent();
        }

        private static DataTemplate CreateDifficultyDotTemplate()
        {
            return new DataTemplate(() =>
            {
                // A corner radius of half the 6-unit side makes the box render as a circle.
                var dot = new BoxView
                {
                    CornerRadius = 3,
                    HeightRequest = 6d,
                    WidthRequest = 6d
                };
                // OneTime binding reads the color once when the binding context arrives, so later
                // changes to the entry's color are not shown.
                dot.SetBinding(
                    BoxView.ColorProperty,
                    new Binding(nameof(GeneralTrackGroupEntryModel.DifficultyCategoryDotColor), BindingMode.OneTime));
                return dot;
            });
        }
    }
}
