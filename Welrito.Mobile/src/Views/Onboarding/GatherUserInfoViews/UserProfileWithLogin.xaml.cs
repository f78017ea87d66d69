/*
 * Plays one timed sequence on this view: the party popper fades out while the title fades in, then
 * the title shrinks and slides to its resting place as the avatar section appears, and finally the
 * buttons fade in. Each step is a child of a single 6200 ms animation, placed by start and end
 * fractions of that length.
 */
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
	public partial class UserProfileWithLogin : Grid
	{
		public UserProfileWithLogin() => InitializeComponent();

		public void StartAnimation()
		{
			var animation = new Animation();

			StackLayout partyPopperStackLayout = PartyPopperStackLayout;
			Label labelTitle = LabelTitle;
			StackLayout buttonsWrapper = ButtonsWrapper;
			Grid avatarSection = AvatarSection;

			double scaleTitleStart = labelTitle.Scale;
			double standardTitleSize = labelTitle.FontSize;
			double normalFontSize = Application.Current.Resources.GetResource<double>("FontSizeNormal");
			// Scale is animated rather than font size; for example, a title of size 32 with a
			// normal size of 16 ends at scale 0.5, which matches normal text.
			double scaleTitleEnd = normalFontSize / standardTitleSize;

			double translateYStart = labelTitle.TranslationY;

			double partyPopperStackLayoutOpacityStart = partyPopperStackLayout.Opacity;
			var partyPopperStackLayoutOpacityAnimation = new Animation(v => partyPopperStackLayout.Opacity = v, partyPopperStackLayoutOpacityStart, 0,  finished:()=> partyPopperStackLayout.IsVisible = false);

			double labelTitleOpacityStart = labelTitle.Opacity;
			var labelTitleOpacityAnimation = new Animation(v => labelTitle.Opacity = v, labelTitleOpacityStart, 1);

			var labelTitleScaleAnimation = new Animation(v => labelTitle.Scale = v, scaleTitleStart, scaleTitleEnd);
			var labelTitleTranslationYAnimation = new Animation(v => labelTitle.TranslationY = v, translateYStart, 0);

			var avatarSectionFadeInAnimation = new Animation(v => avatarSection.Opacity = v, 0, 1);

			var buttonWrapperFadeInAnimation = new Animation(v =>
			{
				buttonsWrapper.Opacity = v;
			}, 0, 1, finished:() =>
			{
				// The buttons are enabled only after they are fully visible, so they can't be
				// tapped partway through the fade.
				buttonsWrapper.IsEnabled = true;
			});

			// First the party popper is fading out and the title is changing
			animation.Add(  0.317,  0.439,      partyPopperStackLayoutOpacityAnimation);
			animation.Add(  0.317,  0.439,      labelTitleOpacityAnimation);
			animation.Add(  0.67,  0.817,      labelTitleScaleAnimation);
			animation.Add(  0.67,  0.817,      labelTitleTranslationYAnimation);
			animation.Add(  0.67,  0.817,      avatarSectionFadeInAnimation);

			// As fractions of 6200 ms, 0.89 to 1 runs from about 5518 ms to the end.
			animation.Add(  0.89,  1,      buttonWrapperFadeInAnimation);

			animation.Commit(this, nameof(Animation), length: 6200);
		}
	}
}
