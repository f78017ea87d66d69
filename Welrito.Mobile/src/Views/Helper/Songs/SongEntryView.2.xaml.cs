/*
 * Declares four two-way bindable properties on the partial SongEntryView, each defaulting to null
 * and naming a static handler that runs when its value changes.
 */
using System.Windows.Input;

using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.Model.TabbedPage.Activities;

using Xamarin.Forms;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public partial class SongEntryView : ContentView, IHasSkia
    {
        /// <summary>
        /// The TwoWay default means a value assigned on the view also flows back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty VolumeCommandProperty = BindableProperty.Create(nameof(VolumeCommand), typeof(ICommand), typeof(SongEntryView), default(ICommand), BindingMode.TwoWay,
                    propertyChanged: VolumeCommandPropertyChanged);
        /// <summary>
        /// Play button command, registered the same way as the volume command.
        /// </summary>
        public static readonly BindableProperty PlayButtonCommandProperty = BindableProperty.Create(nameof(PlayButtonCommand), typeof(ICommand), typeof(SongEntryView), default(ICommand), BindingMode.TwoWay,
            propertyChanged: PlayButtonCommandPropertyChanged);
        /// <summary>
        /// Mute command; bindings to it need no explicit Mode to be two-way.
        /// </summary>
        public static readonly BindableProperty VolumeMuteCommandProperty = BindableProperty.Create(nameof(VolumeMuteCommand), typeof(ICommand), typeof(SongEntryView), default(ICommand), BindingMode.TwoWay,
            propertyChanged: VolumeMuteCommandPropertyChanged);
        /// <summary>
        /// Typed as object, so any value, not only an ICommand, can be bound here.
        /// </summary>
        public static readonly BindableProperty UpdateFavoritesCommandProperty = BindableProperty.Create(nameof(UpdateFavoritesCommand), typeof(object), typeof(SongEntryView), default(object), BindingMode.TwoWay,
            propertyChanged: UpdateFavoritesCommandPropertyChanged);
	}
}
