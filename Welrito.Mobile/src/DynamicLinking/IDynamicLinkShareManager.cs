/*
 * Contract for sending an invite link with a given title and text.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using System.Threading.Tasks;

namespace Welrito.Mobile.DynamicLinking
{
    public interface IDynamicLinkShareManager
    {
        Task SendInviteLinkAsync(string title, string text);
    }
}
