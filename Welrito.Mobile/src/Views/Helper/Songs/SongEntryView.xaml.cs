/*
 * Row view for one song that wires four bindable command properties to tap recognizers on named
 * XAML elements and forwards Skia drawing calls to its OverlayView. Setting a command property
 * runs a static callback that copies the command onto the matching recognizer, and also onto
 * PlayButton for the play command. Whenever the BindingContext changes, it becomes the command
 * parameter for every recognizer and for PlayButton, so each command receives the current item.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Welrito.Mobile.Common;
using Welrito.Mobile.Effects;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public partial class SongEntryView : ContentView, IHasSkia
    {
        /// <summary>
        /// Created in the constructor and given their commands only by the property-changed
        /// callbacks below.
        /// </summary>
        private readonly CustomGestureRecognizer _volumeMuteCustomGestureRecognizer;
        private readonly CustomGestureRecognizer _volumeCustomGestureRecognizer;
        private readonly CustomGestureRecognizer _playCustomGestureRecognizer;
        private readonly CustomGestureRecognizer _heartCustomGestureRecognizer;

        /// <summary>
        /// Each callback acts only when the new value is an ICommand, so setting a property to null
        /// leaves the previous command on its recognizer.
        /// </summary>
        public static readonly BindableProperty VolumeCommandProperty = BindableProperty.Create(nameof(VolumeCommand), typeof(ICommand), typeof(SongEntryView), defaultBindingMode: BindingMode.OneWay, propertyChanged: VolumeCommandPropertyChanged);
        public static readonly BindableProperty PlayButtonCommandProperty = BindableProperty.Create(nameof(PlayButtonCommand), typeof(ICommand), typeof(SongEntryView), defaultBindingMode: BindingMode.OneWay, propertyChanged: PlayButtonCommandPropertyChanged);
        public static readonly BindableProperty VolumeMuteCommandProperty = BindableProperty.Create(nameof(VolumeMuteCommand), typeof(ICommand), typeof(SongEntryView), defaultBindingMode: BindingMode.OneWay, propertyChanged: VolumeMuteCommandPropertyChanged);
       
        public static readonly BindableProperty UpdateFavoritesCommandProperty = BindableProperty.Create(nameof(UpdateFavoritesCommand), typeof(ICommand), typeof(SongEntryView), defaultBindingMode: BindingMode.OneWay, propertyChanged: UpdateFavoritesCommandPropertyChanged);

        public ICommand VolumeCommand
        {
            get => (ICommand)GetValue(VolumeCommandProperty);
            set => SetValue(VolumeCommandProperty, value);
        }

        public ICommand PlayButtonCommand
        {
            get => (ICommand)GetValue(PlayButtonCommandProperty);
            set => SetValue(PlayButtonCommandProperty, value);
        }

        public ICommand VolumeMuteCommand
        {
            get => (ICommand)GetValue(VolumeMuteCommandProperty);
            set => SetValue(VolumeMuteCommandProperty, value);
        }

        public ICommand UpdateFavoritesCommand
        {
            get => (ICommand)GetValue(UpdateFavoritesCommandProperty);
            set => SetValue(UpdateFavoritesCommandProperty, value);
        }

        public SongEntryView()
        {
            // Must run first: VolumeFrame, MuteVolumeImage, HeartFrame, SongArea and PlayButton
            // are created here and are used just below.
            this.InitializeComponent();

            _volumeCustomGestureRecognizer = new CustomGestureRecognizer();
            _volumeMuteCustomGestureRecognizer = new CustomGestureRecognizer();
            _playCustomGestureRecognizer = new CustomGestureRecognizer();
            _heartCustomGestureRecognizer = new CustomGestureRecognizer();

            this.BindingContextChanged += (sender, args) =>
            {
                // Keeps every command parameter equal to the current BindingContext, so when the
                // view is given a new item a tap passes that item rather than the old one.
                _volumeCustomGestureRecognizer.CommandParameter = _volumeMuteCustomGestureRecognizer.CommandParameter = _playCustomGestureRecognizer.CommandParameter = _heartCustomGestureRecognizer.CommandParameter = BindingContext;
                PlayButton.CommandParameter = BindingContext;
            };

            // Brackets the four recognizer additions between BatchBegin and BatchCommit so they
            // are applied as one batch.
            this.BatchBegin();
            
            VolumeFrame.GestureRecognizers.Add(_volumeCustomGestureRecognizer);
            MuteVolumeImage.GestureRecognizers.Add(_volumeMuteCustomGestureRecognizer);
            HeartFrame.GestureRecognizers.Add(_heartCustomGestureRecognizer);
            SongArea.GestureRecognizers.Add(_playCustomGestureRecognizer);
            
            this.BatchCommit();
        }

        /// <summary>
        /// These three members satisfy IHasSkia by handing each call to OverlayView.
        /// </summary>
        public void DisableSkiaRegistration()
        {
            OverlayView.DisableSkiaRegistration();
        }

        public void InvalidateSurface()
        {
            OverlayView.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            OverlayView.SkiaComponentRegistered();
        }
        
        /// <summary>
        /// The play command goes to both the SongArea tap recognizer and PlayButton, so tapping the
        /// row or the button runs the same command with the same BindingContext parameter.
        /// </summary>
        static void PlayButtonCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is ICommand command)
            {
                ((SongEntryView)bindable)._playCustomGestureRecognizer.Command = command;
                ((SongEntryView)bindable).PlayButton.Command = command;
            }
        }
        
        /// <summary>
        /// Tapping MuteVolumeImage runs this command.
        /// </summary>
        static void VolumeMuteCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is ICommand command)
            {
                ((SongEntryView)bindable)._volumeMuteCustomGestureRecognizer.Command = command;
            }
        }
        
        /// <summary>
        /// Tapping anywhere on VolumeFrame runs this command; its recognizer is separate from the
        /// one on MuteVolumeImage.
        /// </summary>
        static void VolumeCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is ICommand command)
            {
                ((SongEntryView)bindable)._volumeCustomGestureRecognizer.Command = command;
            }
        }

        /// <summary>
        /// Tapping HeartFrame runs the favorites command with the current item as its parameter.
        /// </summary>
        static void UpdateFavoritesCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is ICommand command)
            {
                ((SongEntryView)bindable)._heartCustomGestureRecognizer.Command = command;
            }
        }
    }
}
