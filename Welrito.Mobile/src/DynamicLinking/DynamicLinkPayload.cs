/*
 * Bundles a landing page with a string-keyed parameter map; both properties are get-only, so they
 * are fixed once the constructor has run.
 */
using Welrito.Common;
using System.Collections.Generic;

namespace Welrito.Mobile.DynamicLinking
{
    public class DynamicLinkPayload
    {
        public string LandingPage
        {
            get;
        }

        public IDictionary<string, string> Parameters
        {
            get;
        }

        public DynamicLinkPayload(string landingPage, IDictionary<string, string> parameters)
        {
            // Each argument goes through CheckNonNull before being stored.
            LandingPage = landingPage.CheckNonNull(nameof(landingPage));
            Parameters = parameters.CheckNonNull(nameof(parameters));
        }
    }
}
