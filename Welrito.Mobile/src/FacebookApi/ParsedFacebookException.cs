/*
 * Wraps an exception and tries to split its message, expected in a SERVER_ERROR form with code,
 * message and extra sections, into typed properties. Parsing never throws out of the constructor:
 * failures are logged and leave the properties null. ToString appends the parsed parts to the base
 * text.
 */
using NLog;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Welrito.Mobile.FacebookApi
{
    public class ParsedFacebookException : Exception
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The pattern is anchored at both ends, so the whole message must match, and the code
        /// group accepts digits only.
        /// </summary>
        private static readonly Regex Regex = new Regex(@"^SERVER_ERROR: \[code\] (\d+) \[message\]: (.*) \[extra\]: (.*)$");

        public int? FacebookErrorCode { get; }
        public string FacebookErrorMessage { get; }
        public string FacebookErrorExtra { get; }

        /// <summary>
        /// A null inner exception gives a null message, and all three properties stay null.
        /// </summary>
        public ParsedFacebookException(Exception exception) : base("facebook exception", exception)
        {
            var message = exception?.Message;

            try
            {
                if (message == null)
                {
                    return;
                }

                // Without the multiline option the anchored pattern matches at most once, and
                // SingleOrDefault yields null when it does not match.
                var match = Regex.Matches(message).SingleOrDefault();
                if (match != null)
                {
                    // A code too large for int fails TryParse and leaves FacebookErrorCode null.
                    if (int.TryParse(match.Groups[1].Value, out var code))
                    {
                        FacebookErrorCode = code;
                    }

                    var errorMessage = match.Groups[2].Value;
                    // Blank sections stay null rather than holding whitespace.
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        FacebookErrorMessage = errorMessage;
                    }

                    var extra = match.Groups[3].Value;
                    if (!string.IsNullOrWhiteSpace(extra))
                    {
                        FacebookErrorExtra = extra;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "failed to parse facebook error {0}", message);
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(FacebookErrorCode)}: {FacebookErrorCode}, {nameof(FacebookErrorMessage)}: {FacebookErrorMessage}, {nameof(FacebookErrorExtra)}: {FacebookErrorExtra}";
        }
    }
}
