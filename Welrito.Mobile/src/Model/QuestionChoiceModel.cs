using Prism.Mvvm;
using Welrito.Mobile.Ordinal;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// One answer of a single-choice question: the text shown, the value tracked, whether it is the
    /// chosen one, and its position as shown.
    /// </summary>
    public class QuestionChoiceModel : BindableBase, IHasOrdinal
    {
        private bool _selected;

        public string Name { get; set; }

        public string Value { get; set; }

        public int Ordinal { get; set; }

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }
    }
}
