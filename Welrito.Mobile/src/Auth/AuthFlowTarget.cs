namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// Tells the pages after login selection where an auth flow came from and where to go once
    /// authentication succeeds.
    /// </summary>
    public enum AuthFlowTarget
    {
        /// <summary>
        /// Null flow target.
        /// If this is set, all subsequent pages should
        /// ignore this flow for authentication.
        /// Instead, the second page with this flow target
        /// will deprecate the authFlowTarget query parameter
        /// and processAuthentication.
        ///
        /// This will allow for easier handling of the case where
        /// a problem will preclude re-navigating to an earlier processing
        /// page, leaving the user stuck and without a chance to retry
        /// authentication from the PreRootTabPage by returning to the
        /// LoginSelectPage and clicking Facebook/Apple, etc.
        /// </summary>
        None = 0,

        /// <summary>
        ///Login flow target.
        /// Used for indicating that a navigation is part of an
        /// authentication flow for assigning to an existing
        /// identity account. This will typically be used
        /// to decide where to redirect the user upon successful
        /// authentication.
        ///
        /// For instance, if the user tries to access some
        /// in-app Purchase and is not logged in, the user
        /// might be navigated to the login selection page.
        /// If the user selects Facebook/Google etc. and
        /// this target is used, the PreRootTabPage
        /// will know to navigate to the original In-APP purchase
        /// page or wherever.
        /// </summary>
        Login,

        /// <summary>
        ///
        /// Registration flow target.
        /// This is used for indicating that a navigation is part of an
        /// authetication flow for unassigning a current
        /// identity and assigning it to a new account. This will typically be used
        /// to decide where to redirect the user upon successful
        /// authentication.
        ///
        /// For instance, if the user is in an account-less state, and attempts to go to
        /// account settings, the user might be put through a "Register" flow,
        /// and upon successful registration, the user will then land on the
        /// account settings page.
        /// </summary>
        Register,

        /// <summary>
        /// Indicates that the user desires
        /// Registration with an email and wishes to
        /// continue on a user flow to SignUpPage
        /// </summary>
        RegisterWithEmail,

        /// <summary>
        /// "Actions" for the LoginSelectPage
        /// </summary>
        Facebook,
        /// <summary>
        /// Further actions for the login selection page.
        /// </summary>
        Apple,
        GoBack,
        Help,
    }
}
