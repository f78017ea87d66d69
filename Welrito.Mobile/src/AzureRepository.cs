/*
 * Uses a JSON web API both as a read/write repository and as the configuration source. Each model
 * type maps to an API path by its full type name. Every data call first gets a fresh client from
 * AuthenticateClient, which requests a bearer token with a password grant. That client is stored
 * as the shared _client and the request is sent on it. Calls block on their responses, so the
 * tasks they return are already finished. Update, InsertAll, Delete, DeleteAll and Query throw
 * NotSupportedException.
 */
using Newtonsoft.Json;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using SQLite.Net;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Welrito.Mobile
{
    public class AzureRepository : IRepository, IConfiguration
    {
        private string _url;
        private HttpClient _client;
        /// <summary>
        /// Keys are full type names, so only the types listed here can be sent or fetched; any
        /// other type makes the lookup throw KeyNotFoundException. Paths are appended to _url, e.g.
        /// Process gives &lt;_url&gt;/processes.
        /// </summary>
        private Dictionary<string, string> _urlMapping;
        /// <summary>
        /// Empty means no token yet; Authorize requests a token only while this is empty.
        /// </summary>
        private string _accessToken = "";
        /// <summary>
        /// Guards the token check and request in Authorize so that concurrent callers do not both
        /// fetch a token.
        /// </summary>
        private object _lockToken;

        public AzureRepository()
        {
            _url = "https://survey-api.example/api";
            _client = new HttpClient();
            _client.BaseAddress = new Uri(_url);
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            _urlMapping = new Dictionary<string, string>();
            _urlMapping.Add(typeof(ProcessRecord).FullName, "/processrecords");
            _urlMapping.Add(typeof(Process).FullName, "/processes");
            _urlMapping.Add(typeof(Config).FullName, "/configuration");
            _urlMapping.Add(typeof(Gallavio).FullName, "/gallavio");
            _urlMapping.Add(typeof(UIValues).FullName, "/uivalues");
            _urlMapping.Add(typeof(Activity).FullName, "/acitivities");
            _urlMapping.Add(typeof(ProcessRecordExtension).FullName, "/processrecordextension");

            _lockToken = new object();
        }

        public void Authorize()
        {
            lock (_lockToken)
            {
                try
                {
                    // A token request with a non-success status leaves this empty, so the next
                    // call tries again.
                    if (string.IsNullOrEmpty(_accessToken) || _accessToken == "" || _accessToken.Length == 0)
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            client.BaseAddress = new Uri("https://survey-api.example");

                            var content = new FormUrlEncodedContent(new[]
                            {
                        new KeyValuePair<string, string>("grant_type", "password"),
                        new KeyValuePair<string, string>("username", "app.user@mail.example"),
                        new KeyValuePair<string, string>("password", "<PASSWORD>")
                    });
                            var queryResult = client.PostAsync("/oauth/token", content).Result;

                            if (queryResult.IsSuccessStatusCode)
                            {
                                var jsonIn = queryResult.Content.ReadAsStringAsync().Result;
                                var vals = JsonConvert.DeserializeObject<Token>(jsonIn);
                                _accessToken = vals.access_token;
                                // The token goes onto the shared _client. The data methods replace
                                // _client through AuthenticateClient, so this header lasts only
                                // until the next such call.
                                _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _accessToken);
                            }
                        }
                    }
                }
                catch (Exception)
                {                  
                    // Resetting here makes the next Authorize call request a token again.
                    _accessToken = string.Empty;
                }
            }
        }

        /// <summary>
        /// Builds a new client on every call and returns it in all cases. If the token request
        /// fails or throws, the client has no Authorization header, and later requests go out
        /// without one.
        /// </summary>
        private HttpClient AuthenticateClient()
        {
            HttpClient client = new HttpClient();

            try {
                
                // This base address serves only the token path; data calls pass absolute URLs
                // built from _url.
                client.BaseAddress = new Uri("https://survey-api.example");

                var content = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("grant_type", "password"),
                        new KeyValuePair<string, string>("username", "app.user@mail.example"),
                        new KeyValuePair<string, string>("password", "<PASSWORD>")
                    });
                var queryResult = client.PostAsync("/oauth/token", content).GetAwaiter().GetResult();

                if (queryResult.IsSuccessStatusCode)
                {
                    var jsonIn = queryResult.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    var vals = JsonConvert.DeserializeObject<Token>(jsonIn);
                    var token = vals.access_token;
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                }

                return client;
            }
            catch(Exception e)
            {
                return client;
            }
           
        }

        public Task Update<T>(T item)
        {
            throw new NotSupportedException();
        }

        public async Task Insert<T>(T item)
        {
            // Replaces the shared client with a freshly authenticated one before each request.
            _client = AuthenticateClient();

                if (_client != null)
                {
                    var str = new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");

                    var url = _url + _urlMapping[typeof(T).FullName];
                    // The response is not inspected; only exceptions from sending reach the
                    // caller, through the returned task.
                    _client.PostAsync(url, str).GetAwaiter().GetResult();
                }
        }

        public Task InsertAll<T>(List<T> items)
        {
            throw new NotSupportedException();
        }

        public async Task InsertAllOrUpdate<T>(List<T> items)
        {
            _client = AuthenticateClient();

                if (_client != null)
                {
                    // The whole list is posted as one JSON array in a single request.
                    var str = new StringContent(JsonConvert.SerializeObject(items), Encoding.UTF8, "application/json");
                try
                {
                    _client.PostAsync(_url + _urlMapping[typeof(T).FullName], str).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Builds &lt;_url&gt;&lt;path&gt;/&lt;id&gt;, e.g. Process with id 5 gives
        /// &lt;_url&gt;/processes/5. Returns default(T) on a non-success status, on an unmapped
        /// type, or on any exception.
        /// </summary>
        public async Task<T> Get<T>(int id)
        {
            try { 
                _client = AuthenticateClient();

                if (_client != null)
                {
                    var url = _url + _urlMapping[typeof(T).FullName] + "/" + id;
                    var queryResult = _client.GetAsync(url).GetAwaiter().GetResult();

                    if (queryResult.IsSuccessStatusCode)
                    {
                        string jsonIn = queryResult.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        return JsonConvert.DeserializeObject<T>(jsonIn);
                    }

                    return default(T);
                }

                return default(T);
            }
            catch(Exception e)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Unlike Get, a non-success status gives an empty list, while exceptions, including the
        /// one for an unmapped type, reach the caller.
        /// </summary>
        public async Task<List<T>> GetAll<T>() where T : class
        {
            try
            {
                _client = AuthenticateClient();

                if (_client != null)
                {
                    var queryResult = _client.GetAsync(_url + _urlMapping[typeof(T).FullName]).GetAwaiter().GetResult();

                    if (queryResult.IsSuccessStatusCode)
                    {
                        string jsonIn = queryResult.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        return JsonConvert.DeserializeObject<List<T>>(jsonIn);
                    }

                    return new List<T>();
                }
                else
                {
                    return new List<T>();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public Task Delete<T>(T item)
        {
            throw new NotSupportedException();
        }

        public List<T> Query<T>(string query, params object[] args) where T : class
        {
            throw new NotSupportedException();
        }

        public Task DeleteAll<T>()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Appends query as a path segment of the configuration endpoint; AppContainer passes the
        /// device id. Returning null on every failure lets LoadConfig fall back to the local
        /// copies.
        /// </summary>
        public async Task<Config> GetConfig(string query)
        {
            try
            {
                _client = AuthenticateClient();

                if (_client != null)
                {
                    var queryResult = _client.GetAsync(_url + _urlMapping[typeof(Config).FullName] + "/" + query).GetAwaiter().GetResult();

                    if (queryResult.IsSuccessStatusCode)
                    {
                        string jsonIn = queryResult.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        return JsonConvert.DeserializeObject<Config>(jsonIn);
                    }

                    return null;
                }

                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
