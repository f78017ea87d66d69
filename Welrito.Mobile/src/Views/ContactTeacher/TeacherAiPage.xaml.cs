/*
 * Code-behind for a chat page built on SfChat. It locks the screen to portrait while the page
 * lives and installs a custom message template selector. It also reaches through SfChat's
 * non-public footer layout by reflection, places a busy spinner in the send button's column, and
 * exposes a command that empties the message editor. The binding context's IsBusy swaps the send
 * button for the spinner, and SafeDestroy releases the orientation lock.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.ContactTeacher.Templates;
using Syncfusion.XForms.Chat;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.ContactTeacher;

public partial class TeacherAiPage
{
    private readonly IDeviceOrientationService _deviceOrientationService;
    private readonly SendMessageView _sendMessageView;
    private readonly ActivityIndicator _busyIndicator;

    /// <summary>
    /// Bound in the constructor to the binding context's IsBusy, so every change there runs
    /// OnIsBusyChanged.
    /// </summary>
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool),
        typeof(TeacherAiPage), false, BindingMode.OneWay, propertyChanged: OnIsBusyChanged);

    /// <summary>
    /// OneWayToSource: the page creates the command, and the binding pushes it into the binding
    /// context's ClearTextCommand so the view model can empty the editor.
    /// </summary>
    public static readonly BindableProperty ClearTextCommandProperty = BindableProperty.Create(nameof(ClearTextCommand), typeof(ICommand),
        typeof(TeacherAiPage), null, BindingMode.OneWayToSource);



    /// <summary>
    /// Shows only one of the two views: busy true hides SendMessageView and starts the indicator,
    /// and false reverses this. A non-bool value or another bindable type changes nothing.
    /// </summary>
    private static void OnIsBusyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not TeacherAiPage teacherAiLessonOverviewPage || newValue is not bool busy)
            return;

        teacherAiLessonOverviewPage._sendMessageView.IsVisible = !busy;
        teacherAiLessonOverviewPage._busyIndicator.IsVisible = busy;
        teacherAiLessonOverviewPage._busyIndicator.IsRunning = busy;
    }

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public ICommand ClearTextCommand
    {
        get => (ICommand)GetValue(ClearTextCommandProperty);
        set => SetValue(ClearTextCommandProperty, value);
    }

    public TeacherAiPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
    {
        _deviceOrientationService = deviceOrientationService;
        // Portrait is locked here and released again in SafeDestroy.
        _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);

        // ReSharper disable once VirtualMemberCallInConstructor
        InitializeComponent();

        // Must come after InitializeComponent, which creates SfChat.
        SfChat.MessageTemplate = new CustomMessageTemplateSelector(SfChat);

        /* SFChat InputView
                *  >> Grid
                *    >> Grid
                *      View1: MessageInputView (ContentView > ContentView > Grid)
                *      View2: ContentView (SendMessageView)
         */


        var inputView = SfChat.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name == "FooterView")
            ?.GetValue(SfChat) as Grid;
        // FooterView is read by reflection. If it is missing or not a Grid, setup ends here, and
        // IsBusy and ClearTextCommand stay unbound.
        if (inputView is null)
            return;

        var grid = (((inputView.Children
            .FirstOrDefault(x => x.GetType() == typeof(MessageInputView)) as ContentView)?.Content as ContentView)
            ?.Content as Grid);

        if (grid is null)
            return;

        // The send button is expected as the third child of the inner grid. Any other layout ends
        // setup before the spinner or bindings exist.
        if (grid.Children.Count < 3 || grid.Children[2] is not SendMessageView sendMessageView)
            return;

        _sendMessageView = sendMessageView;

        _busyIndicator = new ActivityIndicator
        {
            HeightRequest = 20,
            WidthRequest = 20,
            VerticalOptions = LayoutOptions.Center,
            IsVisible = false,
            IsRunning = false,
            Color = ColorLoader.ColorPurple.FormsColor
        };

        // Sharing the send button's column lets the spinner take the button's place while the
        // button is hidden.
        Grid.SetColumn(_busyIndicator, Grid.GetColumn(sendMessageView));

        grid.Children.Add(_busyIndicator);


        // Set only after both views exist, because OnIsBusyChanged uses _sendMessageView and
        // _busyIndicator.
        this.SetBinding(IsBusyProperty, nameof(IsBusy));

        // The editor is expected as the first child of the grid's first child. If it is absent,
        // ClearTextCommand is never created or bound.
        if (grid.Children[0] is not Grid editorGrid ||
            editorGrid.Children[0] is not ChatEditorView chatEditorView)
            return;

        // KeyboardFlags.All turns on sentence capitalization, spellcheck and suggestions.
        chatEditorView.Keyboard = Keyboard.Create(KeyboardFlags.All);
        ClearTextCommand = new Command(() => chatEditorView.Text = string.Empty);
        
        this.SetBinding(ClearTextCommandProperty, nameof(ClearTextCommand));
    }

    protected override void SafeDestroy()
    {
        // Releases the constructor's portrait lock before the base teardown runs.
        _deviceOrientationService.UnlockOrientation();
        base.SafeDestroy();
    }
}
