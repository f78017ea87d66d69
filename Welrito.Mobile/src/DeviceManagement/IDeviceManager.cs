/*
 * Supplies this installation's id asynchronously; the result is nullable.
 */
using System;
using System.Threading.Tasks;

namespace Welrito.Mobile.DeviceManagement
{
	public interface IDeviceManager
	{
		Task<Guid?> GetInstallationIdAsync();
	}
}
