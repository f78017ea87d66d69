namespace Welrito.Mobile.Auth
{
	/// <summary>
	/// Holds the user's email and picture URL.
	/// </summary>
	public class FacebookUserInfo
	{
		public string Email { get; set; }
		public string PictureUrl { get; set; }
	}
}
