using System.Text.RegularExpressions;

namespace Welrito.Mobile.Helper
{
    /// <summary>
    /// Checks the form of an e-mail address: one @, a local part and a domain with a dot, no spaces.
    /// </summary>
    public class EmailValidator
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        public bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && EmailRegex.IsMatch(email.Trim());
        }
    }
}
