/*
 * Mutable wrapper around one SAS token string, shareable by reference.
 */
namespace Welrito.Mobile.Auth
{
    public class SasTokenHolder
    {
        public string SasToken { get; set; }
    }
}
