/*
 * Code-behind for a bottom popup menu that passes an NLog class logger to its base and exposes its
 * binding context as a typed view model.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.MainPage;

public partial class MainPagePopupMenu : BottomPopupPageBase
{
    #region Properties

    /// <summary>
    /// Null when no binding context is set or it is another type.
    /// </summary>
    public ViewModels.MainPage.MainPagePopupMenuViewModel? TypedBindingContext => BindingContext as ViewModels.MainPage.MainPagePopupMenuViewModel;

    #endregion

    #region Constructor

    public MainPagePopupMenu() : base(NLog.LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
    }

    #endregion
}
