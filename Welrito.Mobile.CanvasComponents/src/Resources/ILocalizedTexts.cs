/*
 * Supplies user-facing text: messages for canvas score sheet and campaign path failures, feedback
 * legend labels, note labels and note picker hints.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.CanvasComponents.Resources {
    public interface ILocalizedTexts {
        public string CanvasScoreSheetActivatingFailed { get; }
        public string CanvasScoreSheetStopPlayingFailed { get; }
        public string CanvasScoreSheetStartPlayingFailed { get; }
        public string CanvasScoreSheetCalculateFeedbackFailed { get; }
        public string FeedbackLegendTiming { get; }
        public string FeedbackLegendPitch { get; }

        public string CampaignPathDrawFailed { get; }

        /// <summary>
        /// A two-level lookup: a char key, then an int key, gives the label string.
        /// </summary>
        public IDictionary<char, IDictionary<int, string>> NoteLabels { get; }

        /// <summary>
        /// The only method here; it builds the hint from the given label.
        /// </summary>
        public string GetNotePickerNoteHint(string noteLabel);
        public string NotePickerTooHighLabel { get; }
        public string NotePickerTooLowLabel { get; }
    }
}
