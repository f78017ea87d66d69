/*
 * Obsolete contract exposing a settable activity flag.
 */
using System;

namespace Welrito.Mobile.Interfaces.UI
{
	[Obsolete("HasActiveIndicator")]
	public interface IHasActiveIndicator
	{
		bool IsActive { get; set; }
	}
}
