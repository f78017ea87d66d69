/*
 * Partial page class that copies the Context and TintColor query-string values into same-named
 * properties on Shell navigation, with its XAML compiled at build time.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription;

[SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
[QueryProperty(QueryStringKeys.Context, QueryStringKeys.Context)]
[QueryProperty(QueryStringKeys.TintColor, QueryStringKeys.TintColor)]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SimpleSubscriptionPage
{
    /// <summary>
    /// nameof makes TagName a compile-time constant that follows any rename of the class.
    /// </summary>
    [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    private const string TagName = nameof(SimpleSubscriptionPage);
}
