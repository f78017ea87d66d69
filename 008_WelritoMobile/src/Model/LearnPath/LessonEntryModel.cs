using System;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.LearnPath
{
    /// <summary>
    /// Base of all lesson entries. IsCompleted can be changed only by subclasses.
    /// </summary>
    public abstract class LessonEntryModel : BindableBase
    {
        private bool _isCompleted;

        private bool _isActive;

        private bool _isCurrent;

        public bool IsCompleted
        {
            get => _isCompleted;
            protected set => SetProperty(ref _isCompleted, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        /// <summary>
        /// Setting IsCurrent to true also activates the entry. Setting it to false leaves IsActive
        /// unchanged.
        /// </summary>
        public bool IsCurrent
        {
            get => _isCurrent;
            set
            {
                SetProperty(ref _isCurrent, value);
                if (value)
                {
                    IsActive = true;
                }
            }
        }

        /// <summary>
        /// Settable so that each subclass constructor can replace the title set before it; the last
        /// assignment wins.
        /// </summary>
        public string Title { get; set; }

        public string Description { get; }

        public int Ordinal { get; }

        public Guid Id { get; }

        public Guid LessonId { get; }

        public Guid InstrumentGroupId { get; }

        public string ImageThumbnail { get; }

        /// <summary>
        /// Entries without a result show zero stars; exercises override this.
        /// </summary>
        public virtual int NumberOfStars => 0;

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
