/*
 * View model for the play-start delay popup: it holds the seconds left for the view to show, and
 * two commands that end the popup through SetResult, true for skip and false for cancel.
 */
using System.Windows.Input;

using Xamarin.Forms;

using Welrito.Mobile.ViewModels.Obsolete;


namespace Welrito.Mobile.CustomDialogs.PlayStartDelay
{
    public class PlayStartDelayViewModel : PopupBaseViewModel<bool>
    {
        public int SecondsRemaining
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        ICommand _skipCommand;
        /// <summary>
        /// Created on first read and then cached, so every read returns the same command instance.
        /// </summary>
        public ICommand SkipCommand => _skipCommand ?? (_skipCommand = new BusinessAwareCommand(this, () => Skip()));

        ICommand _cancelCommand;
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new BusinessAwareCommand(this, () => Cancel()));

        public void Cancel()
        {
            SetResult(false);
        }

        public void Skip()
        {
            SetResult(true);
        }
    }
}
