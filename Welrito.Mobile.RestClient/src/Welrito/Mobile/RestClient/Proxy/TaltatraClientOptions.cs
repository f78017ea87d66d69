#nullable disable

using System;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy
{
	/// <summary> Client options for TaltatraClient. </summary>
	public partial class TaltatraClientOptions : ClientOptions
	{
		/// <summary>
		/// The constructor's default version comes from this constant, so new callers pick up
		/// whatever it names.
		/// </summary>
		private const ServiceVersion LatestVersion = ServiceVersion.Vv3_0;

		/// <summary> The version of the service to use. </summary>
		public enum ServiceVersion
		{
			/// <summary> Service version &quot;v3.0&quot;. </summary>
			Vv3_0 = 1,
			/// <summary> Service version &quot;v3.9&quot;. </summary>
			Vv3_9 = 2
		}

		/// <summary>
		/// Version holds the wire string chosen in the constructor, not the enum value.
		/// </summary>
		internal string Version { get; }

		/// <summary> Initializes new instance of TaltatraClientOptions. </summary>
		/// <param name="version"> The version of the service to use. </param>
		public TaltatraClientOptions(ServiceVersion version = TaltatraClientOptions.LatestVersion)
		{
			// Only mapped enum values are accepted. Casting any other integer to ServiceVersion
			// throws NotSupportedException here instead of producing an unknown version string.
			Version = version switch
			{
				ServiceVersion.Vv3_0 => "v3.0",
				ServiceVersion.Vv3_9 => "v3.9",
				_ => throw new NotSupportedException()
			};
		}
	}
}
