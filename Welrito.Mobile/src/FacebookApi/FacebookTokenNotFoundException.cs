/*
 * Thrown when neither the identity info nor the persisted fallback supplies a Facebook access
 * token.
 */
using System;

namespace Welrito.Mobile.FacebookApi
{
    public class FacebookTokenNotFoundException : Exception
    {
        public FacebookTokenNotFoundException() :
            base("No facebook auth token found. Maybe RequestUserFriendsPermissionAsync was not called prior to this one?")
        {
            
        }
    }
}
