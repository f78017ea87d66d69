/*
 * Bindable data for one onboarding page that gathers user details: a title, subtitle, page
 * position and a list of instrument groups.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Welrito.Mobile.Model.Onboarding
{
    public class GatherUserInfoPageModel : BindableBase
    {
        private ObservableCollection<InstrumentGroupModel> _instruments;

        public ObservableCollection<InstrumentGroupModel> Instruments
        {
            get => _instruments;
            set => SetProperty(ref _instruments, value);
        }

        private string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Position and SubTitle are plain properties and raise no change notification, unlike
        /// Instruments and Title.
        /// </summary>
        public int Position { get; set; }

        public string SubTitle { get; set; }
    }
}
