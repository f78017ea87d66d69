/*
 * Defines a lesson-entry view that hands two animation commands out to its binding context and
 * places any assigned RightBottomView into row 1 of RightGridContainer. The completed-entry
 * command runs on the main thread. It awaits an overridable hook, shows a white check glyph,
 * pulses it up and back with a sound at the peak, then turns it green. Only after that does the
 * command's task finish. Any exception along that path is logged and not rethrown. The
 * current-entry command scales the whole view to 1.1.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
  public partial class LessonEntryView : ContentView
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static readonly BindableProperty RightBottomViewProperty = BindableProperty.Create(
      nameof(RightBottomView),
      typeof(View),
      typeof(LessonEntryView),
      default(View),
      BindingMode.OneWay,
      propertyChanged: OnRightBottomViewChanged);

    /// <summary>
    /// OneWayToSource lets the commands built in the constructor flow out to the bound source, so
    /// the source can trigger these animations.
    /// </summary>
    public static readonly BindableProperty CompletedLessonEntryAnimationCommandProperty = BindableProperty.Create(
      nameof(CompletedLessonEntryAnimationCommand),
      typeof(AsyncCommand<LessonEntryAnimationCommandParameter>),
      typeof(LessonEntryView),
      default(AsyncCommand<LessonEntryAnimationCommandParameter>),
      BindingMode.OneWayToSource);

    public static readonly BindableProperty CurrentLessonEntryAnimationCommandProperty = BindableProperty.Create(
      nameof(CurrentLessonEntryAnimationCommand),
      typeof(AsyncCommand),
      typeof(LessonEntryView),
      default(AsyncCommand),
      BindingMode.OneWayToSource);

    public View RightBottomView { get => (View)GetValue( RightBottomViewProperty ); set => SetValue( RightBottomViewProperty, value ); }
    public AsyncCommand<LessonEntryAnimationCommandParameter> CompletedLessonEntryAnimationCommand { get => (AsyncCommand<LessonEntryAnimationCommandParameter>)GetValue( CompletedLessonEntryAnimationCommandProperty ); private set => SetValue( CompletedLessonEntryAnimationCommandProperty, value ); }
    public AsyncCommand CurrentLessonEntryAnimationCommand { get => (AsyncCommand)GetValue( CurrentLessonEntryAnimationCommandProperty ); set => SetValue( CurrentLessonEntryAnimationCommandProperty, value ); }

    public LessonEntryView()
    {
      InitializeComponent();

      var appSoundPlayer = App.ResolvePrismService<IAppSoundPlayer>();
      var fontAwesomeSolid = Application.Current.Resources.GetPlatformFontName( "FontAwesomeSolid" );
      var buttonFontSize = Application.Current.Resources.GetResource<double>( "ButtonFontSize" );
      var checkGlyph = Application.Current.Resources.GetResource<string>( "fa-check-circle" );

      // Does nothing when the parameter has no CurrentLessonEntry.
      CompletedLessonEntryAnimationCommand = new AsyncCommand<LessonEntryAnimationCommandParameter>( async parameter =>
      {
        if ( parameter.CurrentLessonEntry is null )
          return;
        // Commit reports completion only through a callback, so this source turns that callback
        // into a task the command can await.
        var taskCompletionSource = new TaskCompletionSource<bool>();

        await MainThread.InvokeOnMainThreadAsync( async () =>
        {
          try
          {
            await RightBottomViewAnimationAsync( parameter );

            CheckImage.Source = new FontImageSource
            {
              FontFamily = fontAwesomeSolid,
              Size = buttonFontSize,
              Color = Color.White,
              Glyph = checkGlyph
            };
            // Over the 500 ms run, 0–0.5 scales the check from 1 to 1.5 in 250 ms and plays
            // "entry_completed" when that child ends. Then 0.5–1.0 scales it back to 1.0.
            var parentAnimation = new Animation
            {
              {
                0, 0.5, new Animation(
                  v => CheckImage.Scale = v, 1, 1.5,
                  finished: () => appSoundPlayer.PlayAsync( "entry_completed", true ) )
              },
              {
                0.5, 1.0, new Animation( v => CheckImage.Scale = v, 1.5, 1.0 )
              }
            };

            // The audio session is activated before the animation starts, ahead of the sound
            // played at its midpoint.
            await appSoundPlayer.ActivateAudioSessionAsync();
            // Runs at a 16 ms frame rate for 500 ms. The finished callback receives a cancelled
            // flag but ignores it, so the glyph change and task completion happen either way.
            parentAnimation.Commit( this, "CheckAnimations", 16, 500, finished: ( v, cancelled ) =>
            {
              CheckImage.Source = new FontImageSource
              {
                FontFamily = fontAwesomeSolid,
                Size = buttonFontSize,
                Color = ColorLoader.ColorCaribbeanGreen.FormsColor,
                Glyph = checkGlyph
              };
              taskCompletionSource.SetResult( true );
            } );

            // Awaiting here keeps the command pending until the animation ends, and it keeps that
            // wait inside the try/catch.
            await taskCompletionSource.Task;
          }
          catch ( Exception ex )
          {
            Logger.Error( ex, $"Failed to play animation on {nameof(LessonEntryView)}" );
          }
        } );
      } );

      // Calls ScaleToAsync with 1.1 under a named animation and returns its task as the command's
      // result.
      CurrentLessonEntryAnimationCommand = new AsyncCommand( () =>
      {
        return this.ScaleToAsync( 1.1, animationName: "CurrentLessonAnimationName" );
      } );
    }

    /// <summary>
    /// Acts only when the new value is a View, so setting null adds nothing. Each new view is added
    /// to RightGridContainer as another child in row 1.
    /// </summary>
    private static void OnRightBottomViewChanged( BindableObject bindable, object oldValue, object newValue )
    {
      if ( bindable is LessonEntryView view && newValue is View rightBottomView )
      {
        Grid.SetRow( rightBottomView, 1 );
        view.RightGridContainer.Children.Add( rightBottomView );
      }
    }

    /// <summary>
    /// Subclass hook awaited on the main thread before the check animation. The base version
    /// completes immediately, so the check animation starts without delay.
    /// </summary>
    protected virtual Task RightBottomViewAnimationAsync( LessonEntryAnimationCommandParameter parameter )
    {
      return Task.CompletedTask;
    }

  }
}
