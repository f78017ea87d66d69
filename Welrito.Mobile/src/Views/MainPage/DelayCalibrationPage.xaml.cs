/*
 * Code-behind that builds this page's XAML layout and hands PrismPageBase a logger.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class DelayCalibrationPage : PrismPageBase {
        /// <summary>
        /// NLog names this logger after the DelayCalibrationPage class.
        /// </summary>
        public DelayCalibrationPage() : base(NLog.LogManager.GetCurrentClassLogger()) {
            InitializeComponent();
        }
    }
}
