/*
 * Read-only list item for a violin tutorial: the constructor copies the image URL, localized title
 * and localized video URL from a ClientTutorialEntry and stores the tap command the caller passes
 * in.
 */
using Welrito.Mobile.RestClient.Proxy.Models;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.Violin
{
    public class ViolinTutorialEntryViewModel
    {
        public string ImageUrl { get; }
        public string Title { get; }
        public string VideoUrl { get; }

        public ICommand ItemTappedCommand { get; }

        public ViolinTutorialEntryViewModel(ClientTutorialEntry tutorialEntry, ICommand itemTappedCommand)
        {
            ImageUrl = tutorialEntry.ImageUrl;
            Title = tutorialEntry.LocalizedName;
            VideoUrl = tutorialEntry.LocalizedVideoUrl;
            ItemTappedCommand = itemTappedCommand;
        }
    }
}
