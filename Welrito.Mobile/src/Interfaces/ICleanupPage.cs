/*
 * Obsolete contract with a single Cleanup method.
 */
using System;

namespace Welrito.Mobile.Interfaces
{
	[Obsolete("CleanupPage")]
	public interface ICleanupPage
	{
		void Cleanup();
	}
}
