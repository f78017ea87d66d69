/*
 * One category row of the song browser, with two lists built from the same server groups. AllSongs
 * holds a card for every group. Songs holds at most the first eight, followed by a trailing
 * see-all card that carries the category id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    public class SongWithCategory
    {
        public bool IsFirstElement { get; }

        public Guid Id { get; }

        public string Title { get; }

        public IReadOnlyList<SongGroupModel> AllSongs { get; }

        public IReadOnlyList<SongGroupModel> Songs { get; }

        public SongWithCategory(Guid id, string title, IReadOnlyList<ClientGeneralTrackGroup> songs, Guid currentInstrumentId, bool isFirstElement)
        {
            Id = id;
            Title = title;
            IsFirstElement = isFirstElement;

            // Null or empty input returns early and leaves both lists null, not empty.
            if (songs == null || songs.Count == 0) return;

            // Cards are built separately for each list, so the same group becomes distinct objects
            // that still compare equal by Id.
            var allSongs = songs.Select(t => new SongGroupModel(
                                                              needLeftMargin: false,
                                                              isSeeAll: false,
                                                              t,
                                                              currentInstrumentId,
                                                              id))
                                .ToList();
            AllSongs = allSongs;

            // Only the first limited card gets the left margin. For example, twelve groups give
            // eight cards plus the see-all card, so Songs has nine while AllSongs keeps twelve.
            var limitedSongs = songs.Take(8)
                                    .Select((t, i) => new SongGroupModel(
                                                                       needLeftMargin: i == 0,
                                                                       isSeeAll: false,
                                                                       t,
                                                                       currentInstrumentId,
                                                                       id))
                                    .ToList();

            // Built from a null group, this card has no Id and no Difficulties, only the category
            // id and the see-all flag.
            limitedSongs.Add(new SongGroupModel(
                                           needLeftMargin: false,
                                           isSeeAll: true,
                                           generalTrackGroup: null,
                                           currentInstrumentId,
                                           categoryId: id));

            Songs = limitedSongs;
        }
    }
}
