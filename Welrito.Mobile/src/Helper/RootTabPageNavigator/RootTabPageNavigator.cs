/*
 * Builds the navigation target for the root tab page from the instrument group of the currently
 * cached instrument, and decides whether the legacy campaign is shown. Both public methods look up
 * the lowercased group name in one static table of groups that have the new learn path. A hit adds
 * the campaign path tab to the target. It also turns the legacy decision into a comparison between
 * that group's cutoff and the user's creation time.
 */
using Welrito.Mobile.Model;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Welrito.Mobile.Helper.RootTabPageNavigator
{
    public class RootTabPageNavigator : IRootTabPageNavigator
    {
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;

        public RootTabPageNavigator(
            ICurrentInstrumentHelper currentInstrumentHelper)
        {
            _currentInstrumentHelper = currentInstrumentHelper;
        }

        public async Task<string> GetRootTabPageNavTargetAsync(
            IHasUiHandlers hasUiHandlers,
            string noInstrumentNavigationTarget = "/NavigationPage/PreRootTabPage")
        {
            var currentCachedInstrument = await _currentInstrumentHelper.GetCurrentCachedInstrumentAsync();

            if (currentCachedInstrument is null)
            {
                // With no cached instrument there is nothing to pick tabs for, so the caller's
                // fallback target is returned unchanged.
                return noInstrumentNavigationTarget;
            }

            // Table keys are all lowercase, so the group name is lowercased before lookup; a group
            // missing from the table gets the tab list without the campaign path.
            var isLearnPathWithNewStructure = NewLearnPathAvailableFor.ContainsKey(currentCachedInstrument.InstrumentGroupInternalName.ToLower());

            IList<string> tabsToDisplay = isLearnPathWithNewStructure ? TabsWithLearnPath : TabsWithoutLearnPath;

            var navTargetBuilder = new StringBuilder("/NavigationPage/RootCustomTabPage");

            if (tabsToDisplay.Count > 0)
            {
                navTargetBuilder.Append('?');
                // For a group in the table the result is
                // /NavigationPage/RootCustomTabPage?createTab=BrowseSongsTabView&createTab=CampaignPathTabView&createTab=ChallengesTabView&createTab=ProfileTabView,
                // with the tabs in list order.
                navTargetBuilder.Append(string.Join("&", tabsToDisplay.Select(tab => $"createTab={tab}")));
            }

            return navTargetBuilder.ToString();
        }

        public async Task<bool> IsShowLegacyCampaignAsync()
        {
            var currentCachedInstrument = await _currentInstrumentHelper.GetCurrentCachedInstrumentAsync();

            if (currentCachedInstrument is null)
            {
                // A missing cached instrument and a group without the new learn path both fall
                // back to the legacy campaign.
                return true;
            }

            var isLearnPathWithNewStructure = NewLearnPathAvailableFor.ContainsKey(currentCachedInstrument.InstrumentGroupInternalName.ToLower());
            
            if (isLearnPathWithNewStructure)
            {
                var newLearnPathAvailableSince = NewLearnPathAvailableFor[currentCachedInstrument.InstrumentGroupInternalName.ToLower()];
                // Legacy is shown when the account was created on or before the group's cutoff,
                // and a later account gets false; if App.User is null, the lifted comparison with
                // null yields false.
                return newLearnPathAvailableSince >= App.User?.CreatedAt;
            }

            return true;
        }

        /// <summary>
        /// Keys must stay lowercase because every lookup lowercases the group name; each value is
        /// the cutoff compared with the user's creation time.
        /// </summary>
        private static readonly IDictionary<string, DateTime> NewLearnPathAvailableFor = new Dictionary<string, DateTime>
        {
            { "trumpet",    new DateTime(year:2020, month: 4, day: 30) },
            { "saxophone",  new DateTime(year:2020, month: 9, day: 4)  },
            { "clarinet",   new DateTime(year:2020, month: 9, day: 4)  },
            { "flute",      new DateTime(year:2020, month: 9, day: 4)  },
            { "recorder",   new DateTime(year:2020, month: 10, day: 16) }
        };

        private static readonly IList<string> TabsWithoutLearnPath = new List<string>
        {
            nameof(Views.UiModeNoMept.BrowseSongsTabView),
            nameof(Views.UiModeNoMept.ChallengesTabView),
            nameof(Views.UiModeNoMept.ProfileTabView),
        };

        /// <summary>
        /// Same as TabsWithoutLearnPath with the campaign path tab inserted second; the order here
        /// is the tab order in the built target.
        /// </summary>
        private static readonly IList<string> TabsWithLearnPath = new List<string>
        {
            nameof(Views.UiModeNoMept.BrowseSongsTabView),
            nameof(Views.UiModeNoMept.CampaignPathTabView),
            nameof(Views.UiModeNoMept.ChallengesTabView),
            nameof(Views.UiModeNoMept.ProfileTabView),
        };
    }
}
