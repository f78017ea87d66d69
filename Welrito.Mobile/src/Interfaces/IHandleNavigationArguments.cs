/*
 * Obsolete contract for receiving navigation parameters as a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.Interfaces
{
	[Obsolete("HandleNavigationArguments")]
	public interface IHandleNavigationArguments
	{
		void OnNavigating(IDictionary<string, object> navigationParams);
	}
}
