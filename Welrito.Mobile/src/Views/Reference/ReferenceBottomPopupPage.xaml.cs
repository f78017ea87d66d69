/*
 * Popup page code-behind that passes its base class an NLog logger named for this class, then
 * loads the XAML layout.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Reference
{
    public partial class ReferenceBottomPopupPage : BottomPopupPageBase
    {
        public ReferenceBottomPopupPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
