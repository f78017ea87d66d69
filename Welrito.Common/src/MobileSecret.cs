/*
 * Holds two string constants, a header key marked Obsolete and a secret value.
 */
using System;

namespace Welrito.Common
{
    public static class MobileSecret
    {
        [Obsolete("remove once api version 2.1 is removed")]
        public const string SecretHeaderKey = "taltatra-MobileSecret";
        public const string Secret = "YOUR_MOBILE_SECRET";
    }
}
