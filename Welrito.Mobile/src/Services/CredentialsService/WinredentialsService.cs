/*
 * Declares an abstract ICredentialsService implementation that adds no members of its own.
 */
using System.Security.Cryptography;

namespace Welrito.Mobile.Services.CredentialsService
{
    public abstract class WinredentialsService : ICredentialsService
	{
	}
}
