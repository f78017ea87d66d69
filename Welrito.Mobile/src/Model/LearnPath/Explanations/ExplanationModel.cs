/*
 * A lesson entry for an explanation made of pages. The constructor requires at least one server
 * entry and maps each entry, in order, to an ExplanationEntryModel. SetResult then drives the
 * completion and active flags together.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.Model.LearnPath.Explanations
{
    public class ExplanationModel : LessonEntryModel
    {
        public IList<ExplanationEntryModel> ExplanationEntryModels { get; }

        public ExplanationModel(ClientExplanation explanation, Guid currentInstrumentGroupId) : base(
            explanation,
            currentInstrumentGroupId)
        {
            Title = ResxHelper.Localize("LearnPathExplanationName");

            // A null or empty entry list throws ArgumentException, so every instance has at least
            // one page.
            if (explanation.Entries == null || explanation.Entries.Count < 1)
            {
                throw new ArgumentException("Entries are empty", nameof(explanation.Entries));
            }

            ExplanationEntryModels = explanation.Entries.Select(e =>
            {
                return new ExplanationEntryModel(e.LocalizedExplanationHtml, e.LocalizedImageUrl, e.LocalizedVideoUrl, e.AutoContinue);
            }).ToList();
        }

        public void SetResult(bool explanationFinished)
        {
            // Passing false clears both flags, so a row that was active becomes inactive again.
            IsActive =
            IsCompleted = explanationFinished;
        }
    }
}
