/*
 * Builds the ask-teacher page in code: a grid layering three step panels (category, message,
 * e-mail) under two bottom button bars. Bindings to ShowCategoryArea, ShowMessageArea,
 * ShowEmailArea, IsInLastStep and IsValid pick what is visible, so one bar shows before the last
 * step and one in it, each swapping a ContinueCommand button for a command-less inactive one.
 */
using System.Collections.Generic;
using Prism.Mvvm;
using Prism.Navigation;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher
{
    public partial class AskTeacherPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// These are set only at the end of InitializeComponent, so they stay null until it has
        /// run.
        /// </summary>
        private StackLayout ChooseCategoryContainer;
        private StackLayout MessageContainer;
        private StackLayout EmailContainer;
        private Xamarin.Forms.Editor Editor;

        private void InitializeComponent()
        {
            var rootGrid = new Grid();

            SetValue(HeaderProperty, new DefaultBackControl());

            // Step 1: choose a category
            var categoryContainer = new StackLayout
            {
                Padding = new Thickness(30, 15)
            };
            categoryContainer.SetBinding(VisualElement.IsVisibleProperty, "ShowCategoryArea");

            var categoryImage = new Image
            {
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center
            };
            categoryImage.SetBinding(Image.SourceProperty, "Image");
            categoryContainer.Children.Add(categoryImage);

            var categoryHeadline = new Label
            {
                Text = Translate("AskTeacherHeadline"),
                Style = (Style)FindResource("FontStyleH1"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            categoryContainer.Children.Add(categoryHeadline);

            var categoryScrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness(0, 40)
            };
            var choicesLayout = new StackLayout();
            choicesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "AskTeacherModels");
            choicesLayout.Style = (Style)FindResource("StandardSelectBindableListStyle");

            BindableLayout.SetItemTemplate(choicesLayout, CreateCategoryItemTemplate());

            categoryScrollView.Content = choicesLayout;
            categoryContainer.Children.Add(categoryScrollView);
            rootGrid.Children.Add(categoryContainer);

            // Step 2: write the message
            var messageScrollView = new ScrollView();
            messageScrollView.SetBinding(VisualElement.IsVisibleProperty, "ShowMessageArea");

            var messageContainer = new StackLayout
            {
                Padding = new Thickness(30, 15)
            };

            var messageImage = new Image
            {
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center
            };
            messageImage.SetBinding(Image.SourceProperty, "Image");
            messageContainer.Children.Add(messageImage);

            var messageHeadline = new Label
            {
                Text = Translate("AskTeacherMessageHeadline"),
                Style = (Style)FindResource("FontStyleH1"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            messageContainer.Children.Add(messageHeadline);

            var messageEditor = new Xamarin.Forms.Editor
            {
                Margin = new Thickness(0, 20, 0, 0),
                Placeholder = Translate("AskTeacherMessagePlaceholder"),
                Background = new SolidColorBrush((Color)FindResource("ColorWhisper")),
                HeightRequest = 200
            };
            messageEditor.SetBinding(Xamarin.Forms.Editor.TextProperty, "Message");
            messageContainer.Children.Add(messageEditor);

            messageScrollView.Content = messageContainer;
            rootGrid.Children.Add(messageScrollView);

            // Step 3: enter the e-mail address
            var emailScrollView = new ScrollView();
            emailScrollView.SetBinding(VisualElement.IsVisibleProperty, "ShowEmailArea");

            var emailContainer = new StackLayout
            {
                Padding = new Thickness(30, 15)
            };

            var emailImage = new FastImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            emailImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
            emailImage.SetBinding(Image.SourceProperty, "Image");
            emailContainer.Children.Add(emailImage);

            var emailHeadline = new Label
            {
                Text = Translate("AskTeacherEmailHeadline"),
                Style = (Style)FindResource("FontStyleH1"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            emailContainer.Children.Add(emailHeadline);

            var emailInputLayout = new SfTextInputLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Hint = Translate("ContactFormPageEmailAddress")
            };
            emailInputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "EmailAddressErrorMessage",
                converter: (IValueConverter)FindResource("NotNullToBooleanConverter"));
            emailInputLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "EmailAddressErrorMessage");

            var emailEntry = new Entry();
            emailEntry.SetBinding(Entry.TextProperty, "EmailAddress");
            emailEntry.Background = new SolidColorBrush((Color)FindResource("ColorWhisper"));
            emailEntry.Keyboard = Keyboard.Email;
            emailEntry.ReturnType = ReturnType.Done;
            emailInputLayout.InputView = emailEntry;
            emailContainer.Children.Add(emailInputLayout);

            emailScrollView.Content = emailContainer;
            rootGrid.Children.Add(emailScrollView);

            // Continue buttons before the last step
            var stepButtonsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(30, 15)
            };
            stepButtonsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsInLastStep",
                converter: (IValueConverter)FindResource("NotConverter"));

            var stepContinueButton = new CustomButton();
            stepContinueButton.SetBinding(VisualElement.IsVisibleProperty, "IsValid");
            stepContinueButton.VerticalOptions = LayoutOptions.End;
            stepContinueButton.HorizontalOptions = LayoutOptions.Fill;
            stepContinueButton.SetBinding(CustomButton.CommandProperty, "ContinueCommand", BindingMode.OneTime);
            stepContinueButton.ButtonConfig = CreateButtonConfig("DefaultContainedButtonConfig", "AskTeacherMessageContinueButton");
            stepButtonsGrid.Children.Add(stepContinueButton);

            var stepInactiveButton = new CustomButton();
            stepInactiveButton.SetBinding(VisualElement.IsVisibleProperty, "IsValid",
                converter: (IValueConverter)FindResource("NotConverter"));
            stepInactiveButton.VerticalOptions = LayoutOptions.End;
            stepInactiveButton.HorizontalOptions = LayoutOptions.Fill;
            stepInactiveButton.ButtonConfig = CreateButtonConfig("DefaultInactiveButtonConfig", "AskTeacherMessageContinueButton");
            stepButtonsGrid.Children.Add(stepInactiveButton);

            rootGrid.Children.Add(stepButtonsGrid);

            // Continue buttons in the last step
            var lastStepButtonsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(30, 15)
            };
            lastStepButtonsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsInLastStep");

            var lastStepContinueButton = new CustomButton();
            lastStepContinueButton.SetBinding(VisualElement.IsVisibleProperty, "IsValid");
            lastStepContinueButton.VerticalOptions = LayoutOptions.End;
            lastStepContinueButton.HorizontalOptions = LayoutOptions.Fill;
            lastStepContinueButton.SetBinding(CustomButton.CommandProperty, "ContinueCommand", BindingMode.OneTime);
            lastStepContinueButton.ButtonConfig = CreateButtonConfig("DefaultContainedButtonConfig", "AskTeacherEmailContinueButton");
            lastStepButtonsGrid.Children.Add(lastStepContinueButton);

            var lastStepInactiveButton = new CustomButton();
            lastStepInactiveButton.SetBinding(VisualElement.IsVisibleProperty, "IsValid",
                converter: (IValueConverter)FindResource("NotConverter"));
            lastStepInactiveButton.VerticalOptions = LayoutOptions.End;
            lastStepInactiveButton.HorizontalOptions = LayoutOptions.Fill;
            lastStepInactiveButton.ButtonConfig = CreateButtonConfig("DefaultInactiveButtonConfig", "AskTeacherEmailContinueButton");
            lastStepButtonsGrid.Children.Add(lastStepInactiveButton);

            rootGrid.Children.Add(lastStepButtonsGrid);

            ChooseCategoryContainer = categoryContainer;
            MessageContainer = messageContainer;
            Editor = messageEditor;
            EmailContainer = emailContainer;

            Content = rootGrid;
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources (TryGetValue also searches
            // their merged dictionaries); a missing key throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.TryGetValue(key, out value)
                ? value
                : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
        }

        private static string Translate(string key)
        {
            // Evaluates the translate markup extension directly with no service provider and casts
            // its result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private ButtonConfiguration CreateButtonConfig(string baseConfigKey, string textKey)
        {
            var config = new ContainedButtonConfiguration
            {
                BasedOn = (ButtonConfiguration)FindResource(baseConfigKey),
                Text = Translate(textKey)
            };
            // ProvideValue builds the configuration from the BasedOn resource and the translated
            // text.
            return ((IMarkupExtension<ButtonConfiguration>)config).ProvideValue(null);
        }
    }
}
