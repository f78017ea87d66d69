namespace Welrito.Mobile.AppSettings
{
    /// <summary>
    /// The Auth0 tenant the app signs in with.
    /// </summary>
    public class Auth0Settings
    {
        public string Domain { get; set; }

        public string ClientId { get; set; }

        public string Audience { get; set; }

        public string RedirectUri { get; set; }
    }
}
