/*
 * Defines an exception that carries only a message, and an abstract Prism page that exposes a
 * bindable header layout and loads its XAML markup when it is constructed.
 */
using NLog;
using Prism.Navigation;
using Welrito.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Base
{
    public class NoViewModelFoundForBindingException : MessageOnlyException
    {
        public NoViewModelFoundForBindingException(string errorMessage) : base(errorMessage)
        {
        }
    }

    public abstract partial class PrismPageWithNavigationHeaderBase : PrismPageBase
    {
        /// <summary>
        /// Registered as one-way with a null default, so Header stays null until a page or binding
        /// sets it.
        /// </summary>
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(Layout), typeof(PrismPageWithNavigationHeaderBase), null,
                BindingMode.OneWay);

        public Layout Header
        {
            get => (Layout)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }


        /// <summary>
        /// The base constructor receives the logger first, and then InitializeComponent loads this
        /// partial class's XAML.
        /// </summary>
        public PrismPageWithNavigationHeaderBase(Logger logger) : base(logger)
        {
            InitializeComponent();
        }
    }
}
