/*
 * Code-behind for an exam detail page that exposes its view model with its concrete type and
 * passes every added element implementing IHasSkia to the base page for registration.
 */
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    public partial class ExamDetailPage
    {
        /// <summary>
        /// Returns null when the binding context is unset or of another type, because it uses an
        /// as-cast.
        /// </summary>
        public new ExamDetailPageViewModel TypedBindingContext => BindingContext as ExamDetailPageViewModel;

        public ExamDetailPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        private void SkiaComponentAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is IHasSkia skiaControl)
            {
                RegisterSkiaComponent(skiaControl);
            }
        }
    }
}
