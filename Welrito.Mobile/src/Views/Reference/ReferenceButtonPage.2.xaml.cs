/*
 * Builds a page of reference buttons from a LessonContent. Each of the content's twenty button
 * entries becomes a ReferenceButtonView with its own ReferenceButtonPageViewModel as binding
 * context and its own tap recognizer. The twenty views are then grouped four at a time into five
 * ReferenceButtonRowView rows inside ContentHolderStack. A tap on any tile runs ContinueCommand on
 * that tile's view model and passes the view model itself as the command parameter.
 */
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.Reference;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Reference;

public partial class ReferenceButtonPage : PrismPageWithNavigationHeaderBase
{
    /// <summary>
    /// Every tile view model shares the same navigation service, container provider and
    /// content.Size, so all twenty tiles are built from one size value. The base page receives the
    /// same navigation service.
    /// </summary>
    public ReferenceButtonPage(LessonContent content, INavigationService navigationService, IContainerProvider containerProvider) : base(navigationService)
    {
        // This must run before the rows are added, because it loads the XAML that supplies
        // ContentHolderStack.
        InitializeComponent();

        // Each button entry is passed twice: once to the view for its own construction and once to
        // a new view model that becomes the view's binding context. The next nineteen blocks
        // repeat this pattern for one content property each and differ only in which property they
        // read.
        var view1 = new ReferenceButtonView(content.FirstButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.FirstButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view2 = new ReferenceButtonView(content.SecondButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.SecondButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view3 = new ReferenceButtonView(content.ThirdButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.ThirdButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view4 = new ReferenceButtonView(content.FourthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.FourthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view5 = new ReferenceButtonView(content.FifthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.FifthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view6 = new ReferenceButtonView(content.SixthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.SixthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view7 = new ReferenceButtonView(content.SeventhButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.SeventhButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view8 = new ReferenceButtonView(content.EighthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.EighthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view9 = new ReferenceButtonView(content.NinthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.NinthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view10 = new ReferenceButtonView(content.TenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.TenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view11 = new ReferenceButtonView(content.EleventhButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.EleventhButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view12 = new ReferenceButtonView(content.TwelvethButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.TwelvethButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view13 = new ReferenceButtonView(content.ThirteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.ThirteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view14 = new ReferenceButtonView(content.FourteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.FourteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view15 = new ReferenceButtonView(content.FifteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.FifteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view16 = new ReferenceButtonView(content.SixteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.SixteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view17 = new ReferenceButtonView(content.SeventeenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.SeventeenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view18 = new ReferenceButtonView(content.EighteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.EighteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        var view19 = new ReferenceButtonView(content.NineteenthButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.NineteenthButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        // Content names its last entry TwentyButton, unlike the ordinal pattern of the other
        // properties, so a rename of that property must also be made here.
        var view20 = new ReferenceButtonView(content.TwentyButton, containerProvider)
        {
            BindingContext = new ReferenceButtonPageViewModel(navigationService, containerProvider, content.TwentyButton, content.Size),
            GestureRecognizers = { CreateContinueGesture() }
        };
        // ReferenceButtonRowView receives views in the order they are listed, so row n holds
        // buttons 4n-3 to 4n. For example, the third row holds view9 to view12. The order of these
        // Add calls is the order of the rows in the stack.
        ContentHolderStack.Children.Add(new ReferenceButtonRowView(view1, view2, view3, view4));
        ContentHolderStack.Children.Add(new ReferenceButtonRowView(view5, view6, view7, view8));
        ContentHolderStack.Children.Add(new ReferenceButtonRowView(view9, view10, view11, view12));
        ContentHolderStack.Children.Add(new ReferenceButtonRowView(view13, view14, view15, view16));
        ContentHolderStack.Children.Add(new ReferenceButtonRowView(view17, view18, view19, view20));
    }

    /// <summary>
    /// A new recognizer is returned on every call, so each tile gets its own instance, and its
    /// bindings follow that tile's binding context.
    /// </summary>
    private static TapGestureRecognizer CreateContinueGesture()
    {
        var gesture = new TapGestureRecognizer();
        // This binding has a path but no source, so it reads ContinueCommand from the inherited
        // binding context, which is the tile's ReferenceButtonPageViewModel. Using nameof keeps
        // the path in step if the property is renamed.
        gesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ReferenceButtonPageViewModel.ContinueCommand));
        // The "." path binds to the binding context itself. The command therefore receives the
        // tapped tile's view model as its parameter, and it can tell which of the twenty buttons
        // was tapped.
        gesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        return gesture;
    }
}
