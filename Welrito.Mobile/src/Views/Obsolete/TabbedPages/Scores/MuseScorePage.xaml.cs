/*
 * Code-behind for a score page derived from BasePage, with its whole layout supplied by the XAML
 * file named in the XamlFilePath attribute.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Scores;
using Welrito.Mobile.Common.Dependencies;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Newtonsoft.Json;
using Akavache;
using Welrito.Mobile.Common.Models;
using Welrito.Mobile.Common.API.FileStorage;
using Welrito.Mobile.Views.Obsolete.TabbedPages.HelperContentViews;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Scores
{
    [XamlFilePath("Views/Obsolete/TabbedPages/Scores/MuseScorePage.xaml")]
    public partial class MuseScorePage : BasePage
    {
        public MuseScorePage()
        {
            // Creates the XAML elements and attaches them to this page instance.
            InitializeComponent();
        }
    }
}
