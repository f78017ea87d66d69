/*
 * Builds a compiled-XAML nickname popup, then passes the caller's edit-mode flag to its view
 * model.
 */
using Welrito.Mobile.CustomDialogs.BaseClasses;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomDialogs.NicknameDialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NicknameDialogView : PopupViewBase<NicknameDialogViewModel, string>
    {
        public NicknameDialogView(bool isEditMode)
        {
            InitializeComponent();

            // The flag is set after InitializeComponent, so it is applied only once the XAML tree
            // has been built.
            ViewModel.IsEditMode = isEditMode;
        }
    }
}
