/*
 * Page code-behind that passes a logger to its base class and then builds the layout declared in
 * XAML.
 */
using NLog;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Reference
{
    public partial class ReferencePage : PrismPageWithNavigationHeaderBase
    {
        #region Constructors

        /// <summary>
        /// GetCurrentClassLogger names the logger after ReferencePage.
        /// </summary>
        public ReferencePage()
            : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        #endregion
    }
}
