/*
 * A selectable score value for feedback. Value is fixed at construction, and IsSelected raises
 * PropertyChanged through SetProperty only when it actually flips.
 */
using Prism.Mvvm;

namespace Welrito.Mobile.Model.Feedback
{
    public class FeedbackScoreModel : BindableBase
    {
        private bool _isSelected;

        public int Value { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public FeedbackScoreModel(int value, bool isSelected = false)
        {
            Value = value;
            IsSelected = isSelected;
        }
    }
}
