/*
 * Violin tuner header view that passes two bindable properties on to child controls built by
 * InitializeComponent: HelpCommand becomes HelpButton's Command, and ShowBackArrow sets
 * BackButton's visibility. The static change handlers reach these controls through the instance,
 * so they depend on the constructor having built the XAML tree before any value changes.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Violin {
    public partial class ViolinTunerHeader : global::Xamarin.Forms.ContentView {
        
        /// <summary>
        /// Uses OneTime binding mode. When the default null stays in place, the button keeps
        /// whatever command it already has.
        /// </summary>
        public static readonly BindableProperty HelpCommandProperty = BindableProperty.Create("HelpCommand", typeof(ICommand), typeof(ViolinTunerHeader), default(ICommand), Xamarin.Forms.BindingMode.OneTime, null, new BindableProperty.BindingPropertyChangedDelegate(OnHelpCommandPropertyChanged), null, null, null);
        
        private static void OnHelpCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue) {
            ViolinTunerHeader p = bindable as ViolinTunerHeader;
            ICommand v = newvalue as ICommand;
            // A null command is ignored instead of cleared, so the button keeps its last non-null
            // command.
            if (((p == null) 
                        || (v == null))) {
                return;
            }
            p.HelpButton.Command = v;
        }
        
        public System.Windows.Input.ICommand HelpCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(HelpCommandProperty)));
            }
            set {
                this.SetValue(HelpCommandProperty, value);
            }
        }
        
        /// <summary>
        /// Defaults to true. The default by itself does not run the handler, so BackButton keeps
        /// its XAML visibility until a different value is set.
        /// </summary>
        public static readonly BindableProperty ShowBackArrowProperty = BindableProperty.Create("ShowBackArrow", typeof(bool), typeof(ViolinTunerHeader), true, Xamarin.Forms.BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnShowBackArrowPropertyChanged), null, null, null);
        
        private static void OnShowBackArrowPropertyChanged(BindableObject bindable, object oldvalue, object newvalue) {
            ViolinTunerHeader p = bindable as ViolinTunerHeader;
            bool v;
            if (((p == null) 
                        || (newvalue is bool) == false)) {
                return;
            }
            v = ((bool)(newvalue));
            // Returns early when the visibility already matches, so the same value is not assigned
            // twice.
            if ((v == p.BackButton.IsVisible)) {
                return;
            }
            p.BackButton.IsVisible = v;
        }
        
        public bool ShowBackArrow {
            get {
                return ((bool)(this.GetValue(ShowBackArrowProperty)));
            }
            set {
                this.SetValue(ShowBackArrowProperty, value);
            }
        }
        
        public ViolinTunerHeader() {
            // Creates HelpButton and BackButton, which both change handlers write to.
            this.InitializeComponent();
        }
    }
}
