/*
 * View model for one score genre that exposes the genre and an image built from its URL. Equality
 * is defined by genre Id, so two instances for the same genre compare and hash as equal.
 */
using System;
using Prism.Mvvm;
using Welrito.Mobile.Model.Obsolete;
using Welrito.Mobile.ViewModel;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Scores
{
    public class ScoreCategoryViewModel : BaseViewModel
    {        
        public GenreModel Genre
        {
            get => GetValue<GenreModel>();
            set => SetValue(value);
        }

        public ImageSource ImageSource
        {
            get => GetValue<ImageSource>();
            set => SetValue(value);
        }

        public ScoreCategoryViewModel(GenreModel genre)
        {
            Genre = genre;
            // No image is set when the genre or its ImageUrl is null; a URL that is not absolute
            // makes the Uri constructor throw.
            if (Genre?.ImageUrl != null)
            {
                ImageSource = ImageSource.FromUri(new Uri(Genre?.ImageUrl));
            }
        }

        protected bool Equals(ScoreCategoryViewModel other)
        {
            return Equals(Genre?.Id, other.Genre?.Id);
        }

        public override int GetHashCode()
        {
            // Every instance with a null Genre hashes to 0, which matches Equals, since two null
            // Genre Ids compare equal.
            return Genre != null ? Genre.Id.GetHashCode() : 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((ScoreCategoryViewModel)obj);
        }
    }
}
