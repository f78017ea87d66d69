/*
 * Builds AppSettings by merging JSON files embedded as assembly resources, and caches one result
 * per platform root type. Shared defaults are found under this class's namespace and assembly. The
 * platform's own files are found under the given type's namespace and assembly and are merged on
 * top, so their values win. At each level, AppSettings.json is required, and
 * LocalDevOverrides/AppSettings.Development.json is optional and overrides it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile
{
	public class AppSettings
	{
		public FacebookSettings FacebookSettings { get; set; }

		public Auth0Settings Auth0Settings { get; set; }

		public string InstrumentGroupInternalName { get; set; }

		public string AppCenterToken { get; set; }

		public string ApplicationInsightsToken { get; set; }

		public string AmplitudeToken { get; set; }

		public string AppVersion { get; set; }

		public string AppName { get; set; }

		public string AppIdentifier { get; set; }
	}

	public class Auth0Settings
	{
		public string Domain { get; set; }

		public string ClientId { get; set; }

		public string Audience { get; set; }
	}

	public class FacebookSettings
	{
		public string AppId { get; set; }
		public string AppName { get; set; }
	}

	/// <summary>
	/// Application settings.
	/// </summary>
	public static class AppSettingsProvider
	{
		/// <summary>
		/// Arrays are combined as a union rather than replaced. A null in the overriding file
		/// replaces the existing value.
		/// </summary>
		private static readonly JsonMergeSettings JsonMergeSettings =
			new JsonMergeSettings {
				MergeArrayHandling = MergeArrayHandling.Union,
				MergeNullValueHandling = MergeNullValueHandling.Merge,
				};

		private static readonly IDictionary<Type, AppSettings> AppSettings = new Dictionary<Type, AppSettings>();

		public static AppSettings GetAppSettings(Type platformConfigurationRootType)
		{
			// The lock keeps concurrent callers from building or storing the same entry at the
			// same time. Later calls with the same type return the cached object.
			lock (AppSettings)
			{
				if (!AppSettings.TryGetValue(platformConfigurationRootType, out var settings))
				{
					var defaultSettingsObj = LoadAndCombineSettings(typeof(AppSettingsProvider));
					var appSettingsObj = LoadAndCombineSettings(platformConfigurationRootType);
					// The platform settings are merged after the defaults, so the platform values
					// take precedence.
					defaultSettingsObj.Merge(appSettingsObj, JsonMergeSettings);
					settings = defaultSettingsObj.ToObject<AppSettings>();

					AppSettings[platformConfigurationRootType] = settings;
				}

				return settings;
			}
		}

		private static JObject LoadAndCombineSettings(Type configurationRoot)
		{
			var resourceIdentifier = $"{configurationRoot.Namespace}.AppSettings.json";
			var resourceIdentifierForDevelopment =
				$"{configurationRoot.Namespace}.LocalDevOverrides.AppSettings.Development.json";

			var settingsObject1 = LoadSettingsFromJson(configurationRoot, resourceIdentifier, true);
			var settingsObject2 = LoadSettingsFromJson(configurationRoot, resourceIdentifierForDevelopment, false);
			settingsObject1.Merge(settingsObject2, JsonMergeSettings);
			return settingsObject1;
		}

		private static JObject LoadSettingsFromJson(Type configurationRoot, string resourceIdentifier, bool mandatory)
		{
			var assembly = configurationRoot.Assembly;

			using (var stream = assembly.GetManifestResourceStream(resourceIdentifier))
			{
				if (stream == null)
				{
					if (mandatory)
					{
						// Only a missing AppSettings.json is an error. A missing development file
						// becomes an empty object, which leaves the merge unchanged.
						throw new Exception("could not load AppSettings.json");
					}

					return new JObject();
				}

				using (var textReader = new StreamReader(stream))
				using (var reader = new JsonTextReader(textReader))
				{
					return JObject.Load(reader);
				}
			}
		}
	}
}
