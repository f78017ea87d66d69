/*
 * Sets IsVisible on every control named in any of the seven lists. The controls in the list chosen
 * for the play type are hidden, and all other listed controls are shown. The lists are kept as
 * passed, not copied, so a control the caller adds to one later takes part in the next update. A
 * control that is in no list is never touched by this helper.
 */
using System.Collections.Generic;
using System.Linq;
using Welrito.Common.SharedDomain;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    /// <summary>
    /// Shows a page's play controls by play type: each list names the controls hidden for one
    /// kind of play (regular play, rhythm game, note picker, wait mode, free play, play-along,
    /// audio play-along); every control of the other lists is shown.
    /// </summary>
    public class PlayTypeVisibilityHelper
    {
        private readonly IReadOnlyList<VisualElement> _hiddenForRegular;
        private readonly IReadOnlyList<VisualElement> _hiddenForRhythm;
        private readonly IReadOnlyList<VisualElement> _hiddenForControl;
        private readonly IReadOnlyList<VisualElement> _hiddenForWaitMode;
        private readonly IReadOnlyList<VisualElement> _hiddenForFreePlay;
        private readonly IReadOnlyList<VisualElement> _hiddenForPlayAlong;
        private readonly IReadOnlyList<VisualElement> _hiddenForAudioPlayAlong;

        /// <summary>
        /// The parameter order decides which list belongs to which play type. Every list must be
        /// non-null, even when empty, because each update walks all of them.
        /// </summary>
        public PlayTypeVisibilityHelper(List<VisualElement> hiddenForRegular, List<VisualElement> hiddenForRhythm, List<VisualElement> hiddenForControl,
            List<VisualElement> hiddenForWaitMode, List<VisualElement> hiddenForFreePlay, List<VisualElement> hiddenForPlayAlong,
            List<VisualElement> hiddenForAudioPlayAlong)
        {
            _hiddenForRegular = hiddenForRegular;
            _hiddenForRhythm = hiddenForRhythm;
            _hiddenForControl = hiddenForControl;
            _hiddenForWaitMode = hiddenForWaitMode;
            _hiddenForFreePlay = hiddenForFreePlay;
            _hiddenForPlayAlong = hiddenForPlayAlong;
            _hiddenForAudioPlayAlong = hiddenForAudioPlayAlong;
        }

        public void UpdateVisibility(PlayType playType)
        {
            var hidden = GetHiddenFor(playType);
            // Distinct stops a control listed under several play types from being set more than
            // once in one update.
            var all = new[] { _hiddenForRegular, _hiddenForRhythm, _hiddenForControl, _hiddenForWaitMode, _hiddenForFreePlay, _hiddenForPlayAlong, _hiddenForAudioPlayAlong }
                .SelectMany(list => list).Distinct();
            foreach (var element in all)
            {
                // Example: for WaitMode, a control listed only under regular play is shown, and
                // one listed under both wait mode and free play is hidden.
                element.IsVisible = !hidden.Contains(element);
            }
        }

        private IReadOnlyList<VisualElement> GetHiddenFor(PlayType playType)
        {
            switch (playType)
            {
                // Both rhythm kinds share one list, as do the two control kinds below.
                case PlayType.Rhythm:
                case PlayType.RhythmGame:
                    return _hiddenForRhythm;
                case PlayType.Control:
                case PlayType.ControlWithFixedPlayType:
                    return _hiddenForControl;
                case PlayType.WaitMode:
                    return _hiddenForWaitMode;
                case PlayType.FreePlay:
                    return _hiddenForFreePlay;
                case PlayType.PlayAlong:
                    return _hiddenForPlayAlong;
                case PlayType.AudioPlayAlong:
                    return _hiddenForAudioPlayAlong;
                // Any other value, regular play included, falls back to the regular list.
                default:
                    return _hiddenForRegular;
            }
        }
    }
}
