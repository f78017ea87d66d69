/*
 * Builds the contact form page in code: it registers label, input, entry and radio-button styles
 * in the page resources, then lays out a scrolling form with three radio options, four entries and
 * a continue button, with a close button overlaid in a grid. Values, error flags and commands are
 * bound by property name to the binding context.
 */
using System.Collections.Generic;
using Prism.Navigation;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Contacts;

public partial class ContactFormPage : PrismPageBase
{
    private StackLayout RadioButtonContainer;
    private Label OptionsErrorLabel;
    private Entry NameEntry;
    private Entry CountryEntry;
    private Entry PhoneNumberEntry;
    private Entry EmailEntry;

    /// <summary>
    /// Throws if the key is missing from the application resources (merged dictionaries included);
    /// callers' casts also fail on a wrong type. Platform-dependent strings (fonts) are read as their
    /// value.
    /// </summary>
    private static object GetAppResource(string key) =>
        !Application.Current.Resources.TryGetValue(key, out var value)
            ? throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.")
            : value is OnPlatform<string> onPlatform ? (string)onPlatform : value;

    /// <summary>
    /// Resolves the key through TranslateExtension with a null service provider and casts the
    /// result to string.
    /// </summary>
    private static string Translate(string key) =>
        (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

    /// <summary>
    /// The radio buttons share the group "Options", set on their container. The email error text
    /// comes from a binding, while the other fields use fixed translated texts.
    /// </summary>
    private void InitializeComponent()
    {
        BackgroundColor = Color.White;

        var hintLabelStyle = new LabelStyle
        {
            FontSize = (double)GetAppResource("FontSizeNormal"),
            FontFamily = (string)GetAppResource("Lato-Regular")
        };
        Resources.Add("HintLabelStyle", hintLabelStyle);

        var errorLabelStyle = new LabelStyle
        {
            FontFamily = (string)GetAppResource("Lato-Regular")
        };
        Resources.Add("ErrorLabelStyle", errorLabelStyle);

        var textInputLayoutStyle = new Style(typeof(SfTextInputLayout));
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.OutlineCornerRadiusProperty, Value = 5d });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.ContainerTypeProperty, Value = ContainerType.Outlined });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.ContainerBackgroundColorProperty, Value = GetAppResource("ColorWhisper") });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.InputViewPaddingProperty, Value = new Thickness(15d, 12d) });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.FocusedColorProperty, Value = GetAppResource("ColorPurple") });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.UnfocusedColorProperty, Value = GetAppResource("ColorSlateGray") });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.HintLabelStyleProperty, Value = hintLabelStyle });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.ErrorLabelStyleProperty, Value = errorLabelStyle });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.UnfocusedStrokeWidthProperty, Value = 1d });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.FocusedStrokeWidthProperty, Value = 1d });
        textInputLayoutStyle.Setters.Add(new Setter { Property = SfTextInputLayout.ReserveSpaceForAssistiveLabelsProperty, Value = false });
        Resources.Add(textInputLayoutStyle);

        var entryStyle = new Style(typeof(Entry));
        entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = GetAppResource("Lato-Regular") });
        entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = GetAppResource("FontSizeNormal") });
        entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = GetAppResource("ColorMartinique") });
        entryStyle.Setters.Add(new Setter { Property = Entry.ClearButtonVisibilityProperty, Value = ClearButtonVisibility.WhileEditing });
        Resources.Add(entryStyle);

        var radioButtonTemplate = new ControlTemplate();
        ((Xamarin.Forms.Internals.IDataTemplate)radioButtonTemplate).LoadTemplate = LoadDataTemplate;
        Resources.Add("RadioButtonTemplate", radioButtonTemplate);

        var radioButtonStyle = new Style(typeof(RadioButton));
        radioButtonStyle.Setters.Add(new Setter { Property = RadioButton.FontFamilyProperty, Value = GetAppResource("Lato-Regular") });
        radioButtonStyle.Setters.Add(new Setter { Property = RadioButton.FontSizeProperty, Value = GetAppResource("FontSizeNormal") });
        radioButtonStyle.Setters.Add(new Setter { Property = RadioButton.TextColorProperty, Value = GetAppResource("ColorMartinique") });
        radioButtonStyle.Setters.Add(new Setter { Property = TemplatedView.ControlTemplateProperty, Value = radioButtonTemplate });
        radioButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
        Resources.Add(radioButtonStyle);

        var formLayout = new StackLayout
        {
            Spacing = 15d,
            Padding = new Thickness(30d, 50d, 30d, 20d)
        };

        formLayout.Children.Add(new Label
        {
            Style = (Style)GetAppResource("FontStyleH1"),
            Text = Translate("ContactFormPageTitle")
        });
        formLayout.Children.Add(new Label
        {
            Text = Translate("ContactFormPageSubtitle")
        });

        var optionsLayout = new StackLayout
        {
            Margin = new Thickness(0d, 10d),
            Spacing = 10d
        };
        optionsLayout.Children.Add(new Label
        {
            FontFamily = (string)GetAppResource("Lato-Bold"),
            Text = Translate("ContactFormPageOptionTitle")
        });

        RadioButtonContainer = new StackLayout
        {
            StyleId = "RadioButtonContainer",
            Orientation = StackOrientation.Horizontal,
            Spacing = 20d
        };
        RadioButtonGroup.SetGroupName(RadioButtonContainer, "Options");

        var childrenRadioButton = new RadioButton { Content = Translate("ContactFormPageOption1") };
        childrenRadioButton.SetBinding(RadioButton.IsCheckedProperty, "IsChildrenChecked");
        RadioButtonContainer.Children.Add(childrenRadioButton);

        var adultRadioButton = new RadioButton { Content = Translate("ContactFormPageOption2") };
        adultRadioButton.SetBinding(RadioButton.IsCheckedProperty, "IsAdultChecked");
        RadioButtonContainer.Children.Add(adultRadioButton);

        var parentRadioButton = new RadioButton { Content = Translate("ContactFormPageOption3") };
        parentRadioButton.SetBinding(RadioButton.IsCheckedProperty, "IsParentChecked");
        RadioButtonContainer.Children.Add(parentRadioButton);

        optionsLayout.Children.Add(RadioButtonContainer);

        OptionsErrorLabel = new Label
        {
            StyleId = "OptionsErrorLabel",
            Text = Translate("SelectionRequiredErrorMessage")
        };
        OptionsErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsOptionsError");
        optionsLayout.Children.Add(OptionsErrorLabel);

        formLayout.Children.Add(optionsLayout);

        var nameInputLayout = new SfTextInputLayout
        {
            Hint = Translate("ContactFormPageName"),
            ErrorText = Translate("NameRequiredErrorMessage")
        };
        nameInputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsNameError");
        NameEntry = new Entry
        {
            StyleId = "NameEntry",
            ReturnType = ReturnType.Next,
            MaxLength = 50
        };
        NameEntry.SetBinding(Entry.TextProperty, "Name");
        nameInputLayout.InputView = NameEntry;
        formLayout.Children.Add(nameInputLayout);

        var countryInputLayout = new SfTextInputLayout
        {
            Hint = Translate("ContactFormPageCountry"),
            ErrorText = Translate("CountryRequiredErrorMessage")
        };
        countryInputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsCountryError");
        CountryEntry = new Entry
        {
            StyleId = "CountryEntry",
            ReturnType = ReturnType.Next,
            MaxLength = 50
        };
        CountryEntry.SetBinding(Entry.TextProperty, "Country");
        countryInputLayout.InputView = CountryEntry;
        formLayout.Children.Add(countryInputLayout);

        var phoneNumberInputLayout = new SfTextInputLayout
        {
            Hint = Translate("ContactFormPagePhoneNumber"),
            ErrorText = Translate("PhoneNumberRequiredErrorMessage")
        };
        phoneNumberInputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsPhoneNumberError");
        PhoneNumberEntry = new Entry
        {
            StyleId = "PhoneNumberEntry",
            Keyboard = Keyboard.Telephone,
            ReturnType = ReturnType.Next
        };
        PhoneNumberEntry.SetBinding(Entry.TextProperty, "PhoneNumber");
        PhoneNumberEntry.Effects.Add(new NextButtonEntryEffect());
        phoneNumberInputLayout.InputView = PhoneNumberEntry;
        formLayout.Children.Add(phoneNumberInputLayout);

        var emailInputLayout = new SfTextInputLayout
        {
            Hint = Translate("ContactFormPageEmailAddress")
        };
        emailInputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsEmailAddressError");
        emailInputLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "EmailAddressErrorMessage");
        EmailEntry = new Entry
        {
            StyleId = "EmailEntry",
            Keyboard = Keyboard.Email,
            ReturnType = ReturnType.Done
        };
        EmailEntry.SetBinding(Entry.TextProperty, "EmailAddress");
        emailInputLayout.InputView = EmailEntry;
        formLayout.Children.Add(emailInputLayout);

        var continueButtonConfig = new ContainedButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetAppResource("DefaultContainedButtonConfig"),
            Text = Translate("ContactFormPageButton")
        };
        var continueButton = new CustomButton
        {
            Margin = new Thickness(0d, 30d, 0d, 20d),
            HorizontalOptions = LayoutOptions.Center,
            ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)continueButtonConfig).ProvideValue(null)
        };
        continueButton.SetBinding(CustomButton.CommandProperty, "ContinueCommand", BindingMode.OneTime);
        formLayout.Children.Add(continueButton);

        formLayout.Children.Add(new Label
        {
            Style = (Style)GetAppResource("FontStyleMicro"),
            HorizontalTextAlignment = TextAlignment.Center,
            Text = Translate("ContactFormPageBottomDescription")
        });

        var scrollView = new ScrollView { Content = formLayout };

        var closeButtonConfig = new ContainedButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetAppResource("DefaultLightContainedButtonConfig"),
            IconFontFamily = (string)GetAppResource("FontAwesomeRegular"),
            Color = (Color)GetAppResource("ColorMartinique"),
            IconGlyph = (string)GetAppResource("fa-close-x")
        };
        var closeButton = new CustomButton
        {
            Margin = new Thickness(20d, 15d),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start
        };
        closeButton.SetBinding(CustomButton.CommandProperty, "GoBackCommand", BindingMode.OneTime);
        closeButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)closeButtonConfig).ProvideValue(null);

        var grid = new Grid();
        grid.Children.Add(scrollView);
        grid.Children.Add(closeButton);

        Content = grid;
    }
}
