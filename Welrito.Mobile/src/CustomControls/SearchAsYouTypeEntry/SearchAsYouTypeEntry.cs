/*
 * Debounces typing: each text change cancels any pending wait and starts a new 500 ms delay, and
 * only a delay that finishes uncancelled runs the bound Command on the main thread with the
 * current text.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.SearchAsYouTypeEntry
{
    public class SearchAsYouTypeEntry : FocusEntry
    {
        private const int MinimumSearchIntervalMilliseconds = 500;
        /// <summary>
        /// Replaced on each text change; cancelling the previous source is what drops the earlier
        /// pending search.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(SearchAsYouTypeEntry),
            default(ICommand),
            BindingMode.OneWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public SearchAsYouTypeEntry()
        {
            TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Command != null)
            {
                // Execute is passed as an Action<string>, so the text becomes the command
                // parameter.
                TriggerSearch(Command.Execute);
            }
        }

        private async void TriggerSearch(Action<string> searchAction)
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;

            try
            {
                // Typing "a" then "ab" 200 ms later cancels the first delay, so only "ab" is
                // searched, about 500 ms after the last change.
                await Task.Delay(MinimumSearchIntervalMilliseconds, cancellationToken).ConfigureAwait(false);

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                if (searchAction != null)
                {
                    // Read after the delay so the newest text is used.
                    var text = Text;
                    MainThread.BeginInvokeOnMainThread(() => searchAction(text));
                }
            }
            catch (OperationCanceledException)
            {
                /* ignore */
            }
        }
    }
}
