/*
 * Renders an incoming hyperlink chat message as a preview card with the page's title, description
 * and image. Each time the binding context becomes an IHyperlinkMessage, the details panel is
 * shown and the page at its Url is downloaded. The title, description and image are then pulled
 * out with regular expressions on background tasks. After each await, the code checks that the
 * template is still bound to the same message before writing results. If no title is found or the
 * request throws, the panel is hidden and the list row is refreshed. Tapping opens the Url in the
 * system launcher.
 */
using Syncfusion.Maui.Chat.Helpers;
using System;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Syncfusion.Maui.Chat.Internals
{
    public partial class HyperlinkMessageTemplate : BaseMessageTemplate
    {
        #region Constructor

        public HyperlinkMessageTemplate()
        {
            InitializeComponent();
            // Every binding-context change restarts the metadata fetch for the newly bound
            // message.
            this.BindingContextChanged += OnHyperlinkBindingContextChanged;
        }
        #endregion

        #region Overrides

        protected override void SetStyle()
        {
            base.SetStyle();
            this.actualMessageBorder.IsVisible = true;

            textMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Incoming", 8),
            };

            // Only binds the container background here when resources do not already supply one
            // for this template type.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
                textMessageContainer.SetBinding(VisualElement.BackgroundProperty, new Binding { Path = "IncomingMessageBackground", Source = Chat.ChatStyle });
            IncomingMessageTextView.SetStyle(Chat);

            hyperlinkText.SetBinding(Label.TextColorProperty, new Binding { Path = "IncomingHyperlinkColor", Source = Chat.ChatStyle });
            linkDetailsBorder.SetBinding(VisualElement.BackgroundProperty, new Binding { Path = "HyperlinkDescriptionBackground", Source = Chat.ChatStyle });
            linkTitle.SetBinding(Label.TextColorProperty, new Binding { Path = "HyperlinkMetaTitleTextColor", Source = Chat.ChatStyle });
            linkContent.SetBinding(Label.TextColorProperty, new Binding { Path = "HyperlinkDescriptionTextColor", Source = Chat.ChatStyle });
        }

        #endregion

        #region Internal Methods

        private async void OnHyperlinkBindingContextChanged(object sender,EventArgs e)
        {
            if (BindingContext is IHyperlinkMessage message)
            {
                linkDetailsBorder.IsVisible = true;
                // The handler is async void, so exceptions must not escape; GetMetaTagValuesAsync
                // catches them itself.
                await GetMetaTagValuesAsync(message);
            }
        }

        private async Task GetMetaTagValuesAsync(IHyperlinkMessage message)
        {
            try
            {
                using var client = new HttpClient();
                using HttpResponseMessage httpResponseMessage = await client.GetAsync(message.Url);
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    string responseFromServer = await httpResponseMessage.Content.ReadAsStringAsync();

                    // ConfigureAwait(true) resumes on the captured context, so the label
                    // assignments that follow run there rather than on the pool thread that did
                    // the parsing.
                    var title = await Task.Run(() => GetLinkTitle(responseFromServer)).ConfigureAwait(true);
                    // Guards against the template being rebound during the await, which would
                    // otherwise write this page's data into another message's view.
                    if (!ReferenceEquals(BindingContext, message)) return;
                    linkTitle.Text = title;
                    var description = await Task.Run(() => GetDescription(responseFromServer)).ConfigureAwait(true);
                    if (!ReferenceEquals(BindingContext, message)) return;
                    linkContent.Text = description;
                    var image = await Task.Run(() => GetLinkImage(responseFromServer)).ConfigureAwait(true);
                    if (!ReferenceEquals(BindingContext, message)) return;
                    linkImage.Source = image;


                    // GetLinkTitle falls back to the label's current text, so this stays null when
                    // the page has no title element and nothing was set earlier.
                    if (linkTitle.Text == null)
                        HideLinkDetails(message);
                }
                else
                {
                    // A non-success status is only logged; the details panel stays visible with
                    // whatever it already shows.
                    Console.WriteLine($"HTTP request failed with status code: {httpResponseMessage.StatusCode}");
                }
            }
            catch (Exception)
            {
                // Any failure in download, parsing or Uri construction ends here; hiding is
                // skipped if another message is now bound.
                if (ReferenceEquals(BindingContext, message))
                    HideLinkDetails(message);
            }

        }

        private void HideLinkDetails(IHyperlinkMessage message)
        {
            linkDetailsBorder.IsVisible = false;
            // Refreshes just this message's row so the list can re-measure it after the panel
            // collapses.
            var num = Chat.ChatListView.DataSource.DisplayItems.IndexOf(message);
            Chat.ChatListView.RefreshItem(num, num);
        }

        private string GetDescription(string htmlCode)
        {
            // Captures the name and content of meta tags whose name attribute precedes content,
            // e.g. <meta name="description" content="Hi" /> gives group 1 "description" and group
            // 2 "Hi".
            var regex = new Regex("<meta name=\"(.+?)\" content=\"(.+?)\"(.+?)>");
            {
                foreach (Match linkMatch in regex.Matches(htmlCode))
                {
                    // Only the lower, title and upper casings listed match; the first matching tag
                    // wins.
                    if (linkMatch.Groups[1].Value == "description" ||
                        linkMatch.Groups[1].Value == "Description" ||
                        linkMatch.Groups[1].Value == "DESCRIPTION" ||
                        linkMatch.Groups[1].Value == "description" ||
                        linkMatch.Groups[1].Value == "Description" ||
                        linkMatch.Groups[1].Value == "DESCRIPTION" ||
                        linkMatch.Groups[1].Value == "description" ||
                        linkMatch.Groups[1].Value == "Description" ||
                        linkMatch.Groups[1].Value == "DESCRIPTION")
                    {
                        return linkMatch.Groups[2].Value;
                    }
                }
            }

            // With no description tag, the title label's text is reused as the description.
            return linkTitle.Text;
        }

        private string GetLinkTitle(string htmlCode)
        {
            // The greedy body between the lookarounds runs to the last </title>; for
            // "<title>Home</title>" the first match yields "Home".
            var regex = new Regex("(?<=<title.*>)([\\s\\S]*)(?=</title>)");
            {
                foreach (Match match in regex.Matches(htmlCode))
                {
                    return match.Groups[1].Value;
                }
            }
            // Label visibility is changed through the main thread because this method runs inside
            // Task.Run.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => linkTitle.IsVisible = true);
            return linkTitle.Text;
        }

        private Microsoft.Maui.Controls.ImageSource GetLinkImage(string url)
        {
            // Matches og properties whose content follows on the same tag with no whitespace in
            // either value; only og:image is used.
            var regex = new Regex("<meta property=\"og:(\\S*)\".*? content=\"(\\S*)\"");
            {
                foreach (Match match in regex.Matches(url))
                {
                    if (match.Groups[1].Value == "image")
                    {
                        return ImageSource.FromUri(new Uri(match.Groups[2].Value));
                    }
                }
            }
            // Falls back to a link icon embedded in the assembly that defines SfChat.
            return Microsoft.Maui.Controls.ImageSource.FromResource("Syncfusion.XForms.Chat.Resources.Link.png", typeof(SfChat).GetTypeInfo().Assembly);
        }

        private void OnMessageHperLinkTapped(object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            IHyperlinkMessage? tappedMessage = this.BindingContext as IHyperlinkMessage;
            // Null or non-absolute Url values are ignored.
            if (tappedMessage?.Url != null && Uri.TryCreate(tappedMessage.Url, UriKind.Absolute, out Uri uri))
                Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(uri);
        }
        #endregion
    }
}
