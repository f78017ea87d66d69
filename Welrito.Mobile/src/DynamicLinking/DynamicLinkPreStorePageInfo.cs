/*
 * Groups a title, text, subtitle and image URL into one read-only object; the constructor stores
 * each argument as given, with no checks, so any of them may be null.
 */
using System;

namespace Welrito.Mobile.DynamicLinking
{
    public class DynamicLinkPreStorePageInfo
    {
        public string Title
        {
            get;
        }

        public string Text
        {
            get;
        }

        public Uri ImageUrl
        {
            get;
        }

        public string SubTitle
        {
            get;
        }

        public DynamicLinkPreStorePageInfo(string title, string text, Uri imageUrl, string subTitle)
        {
            Title = title;
            Text = text;
            ImageUrl = imageUrl;
            SubTitle = subTitle;
        }
    }
}
