/*
 * Asynchronous app version check returning a bool, with a settable handler that receives two
 * strings and an Exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels._Helper.AppVersionChecker
{
	public interface IAppVersionManager
	{
		Action<string, string, Exception> ExceptionHandler { get; set; }

		Task<bool> CheckAppVersionAsync(bool ignore, CancellationToken cancellationToken);
	}
}
