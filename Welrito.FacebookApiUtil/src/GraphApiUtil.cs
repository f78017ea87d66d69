/*
 * Fetches a Graph API path over HTTPS and parses the body as JSON. It returns the object, or
 * throws FacebookQueryException built from the "error" member's message, type, code and trace id.
 */
using System;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace Welrito.FacebookApiUtil
{
    public static class GraphApiUtil
    {
        public static async Task<JObject> GetFromFacebookAsync(string query)
        {
            string url = $"https://graph.facebook.com/v3.1/{query}";
            using (HttpClient client = new HttpClient())
            using (Stream stream = await client.GetStreamAsync(url))
            using (StreamReader reader = new StreamReader(stream))
            using (JsonReader jsonReader = new JsonTextReader(reader))
            {
                JObject response = await JObject.LoadAsync(jsonReader);

                // The indexer returns null when the key is absent, so only bodies with an "error"
                // member throw.
                JToken errorObject = response["error"];

                if (errorObject != null)
                {
                    string errorMessage = errorObject["message"].Value<string>();
                    string errorType = errorObject["type"].Value<string>();
                    int errorCode = errorObject["code"].Value<int>();
                    string errorFacebookTraceId = errorObject["fbtrace_id"].Value<string>();
                    throw new FacebookQueryException(errorMessage, errorType, errorCode, errorFacebookTraceId);
                }

                return response;
            }
        }
    }
}
