/*
 * Presents a tappable card whose headline, description, action text, background image and icon
 * come from bindable properties. Each property's change callback writes the new value directly
 * into a child element declared in the XAML. The callbacks reach those children, so they only work
 * once the constructor's InitializeComponent has created them. Command differs from the others: it
 * rebuilds the card's gesture recognizers rather than setting a child element.
 */
using System.ComponentModel;
using System.Windows.Input;
using Welrito.Mobile.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitiesSelectionCardView : ContentView
    {
        /// <summary>
        /// The callback runs when the stored value changes, not for the string.Empty default, so
        /// HeaderLabel keeps its XAML text until a different string is set.
        /// </summary>
        public static readonly BindableProperty HeadlineProperty = BindableProperty.Create("Headline", typeof(string),
            typeof(ActivitiesSelectionCardView), string.Empty, propertyChanged: HeadlinePropertyChanged);

        private static void HeadlinePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            // The label is updated here rather than through a XAML binding, so HeaderLabel.Text
            // always mirrors the latest Headline value.
            self.HeaderLabel.Text = (string) newvalue;
        }

        public string Headline
        {
            get { return (string) GetValue(HeadlineProperty); }
            set { SetValue(HeadlineProperty, value); }
        }

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description",
            typeof(string), typeof(ActivitiesSelectionCardView), string.Empty,
            propertyChanged: DescriptionPropertyChanged);

        private static void DescriptionPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            self.DescriptionLabel.Text = (string) newvalue;
        }

        public string Description
        {
            get { return (string) GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create("Background",
            typeof(string), typeof(ActivitiesSelectionCardView), string.Empty,
            propertyChanged: BackgroundPropertyChanged);

        private static void BackgroundPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            // The string is passed to ImageSource.FromFile as given, so it must name a file the
            // image loader can resolve.
            self.BackgroundImage.Source = ImageSource.FromFile((string) newvalue);
        }

        public string Background
        {
            get { return (string) GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string),
            typeof(ActivitiesSelectionCardView), string.Empty, propertyChanged: IconPropertyChanged);

        private static void IconPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            // Replaces the icon's source on every change; the previous source is not kept.
            self.IconImage.Source = ImageSource.FromFile((string) newvalue);
        }

        public string Icon
        {
            get { return (string) GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly BindableProperty ActionTextProperty = BindableProperty.Create("ActionText", typeof(string), typeof(ActivitiesSelectionCardView), string.Empty, propertyChanged: ActionTextPropertyChanged);

        private static void ActionTextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            self.ActionTextLabel.Text = (string) newvalue;
        }

        public string ActionText
        {
            get { return (string) GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand),
            typeof(ActivitiesSelectionCardView), null, propertyChanged: OnCommandPropertyChanged);

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (ActivitiesSelectionCardView) bindable;
            // Clearing first keeps exactly one recognizer after repeated Command changes, but it
            // also drops any recognizer attached to the card elsewhere.
            self.GestureRecognizers.Clear();
            // A recognizer is added even when the new value is null, so it then carries a null
            // Command.
            self.GestureRecognizers.Add(new CustomGestureRecognizer
            {
                Command = (ICommand) newValue
            });
        }

        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ActivitiesSelectionCardView()
        {
            // This must run before any property callback fires, because the callbacks use the
            // child elements it creates.
            InitializeComponent();
        }
    }
}
