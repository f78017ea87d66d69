/*
 * Builds the crash report attachment that AppCenter asks for when it sends an error report.
 * Configure installs the nested provider's method as the callback. The method waits for the
 * supplied identity loader, reads the device model and OS version through the enclosing facade's
 * injected providers, and returns a single "userinfo.json" text attachment. If identity loading
 * fails, the report still goes out with placeholder values.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AppCenter.Crashes;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.AppCenterFacade;

public partial class ProductionAppCenterFacade
{
    private sealed class ErrorAttachmentsProvider
    {
        public Func<Task<IdentityInfo?>> identityInfoProvider;
        public ProductionAppCenterFacade facade;

        internal IEnumerable<ErrorAttachmentLog> GetErrorAttachments(ErrorReport report)
        {
            IdentityInfo? identityInfo;
            try
            {
                // Wait blocks the calling thread until the loader finishes, because the callback
                // must return synchronously. A failed task surfaces here wrapped in an
                // AggregateException, which the catch below still handles.
                Task<IdentityInfo?> t = this.identityInfoProvider();
                t.Wait();
                identityInfo = t.Result;
            }
            catch (Exception e)
            {
                identityInfo = null;
                ProductionAppCenterFacade.Logger.Error(e, "failed to load identityInfo for crash reporting");
            }

            // The placeholders keep every key present in the attachment even when no user is
            // signed in or loading failed.
            string userId = identityInfo?.UserInfo?.Id ?? "<nouserid>";
            string userEmail = identityInfo?.UserInfo?.Email ?? "<nouseremail>";
            string modelIdentifier = this.facade._cpuFallbackManager?.GetModelIdentifier() ?? "<nomodelidentifier>";
            // This stays null when no OS version is known, and the JsonObject then writes it as a
            // JSON null.
            string? detailedOsVersion = this.facade._operatingSystemVersionProvider?.DetailedOperationSystemVersionString;

            try
            {
                JsonObject json = new()
                {
                    { "userid", userId },
                    { "useremail", userEmail },
                    { "modelidentifier", modelIdentifier },
                    { "detailedosversion", detailedOsVersion },
                    { "technology", "maui" }
                };
                ErrorAttachmentLog log =
                    ErrorAttachmentLog.AttachmentWithText(json.ToJsonString(new JsonSerializerOptions
                        { WriteIndented = true }), "userinfo.json");
                return new[] { log };
            }
            catch (NullReferenceException e) // I saw a strange bug where the json writer somehow stopped working.
            {
                ProductionAppCenterFacade.Logger.Error(e,
                    "JsonWriter got an error so we pass an concatenated ErrorAttachmentLog");
                // This hand-built JSON carries the same keys as above except "detailedosversion",
                // so it does not rely on the JSON writer that just threw.
                string stringJson = "{\n\"userid\":\"" + userId + "\",\n\"useremail\":\"" + userEmail +
                                    "\",\n\"modelidentifier\":\"" + modelIdentifier +
                                    "\",\n\"technology\":\"maui\"\n}";
                ErrorAttachmentLog log = ErrorAttachmentLog.AttachmentWithText(stringJson, "userinfo.json");
                return [log];
            }
        }
    }
}
