using System;
using Syncfusion.Maui.Chat.Helpers;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// OutgoingHyperlinkMessageTemplate class is used to represent the outgoing hyperlink message view
    /// </summary>
    public partial class OutgoingHyperlinkMessageTemplate : OutgoingMessageTemplate
    {
        public OutgoingHyperlinkMessageTemplate()
        {
            // Initializes the xaml file
            InitializeComponent();
            // The preview is fetched every time the binding context changes, so a recycled
            // template loads the page again for its new message; contexts that are not
            // IHyperlinkMessage leave the previous card untouched.
            this.BindingContextChanged += OnHyperlinkBindingContextChanged;
        }

        /// <summary>
        /// This method is called to set the style for the views.
        /// </summary>
        protected override void SetStyle()
        {
            base.SetStyle();
            this.outgoingActualMessageBorder.IsVisible = true;
            this.outgoingtextMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
            {
                CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Outgoing", 8)
            };
            var appliedBackground = SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString());
            if (!appliedBackground)
            {
                this.outgoingtextMessageContainer.SetBinding(BackgroundProperty, new Microsoft.Maui.Controls.Binding("OutgoingMessageBackground", source: this.Chat.ChatStyle));
            }
            this.OutgoingMessageTextView.SetStyle(this.Chat);
            this.hyperlinkText.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("OutgoingHyperlinkColor", source: this.Chat.ChatStyle));
            this.linkDetailsBorder.SetBinding(BackgroundProperty, new Microsoft.Maui.Controls.Binding("HyperlinkDescriptionBackground", source: this.Chat.ChatStyle));
            this.linkTitle.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("HyperlinkMetaTitleTextColor", source: this.Chat.ChatStyle));
            this.linkContent.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("HyperlinkDescriptionTextColor", source: this.Chat.ChatStyle));
        }

        /// <summary>
        /// async void because it is an event handler; exceptions inside GetMetaTagValuesAsync are
        /// caught there, so none reach this handler.
        /// </summary>
        private async void OnHyperlinkBindingContextChanged(object sender, EventArgs e)
        {
            if (this.BindingContext is IHyperlinkMessage message)
                await GetMetaTagValuesAsync(message);
        }


        /// <summary>
        /// This asynchronous method is called to retrieves and displays the meta tag values.
        /// </summary>
        private async Task GetMetaTagValuesAsync(IHyperlinkMessage message)
        {
            this.linkDetailsBorder.IsVisible = true;
            try
            {
                using HttpClient client= new HttpClient();
                // Any failure here, including a null or malformed Url, lands in the catch and
                // hides the card; a non-success status only logs and leaves the card showing.
                var response = await client.GetAsync(message.Url);
                if(response.IsSuccessStatusCode)
                {
                // The three parsers run on the thread pool, and ConfigureAwait(true) returns to
                // the captured context so the label and image assignments happen on the UI thread.
                var responseFromServer = await response.Content.ReadAsStringAsync();
                //Gets the LinkTitle
                var title = await Task.Run(() => GetLinkTitle(responseFromServer)).ConfigureAwait(true);
                if (!ReferenceEquals(this.BindingContext, message))
                    return;
                this.linkTitle.Text = title;
                //Gets the description of the LinkDetails
                var description = await Task.Run(() => GetDescription(responseFromServer)).ConfigureAwait(true);
                if (!ReferenceEquals(this.BindingContext, message))
                    return;
                this.linkContent.Text = description;
                //Gets the linkImage
                var image = await Task.Run(() => GetLinkImage(responseFromServer)).ConfigureAwait(true);
                if (!ReferenceEquals(this.BindingContext, message))
                    return;
                linkImage.Source = image;

                // GetLinkTitle only returns null when no title tag matched and the label had no
                // text before, so this hides the card just in that case.
                if (this.linkTitle.Text == null)
                {
                    //Hides the link details view when no title is loaded.
                    HideLinkDetails(message);
                }
                }
                else
                {
                    // Handle the case when the response has an error status code
                    Console.WriteLine($"HTTP request failed with status code: {response.StatusCode}");
                }
            }
            catch (Exception ex)
            {
                if (ReferenceEquals(this.BindingContext, message))
                    HideLinkDetails(message);
            }
        }

        /// <summary>
        /// This method is called to hide the linkdetails.
        /// </summary>
        private void HideLinkDetails(IHyperlinkMessage message)
        {
            //Sets the linkDetailsBorder visibility false, of the hyperlink isn't getting parsed successfully.
            this.linkDetailsBorder.IsVisible = false;
            //Refreshes the MessageItem.
            var currentMessageRow = this.Chat.ChatListView.DataSource.DisplayItems.IndexOf(message);
            // The row is refreshed so the list view measures the item again after the 74-unit card
            // disappears.
            this.Chat.ChatListView.RefreshItem(currentMessageRow, currentMessageRow, false);
        }

        /// <summary>
        /// This method is called to return the loaded link description.
        /// </summary>
        private string GetDescription(string htmlCode)
        {
            // Matching is case-sensitive and needs name before content plus at least one more
            // character before the closing bracket, so attributes in another order are not found.
            Regex matchDescription = new Regex("<meta name=\"(.+?)\" content=\"(.+?)\"(.+?)>");
            foreach (Match match in matchDescription.Matches(htmlCode))
            {
                // Only these three exact spellings of the name count; the first matching meta tag
                // wins.
                if (match.Groups[1].Value == "description" ||
                    match.Groups[1].Value == "Description" ||
                    match.Groups[1].Value == "DESCRIPTION" ||
                    match.Groups[1].Value == "description" ||
                    match.Groups[1].Value == "Description" ||
                    match.Groups[1].Value == "DESCRIPTION" ||
                    match.Groups[1].Value == "description" ||
                    match.Groups[1].Value == "Description" ||
                    match.Groups[1].Value == "DESCRIPTION")
                {
                    return match.Groups[2].Value;
                }
            }
                // With no description the current title label text is reused, which at this point
                // is still the value shown before this load.
                return linkTitle.Text;
        }

        /// <summary>
        /// This method is called to return the loaded link title.
        /// </summary>
        private string GetLinkTitle(string htmlCode)
        {
            // The greedy group runs from the first title tag to the last closing title tag, so a
            // page with several titles yields everything between them.
            Regex matchTitle = new Regex("(?<=<title.*>)([\\s\\S]*)(?=</title>)");
            foreach (Match match in matchTitle.Matches(htmlCode))
            {
                return match.Groups[1].Value;
            }
            //If hyperlink title isn't loaded successfully, shows the hyperlink as link title.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => linkTitle.IsVisible = true);
            return linkTitle.Text;

        }

        /// <summary>
        /// This method is called to return the loaded link image.
        /// </summary>
        private ImageSource GetLinkImage(string url)
        {
            // Attribute values containing whitespace do not match because of \S*, and a relative
            // og:image path makes new Uri throw, which hides the card.
            Regex matchTitle = new Regex("<meta property=\"og:(\\S*)\".*? content=\"(\\S*)\"");
            foreach (Match match in matchTitle.Matches(url))
            {
                if (match.Groups[1].Value == "image")
                {
                    return ImageSource.FromUri(new Uri(match.Groups[2].Value));
                }
            }
            //If the link image isn't loaded successfully, sets the default image
#pragma warning disable CS0618 // Type or member is obsolete
            return ImageSource.FromResource("Syncfusion.XForms.Chat.Resources.Link.png", typeof(SfChat).GetTypeInfo().Assembly);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private void OnMessageHyperLinkTapped(object sender, TappedEventArgs e)
        {
            var hyperlink = this.BindingContext as IHyperlinkMessage;
            // A relative or malformed Url is not opened; the returned task is not awaited, so
            // the tap handler returns before the link opens.
            if (hyperlink?.Url != null && Uri.TryCreate(hyperlink.Url, UriKind.Absolute, out Uri uri))
                Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(uri);
        }
    }
}
