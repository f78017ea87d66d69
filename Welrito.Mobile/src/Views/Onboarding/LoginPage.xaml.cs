/*
 * Backs the login page, whose markup is built by InitializeComponent, and provides a one-way
 * converter that turns a web view navigating event into the URL being navigated to, so a binding
 * can pass that URL on.
 */
using System;
using Welrito.Mobile.Annotations;
using Welrito.Mobile.Common;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class LoginPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }

    public class OnNavigatingEventArgsConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var webNavigatingEventArgs = value as Xamarin.Forms.WebNavigatingEventArgs;

            // Any other value type, including null, is rejected rather than returned as null.
            if (webNavigatingEventArgs is null)
            {
                throw new ArgumentException("Expected value to be of type WebNavigatingEventArgs", nameof(value));
            }

            return webNavigatingEventArgs.Url;
        }

        /// <summary>
        /// Only one-way conversion is supported, so converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
