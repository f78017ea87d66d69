/*
 * Shows lesson entries in a collection view, with a bottom panel that slides in and out. The
 * constructor creates two commands and pushes them out through OneWayToSource bindable properties,
 * so a bound view model gets one command that fades the list in and one that runs scroll
 * animations. Setting IsShowingOnlineTutorInfo starts the slide animation and toggles the list
 * footer.
 */
using System;
using NLog;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    public partial class LessonDetailContentView : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static readonly BindableProperty IsShowingOnlineTutorInfoProperty = BindableProperty.Create(nameof(IsShowingOnlineTutorInfo), typeof(bool), typeof(LessonDetailContentView), false, propertyChanged:IsShowingOnlineTutorInfoPropertyChanged);
        /// <summary>
        /// With OneWayToSource, the command the view assigns is copied into the bound source, and
        /// the source never overwrites it.
        /// </summary>
        public static readonly BindableProperty ScrollToCommandProperty = BindableProperty.Create(nameof(ScrollToCommand), typeof(AsyncCommand<ScrollToCommandParameter>),typeof(LessonDetailContentView), null, BindingMode.OneWayToSource);
        public static readonly BindableProperty LessonEntriesUpdateVisibilityCommandProperty = BindableProperty.Create(nameof(LessonEntriesUpdateVisibilityCommand), typeof(AsyncCommand),typeof(LessonDetailContentView), null, BindingMode.OneWayToSource);
        /// <summary>
        /// Extra offset past the panel's height, so the hidden panel sits fully below the view.
        /// </summary>
        private const int SafeBottomInsetsMargin = 50;

        public CollectionView LessonEntriesCollectionView => CollectionView;
        
        public LessonDetailContentView()
        {
            InitializeComponent();
            LessonEntriesUpdateVisibilityCommand = new AsyncCommand(async () =>
            {
                // The fade runs only while the list is at least partly transparent; otherwise the
                // command finishes at once.
                if (CollectionView.Opacity < 1)
                {
                    await CollectionView.FadeTo(1);
                }
            });
            // Each scroll request passes this view's collection view, the fade command and the
            // logger to the parameter's AnimateAsync.
            ScrollToCommand = new AsyncCommand<ScrollToCommandParameter>(parameter => parameter.AnimateAsync<LessonEntryViewModel>(CollectionView, LessonEntriesUpdateVisibilityCommand, Logger));
            // Before layout, Xamarin.Forms reports Height as -1, so this first offset is -1 + 50 =
            // 49.
            BottomLayout.TranslationY = BottomLayout.Height + SafeBottomInsetsMargin;
        }

        /// <summary>
        /// Showing makes the panel visible before it slides up. Hiding waits for the slide-down to
        /// finish before the footer and panel are hidden.
        /// </summary>
        private async void OnViewModelPropertyChanged()
        {
            if (IsShowingOnlineTutorInfo)
            {
                BottomLayout.IsVisible = true;
                await BottomLayout.TranslateTo(0,0);
                CollectionViewFooter.IsVisible = true;
            }
            else
            {
                await BottomLayout.TranslateTo(0,BottomLayout.Height + SafeBottomInsetsMargin);
                CollectionViewFooter.IsVisible = false;
                BottomLayout.IsVisible = false;
            }
        }

        public bool IsShowingOnlineTutorInfo
        {
            get => (bool) GetValue(IsShowingOnlineTutorInfoProperty);
            set => SetValue(IsShowingOnlineTutorInfoProperty, value);
        }
        
        
        public AsyncCommand<ScrollToCommandParameter> ScrollToCommand
        {
            get => (AsyncCommand<ScrollToCommandParameter>) GetValue(ScrollToCommandProperty);
            set => SetValue(ScrollToCommandProperty,(object)value);
        }
        
        
        public AsyncCommand LessonEntriesUpdateVisibilityCommand
        {
            get => (AsyncCommand) GetValue(LessonEntriesUpdateVisibilityCommandProperty);
            set => SetValue(LessonEntriesUpdateVisibilityCommandProperty,(object)value);
        }

        /// <summary>
        /// The static callback casts the bindable back to this view and forwards to its instance
        /// handler.
        /// </summary>
        private static void IsShowingOnlineTutorInfoPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((LessonDetailContentView)bindable).OnViewModelPropertyChanged();
        }
    }
}
