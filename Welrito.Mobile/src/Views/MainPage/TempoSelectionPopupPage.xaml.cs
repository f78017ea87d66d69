/*
 * Popup page that highlights one of three tempo options from an index bound to the view model, and
 * keeps the tempo container and its frames rounded into pill shapes as the container's height
 * changes. The constructor gathers the labels and frames into parallel lists indexed by tempo and
 * binds SelectedTempo, whose change callback restyles the old and new entries. The size handler
 * runs once on appearing, then on each SizeChanged until the page disappears.
 */
using System;
using System.Collections.Generic;
using Welrito.Mobile.ViewModels.MainPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    using NLog;
    using Welrito.Mobile.Resources;
    using Welrito.Mobile.Views.Base;
    using Xamarin.Forms.Internals;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TempoSelectionPopupPage : PrismPopupPageBase
    {
        #region Constructor

        public TempoSelectionPopupPage() : base(LogManager.GetCurrentClassLogger())
        {
            this.InitializeComponent();
            
            // Labels and frames must keep the same order and length, because the change callback
            // indexes both lists with one index but checks bounds only against the labels.
            this._tempoLabels = new[] { this.FirstLabel, this.SecondLabel, this.ThirdLabel };
            this._tempoFrames = new[] { this.FirstFrame, this.SecondFrame, this.ThirdFrame };

            // The binding resolves against the page's BindingContext, so a highlight appears only
            // once the view model is set.
            this.SetBinding(TempoSelectionPopupPage.SelectedTempoProperty, nameof(TempoSelectionPopupPageViewModel.SelectedTempoIndex));
        }
        
        #endregion
        #region Bindable Properties

        /// <summary>
        /// The default value is -1, not 0, so no tempo is highlighted until the view model
        /// supplies an index through the binding.
        /// </summary>
        public static readonly BindableProperty SelectedTempoProperty =
            BindableProperty.Create(nameof(SelectedTempo), typeof(int), typeof(TempoSelectionPopupPage), -1, BindingMode.OneWay, propertyChanged: OnTempoSelectionChanged);

        public int SelectedTempo
        {
            get => (int) this.GetValue(SelectedTempoProperty);
            set => this.SetValue(SelectedTempoProperty, value);
        }
        
        #endregion
        #region Properties
        
        private readonly IReadOnlyList<Label> _tempoLabels;
        private readonly IReadOnlyList<Frame> _tempoFrames;

        #endregion
        #region Events

        private static void OnTempoSelectionChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Negative or out-of-range indices return without restyling; for example 3 with three
            // labels changes nothing.
            if (!(bindable is TempoSelectionPopupPage view) || !(newvalue is int idx) || idx < 0 || idx > view._tempoLabels.Count - 1)
            {
                return;
            }

            // The default -1 fails this test, so the first valid selection only highlights and
            // resets nothing.
            if (oldvalue is int previousIdx && previousIdx != idx && previousIdx >= 0 && previousIdx < view._tempoLabels.Count)
            {
                view._tempoLabels[previousIdx].TextColor = ColorLoader.ColorMartinique.FormsColor;
                view._tempoFrames[previousIdx].BackgroundColor = Color.Transparent;
            }
            
            view._tempoLabels[idx].TextColor = Color.White;
            view._tempoFrames[idx].BackgroundColor = ColorLoader.ColorPurple.FormsColor;
        }
        
        #endregion
        #region Helpers

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            // Runs once directly, since the container may already be laid out before the handler
            // subscribes.
            this.OnTempoContainerSizeChanged(null, null);
            this.TempoContainer.SizeChanged += this.OnTempoContainerSizeChanged;
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();

            // Balances the subscription in SafeOnAppearing so each appearance attaches the handler
            // only once.
            this.TempoContainer.SizeChanged -= this.OnTempoContainerSizeChanged;   
        }

        private void OnTempoContainerSizeChanged(object sender, EventArgs e)
        {
            if (this.TempoContainer.Height <= 0)
            {
                return;
            }
            
            // Half the height makes the ends fully round; a height of 40 gives radius 20.
            var radius = (float) (this.TempoContainer.Height / 2);
            
            this.TempoContainer.CornerRadius = radius;
            
            this._tempoFrames.ForEach(x => x.CornerRadius = radius);
        }

        #endregion
    }
}
