/*
 * Reads a news feed entry from the navigation parameters, using a key equal to the property name,
 * and shows the entry's title as the page title.
 */
using Welrito.Mobile.Model.Obsolete;
using Welrito.Mobile.ViewModel;
using System.Collections.Generic;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Newsfeed
{
	public class NewsFeedEntryDetailViewModel : BaseViewModel
	{
		public NewsFeedEntryModel NewsFeedEntry
		{
			get { return GetValue<NewsFeedEntryModel>(); }
			set { SetValue(value); }
		}

		public override void OnNavigating(IDictionary<string, object> navigationParams)
		{
            base.OnNavigating(navigationParams);

			// If the key is missing, the entry and title keep their previous values, and a value
			// of another type makes the cast throw.
			if(navigationParams.TryGetValue(nameof(NewsFeedEntry), out object newsFeedEntry))
			{
				NewsFeedEntry = (NewsFeedEntryModel)newsFeedEntry;
				PageTitle = NewsFeedEntry.Title;
			}
		}
	}
}
