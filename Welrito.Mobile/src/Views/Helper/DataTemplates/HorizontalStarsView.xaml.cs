/*
 * Shows up to three rank stars for a bound AccomplishmentModel: on each binding-context change
 * every star is hidden first, then the ones matching the model's InternalName are shown, so a
 * reused template never keeps stars from its previous item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Model;

namespace Welrito.Mobile.Views.Helper.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalStarsView : Grid
    {
        public HorizontalStarsView()
        {
            InitializeComponent();
        }
        


        private void RatingsGrid_BindingContextChanged(object sender, EventArgs e)
        {
            ClearStars();
            if (this.BindingContext is AccomplishmentModel model)
            {
                // Lowercasing makes the match case-insensitive; a null name becomes "unknown",
                // which matches no case and leaves all stars hidden.
                SetStars(model.InternalName?.ToLowerInvariant() ?? "unknown");
            }
        }

        private void SetStars(string accomplishmentName)
        {
            // Stars are cumulative: "gold" shows all three, "silver" shows two, and any other name
            // shows none.
            switch (accomplishmentName)
            {
                case "bronze":
                    BronzePlaceStar.IsVisible = true;
                    break;
                case "silver":
                    SilverPlaceStar.IsVisible = true;
                    BronzePlaceStar.IsVisible = true;
                    break;
                case "gold":
                    SilverPlaceStar.IsVisible = true;
                    BronzePlaceStar.IsVisible = true;
                    GoldPlaceStar.IsVisible = true;
                    break;
            }
        }
        private void ClearStars()
        {
            BronzePlaceStar.IsVisible = false;
            SilverPlaceStar.IsVisible = false;
            GoldPlaceStar.IsVisible = false;
        }

    }
}
