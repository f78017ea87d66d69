/*
 * Drives a four-box code entry screen where each box holds one digit. Typing a digit moves focus
 * forward, and backspace in an empty box clears and focuses the previous one. Filling the last box
 * runs the view model's login command. A four-character string, whether typed into one box or read
 * from the clipboard on resume, is split across the view model's four digit properties and
 * submitted at once. Handlers attached in the constructor and on binding-context change are
 * detached in SafeDestroy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.ViewModels.PWLess;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckYourEmailPage : PWLessPageBase
    {
        /// <summary>
        /// Boxes in digit order: a box's position here decides where focus moves and when the last
        /// digit submits.
        /// </summary>
        private readonly IReadOnlyList<OTPCustomEntry> _entries;

        private CheckYourEmailPageViewModel ViewModel => BindingContext as CheckYourEmailPageViewModel;

        /// <summary>
        /// Set while CheckPasted writes the digits, so that any nested call during that work
        /// returns false instead of processing again.
        /// </summary>
        private bool _pasteIsProcessing;

        public CheckYourEmailPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            
            _entries = new[] {FirstEntry, SecondEntry, ThirdEntry, FourthEntry};

            foreach (var entry in _entries)
            {
                entry.TextChanged += EntryOnTextChanged;
                entry.OnBackspace += EntryOnOnBackspace;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            }
        }

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            FirstEntry.Focus();
        }

        protected override void SafeOnResume()
        {
            base.SafeOnResume();

            if (ViewModel != null)
            {
                // Clears any earlier invalid-code state on return to the app, before the clipboard
                // is checked.
                ViewModel.InvalidCodeError = false;
            }
            
            // Necessary to update clipboard on Android OS 10. See https://github.com/xamarin/Essentials/issues/810
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    var clipboard = await Clipboard.GetTextAsync();

                    // For example, a clipboard of "1234" is split into the four digits and
                    // submitted without any typing.
                    if (clipboard?.Length == 4)
                    {
                        CheckPasted(clipboard);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Something went wrong when reading the clipboard. Suppressing.");
                }
            });
        }

        protected override void SafeDestroy()
        {
            foreach (var entry in _entries)
            {
                entry.TextChanged -= EntryOnTextChanged;
                entry.OnBackspace -= EntryOnOnBackspace;
            }

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            }
            
            base.SafeDestroy();
        }

        private void EntryOnOnBackspace(object sender, EventArgs e)
        {
            // Acts only when backspace is pressed in a box that is already empty; a box that still
            // has text is left to the control.
            if (!(sender is OTPCustomEntry entry) || !string.IsNullOrWhiteSpace(entry.Text))
            {
                return;
            }
            
            var index = FindEntriesIndex(entry);
            
            // Index 0 has no previous box, so backspace there does nothing.
            if (index <= 0 || index >= _entries.Count)
            {
                return;
            }

            var previousEntry = _entries[index - 1];
            previousEntry.Text = string.Empty;
            previousEntry.Focus();
        }
        
        private void EntryOnTextChanged(object sender, TextChangedEventArgs e)
        {
            var newText = e.NewTextValue;
            
            // Empty text comes from clearing a box, including the clears below and in the
            // backspace handler, so it is ignored. A whole code in one box is handled by
            // CheckPasted, which returns true after submitting, so per-box handling is skipped.
            if (!(sender is OTPCustomEntry entry) || string.IsNullOrWhiteSpace(newText) || CheckPasted(newText))
            {
                return;
            }
            
            var index = FindEntriesIndex(entry);

            if (index < 0 || index >= _entries.Count)
            {
                return;
            }

            // Only permit numbers
            if (!short.TryParse(newText, out _))
            {
                entry.Text = string.Empty;
                entry.Focus();
                return;
            }
            
            var nextIdx = index + 1;

            // Auto submit if we're at the end
            if (nextIdx >= _entries.Count)
            {
                ViewModel?.OnLoginCommand.Execute(null);
                return;
            }
            
            _entries[nextIdx].Focus();
        }

        /// <summary>
        /// Compares by reference and returns -1 when the sender is not one of the boxes, which both
        /// handlers treat as nothing to do.
        /// </summary>
        private int FindEntriesIndex(OTPCustomEntry currentEntry)
        {
            for (var i = 0; i < _entries.Count; i++)
            {
                if (_entries[i] == currentEntry)
                {
                    return i;
                }
            }

            return -1;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only when InvalidCodeError becomes true; its reset to false on resume is
            // ignored.
            if (!nameof(ViewModel.InvalidCodeError).Equals(e.PropertyName) || !ViewModel.InvalidCodeError)
            {
                return;
            }
            
            // Set focus to first text entry
            Device.InvokeOnMainThreadAsync(() => FirstEntry.Focus());
        }

        private bool CheckPasted(string text)
        {
            if (string.IsNullOrWhiteSpace(text) 
                || _entries.Count != text.Length 
                || _pasteIsProcessing
                || ViewModel == null)
            {
                return false;
            }
            
            try
            {
                _pasteIsProcessing = true;
                
                // Process pasted text
                if (ViewModel.CodeStr.Equals(text) 
                    && !string.IsNullOrEmpty(ViewModel.FirstDigit) 
                    && !string.IsNullOrEmpty(ViewModel.SecondDigit) 
                    && !string.IsNullOrEmpty(ViewModel.ThirdDigit) 
                    && !string.IsNullOrEmpty(ViewModel.FourthDigit))
                {
                    // Nothing real changed, so skip.
                    return false;
                }
                
                // One character goes to each digit property in order before login runs; the
                // finally clears the guard even if the command throws.
                ViewModel.FirstDigit = text[0].ToString();
                ViewModel.SecondDigit = text[1].ToString();
                ViewModel.ThirdDigit = text[2].ToString();
                ViewModel.FourthDigit = text[3].ToString();
                ViewModel.OnLoginCommand.Execute(null);
            }
            finally
            {
                _pasteIsProcessing = false;
            }

            return true;
        }
    }
}
