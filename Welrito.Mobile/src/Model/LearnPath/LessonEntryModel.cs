/*
 * A bindable base for one row of a lesson on the learn path. It holds identity fields copied from
 * the server entry and three state flags: IsCompleted, which only subclasses set; IsActive; and
 * IsCurrent, which also switches IsActive on. The icon properties are computed from those flags
 * and from application resources. OnPropertyChanged re-announces them when IsCurrent or
 * IsCompleted changes, so bound rows redraw.
 */
using System;
using System.ComponentModel;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath
{
    public abstract class LessonEntryModel : BindableBase
    {
        private bool _isCompleted;

        private bool _isActive;

        private bool _isCurrent;

        public bool IsCompleted
        {
            get => _isCompleted;
            // The protected setter means only subclass result handling marks an entry completed.
            protected set => SetProperty(ref _isCompleted, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public bool IsCurrent
        {
            get => _isCurrent;
            set
            {
                // SetProperty raises the IsCurrent notification, and through it the icon
                // refreshes, before IsActive is touched.
                SetProperty(ref _isCurrent, value);
                // Setting true also activates the entry, while setting false leaves IsActive as it
                // was.
                if (value)
                {
                    IsActive = true;
                }
            }
        }

        /// <summary>
        /// This constructor leaves Title null, and subclass constructors fill it in afterwards
        /// through this setter.
        /// </summary>
        public string Title { get; set; }

        public string Description { get; }

        public int Ordinal { get; }

        public Guid Id { get; }

        public Guid LessonId { get; }

        public Guid InstrumentGroupId { get; }

        public string ImageThumbnail { get; }

        /// <summary>
        /// Zero unless a subclass derives stars from a result.
        /// </summary>
        public virtual int NumberOfStars => 0;

        /// <summary>
        /// The row's left icon; entries without their own icon show none.
        /// </summary>
        public virtual ImageSource LeftSideIconSource => null;

        /// <summary>
        /// White on the highlighted current row, dark otherwise.
        /// </summary>
        public Color LeftSideIconColor => IsCurrent ? Color.White : Application.Current.Resources.GetResource<Color>("ColorMartinique");

        /// <summary>
        /// The glyph on the right: a check circle once completed, an empty circle before.
        /// </summary>
        public virtual string RightSideIcon => Application.Current.Resources.GetResource<string>(IsCompleted ? "fa-check-circle" : "fa-circle");

        /// <summary>
        /// Resolved from application resources on every read, so it follows IsCompleted.
        /// </summary>
        public virtual Color RightSideIconColor => Application.Current.Resources.GetResource<Color>(IsCompleted ? "ColorViolet" : "ColorPigeonPostGray");

        /// <summary>
        /// Colours replaced in the right icon's SVG; none by default.
        /// </summary>
        public virtual System.Collections.Generic.Dictionary<string, string> RightSideIconReplaceStringMap => null;

        /// <summary>
        /// The icons follow IsCurrent and IsCompleted.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // The base call comes first, so the original property's notification is raised before
            // the derived ones.
            base.OnPropertyChanged(args);
            // The derived icon properties have no setters, so without these extra notifications
            // bindings would keep showing stale icons.
            if (args.PropertyName == nameof(IsCurrent))
            {
                RaisePropertyChanged(nameof(LeftSideIconColor));
                RaisePropertyChanged(nameof(LeftSideIconSource));
                RaisePropertyChanged(nameof(RightSideIconReplaceStringMap));
            }
            else if (args.PropertyName == nameof(IsCompleted))
            {
                RaisePropertyChanged(nameof(RightSideIcon));
                RaisePropertyChanged(nameof(RightSideIconColor));
            }
        }

        /// <summary>
        /// The server entry's name becomes Description, and the instrument group id comes from the
        /// caller, not from the server entry.
        /// </summary>
        public LessonEntryModel(ClientLessonEntry lessonEntryFromWeb, Guid instrumentGroupId)
        {
            Ordinal = lessonEntryFromWeb.Ordinal;
            Id = lessonEntryFromWeb.Id;
            LessonId = lessonEntryFromWeb.LessonId;
            InstrumentGroupId = instrumentGroupId;
            ImageThumbnail = lessonEntryFromWeb.LocalizedImageUrl;
            Description = lessonEntryFromWeb.LocalizedName;
        }
    }
}
