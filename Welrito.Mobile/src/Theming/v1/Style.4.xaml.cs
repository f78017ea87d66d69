/*
 * Builds a control template tree in code: an AbsoluteLayout whose binding context follows the
 * templated control, holding a full-size ContentPresenter and a full-size overlay shown while
 * RequireInstrument is true. The overlay stacks an info icon, a translated message and a button
 * bound to NavigateToInstrumentSelectionCommand. Markup extensions that look up resources get a
 * service provider from CreateServiceProvider, which lists the target element's parents from
 * innermost outward, followed by parentValues.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Welrito.Mobile.Theming.v1
{
    [Obsolete("StyleV1")]
	[XamlFilePath("Theming/v1/Style.xaml")]
	public partial class Style : ResourceDictionary
	{
        private sealed partial class mq
        {
            internal object LoadDataTemplate()
            {
                /* TemplatedView */
                var templatedView = new AbsoluteLayout();
                var nameScope = new NameScope();
                // The scope is attached to the root so that every service provider created below
                // resolves names against the same scope.
                NameScope.SetNameScope(templatedView, nameScope);
                // The template binding gives the root the templated control's BindingContext, so
                // the RequireInstrument and command bindings below resolve against it; plain
                // bindings need no target, hence ProvideValue(null).
                templatedView.SetBinding(BindableObject.BindingContextProperty, ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = "BindingContext" }).ProvideValue(null));

                /* ContentPresenter */
                var contentPresenter = new ContentPresenter();
                contentPresenter.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
                // With AbsoluteLayoutFlags.All the bounds are proportional, so (0, 0, 1, 1) means
                // 100% of the width and height from the top-left corner.
                contentPresenter.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
                // Children added later are drawn on top, so the presenter goes in first and the
                // overlay is added last.
                templatedView.Children.Add(contentPresenter);

                var stackLayout = new StackLayout();
                // When RequireInstrument is false the overlay is hidden and only the presented
                // content is visible.
                stackLayout.SetBinding(VisualElement.IsVisibleProperty, ((IMarkupExtension<BindingBase>)new BindingExtension { Path = "RequireInstrument" }).ProvideValue(null));
                stackLayout.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
                stackLayout.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
                stackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                // The parent chain passed runs from the stack layout up to the root, so the
                // "MainDark" lookup can search resources along the tree.
                stackLayout.BackgroundColor = (Color)((IMarkupExtension)new StaticResourceExtension { Key = "MainDark" }).ProvideValue(CreateServiceProvider(VisualElement.BackgroundColorProperty, nameScope, stackLayout, templatedView));

                var infoLayout = new StackLayout();

                var iconFontLabel = new global::Welrito.Mobile.CustomControls.IconFontControls.Controls.IconFontLabel();
                iconFontLabel.SetValue(Label.TextProperty, "fa-info-circle");
                iconFontLabel.SetValue(Label.FontSizeProperty, 80d);
                iconFontLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                iconFontLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                infoLayout.Children.Add(iconFontLabel);

                var label = new Label();
                // The label sits two levels deeper than the button, so its parent list names
                // infoLayout and stackLayout before the root.
                label.Text = (string)((IMarkupExtension)new global::Welrito.Mobile.Resources.TranslateExtension { Text = "InstrumentRequiredViewNoInstrumentSelected" }).ProvideValue(CreateServiceProvider(Label.TextProperty, nameScope, label, infoLayout, stackLayout, templatedView));
                label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                label.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                label.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                infoLayout.Children.Add(label);

                stackLayout.Children.Add(infoLayout);

                var button = new Button();
                button.Text = (string)((IMarkupExtension)new global::Welrito.Mobile.Resources.TranslateExtension { Text = "InstrumentRequiredViewSelectInstrument" }).ProvideValue(CreateServiceProvider(Button.TextProperty, nameScope, button, stackLayout, templatedView));
                button.SetBinding(Button.CommandProperty, ((IMarkupExtension<BindingBase>)new BindingExtension { Path = "NavigateToInstrumentSelectionCommand" }).ProvideValue(null));
                button.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
                button.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                button.SetValue(View.MarginProperty, new Thickness(20));
                stackLayout.Children.Add(button);

                templatedView.Children.Add(stackLayout);
                return templatedView;
            }

            private IServiceProvider CreateServiceProvider(BindableProperty property, INameScope nameScope, params object[] parents)
            {
                // Example: three given parents and two parentValues give an array of five, with
                // the given parents at indexes 0–2 and parentValues at 3–4.
                var allParents = new object[parents.Length + parentValues.Length];
                Array.Copy(parents, 0, allParents, 0, parents.Length);
                Array.Copy(parentValues, 0, allParents, parents.Length, parentValues.Length);

                var valueTargetProvider = new SimpleValueTargetProvider(allParents, property, nameScope);
                var serviceProvider = new XamlServiceProvider();
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                // One object is registered under both service types, so both lookups see the same
                // parents, property and name scope.
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
                return serviceProvider;
            }
        }
	}
}
