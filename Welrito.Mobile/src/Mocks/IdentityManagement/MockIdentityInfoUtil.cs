/*
 * Builds canned IdentityInfo values so mock auth code can return a logged-in or a failed identity
 * without contacting any service; the success flag picks the shape.
 */
using System;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.Mocks.IdentityManagement
{
    public class MockIdentityInfoUtil
    {
        public static IdentityInfo CreateMockInfo(bool success)
        {
            if (success)
            {
                // Success shape has no error, Valid set and a filled UserInfo whose UpdatedAt is
                // read from local time on each call, so two results differ in that field.
                return new IdentityInfo
                {
                    IsError = false,
                    Valid = true,
                    ErrorMessage = null,
                    Username = "testuser",
                    UserInfo = new UserInfo
                    {
                        Id = "testuserid",
                        Nickname = "testuser",
                        Email = "testuser@example.org",
                        EmailVerified = true,
                        Picture = new Uri("https://upload.wikimedia.org/wikipedia/commons/thumb/6/68/Lysets_tøven.jpg/320px-Lysets_tøven.jpg"),
                        UpdatedAt = DateTime.Now
                    }
                };
            }
            else
            {
                // Failure shape leaves UserInfo unset and Username null, so callers must check
                // IsError or Valid before reading user fields.
                return new IdentityInfo
                {
                    IsError = true,
                    Valid = false,
                    ErrorMessage = "test error occured",
                    Username = null
                };
            }
        }
    }
}
