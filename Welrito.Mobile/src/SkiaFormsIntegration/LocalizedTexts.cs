/*
 * Supplies the canvas components with their user-facing strings by looking each one up in the
 * app's resource files through ResxHelper. Most texts are plain properties that resolve the
 * resource key again on every read. The tuner note-label table is built once, on first access, and
 * then reused. Note-picker hints are resolved once per label and stay cached in a concurrent
 * dictionary for the life of the instance.
 */
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class LocalizedTexts : ILocalizedTexts
    {
        /// <summary>
        /// Each expression-bodied property calls ResxHelper.Localize on every access, so nothing
        /// here is cached.
        /// </summary>
        public string CanvasScoreSheetActivatingFailed => ResxHelper.Localize("CanvasScoreSheetActivatingFailed");
        public string CanvasScoreSheetStopPlayingFailed => ResxHelper.Localize("CanvasScoreSheetStopPlayingFailed");
        public string CanvasScoreSheetStartPlayingFailed => ResxHelper.Localize("CanvasScoreSheetStartPlayingFailed");
        public string CanvasScoreSheetCalculateFeedbackFailed => ResxHelper.Localize("CanvasScoreSheetCalculateFeedbackFailed");
        public string FeedbackLegendTiming => ResxHelper.Localize("FeedbackLegendTiming");
        public string FeedbackLegendPitch => ResxHelper.Localize("FeedbackLegendPitch");
        /// <summary>
        /// This reads the general unexpected-error resource key rather than a key named after the
        /// property.
        /// </summary>
        public string CampaignPathDrawFailed => ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage");

        /// <summary>
        /// The outer key is a note letter from A to G. The inner key is the accidental offset: -1
        /// gives the flat label, 0 the natural one and 1 the sharp one. For example, ['C'][1]
        /// resolves the "TunerNoteLabelCSharp" text. Any other letter or offset is absent, so an
        /// indexer lookup for it throws KeyNotFoundException.
        /// </summary>
        private readonly Lazy<IDictionary<char, IDictionary<int, string>>> _noteLabels = new Lazy<IDictionary<char, IDictionary<int, string>>>(
            () => new Dictionary<char, IDictionary<int, string>>
            {
                ['A'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelAb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelA"),
                    [1] = ResxHelper.Localize("TunerNoteLabelASharp"),
                },
                ['B'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelBb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelB"),
                    [1] = ResxHelper.Localize("TunerNoteLabelBSharp"),
                },
                ['C'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelCb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelC"),
                    [1] = ResxHelper.Localize("TunerNoteLabelCSharp"),
                },
                ['D'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelDb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelD"),
                    [1] = ResxHelper.Localize("TunerNoteLabelDSharp"),
                },
                ['E'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelEb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelE"),
                    [1] = ResxHelper.Localize("TunerNoteLabelESharp"),
                },
                ['F'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelFb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelF"),
                    [1] = ResxHelper.Localize("TunerNoteLabelFSharp"),
                },
                ['G'] = new Dictionary<int, string>
                {
                    [(-1)] = ResxHelper.Localize("TunerNoteLabelGb"),
                    [0] = ResxHelper.Localize("TunerNoteLabelG"),
                    [1] = ResxHelper.Localize("TunerNoteLabelGSharp"),
                },
            }
        );

        /// <summary>
        /// The first read runs the Lazy factory and localizes all 21 labels at once; later reads
        /// return the same dictionary.
        /// </summary>
        public IDictionary<char, IDictionary<int, string>> NoteLabels => _noteLabels.Value;

        public string NotePickerTooHighLabel => ResxHelper.Localize("NotePickerTooHighLabel");
        public string NotePickerTooLowLabel => ResxHelper.Localize("NotePickerTooLowLabel");

        /// <summary>
        /// This cache is keyed by note label and is never cleared, so each hint keeps the text it
        /// got on its first lookup.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _notePickerNoteHintCache = new ConcurrentDictionary<string, string>();
        public string GetNotePickerNoteHint(string noteLabel)
        {
            // A null label is replaced by a placeholder key because ConcurrentDictionary rejects
            // null keys. Under contention the factory may run more than once for one label, but
            // only one result is stored and returned. The label, or the placeholder for null, is
            // passed as the argument to the hint template.
            return _notePickerNoteHintCache.GetOrAdd(
                noteLabel ?? "<nonotelabel>",
                nl => ResxHelper.Localize("NotePickerNoteHintTemplate", nl)
            );
        }
    }
}
