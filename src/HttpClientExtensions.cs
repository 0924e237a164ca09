/*
 * Adds token-taking overloads of common HttpClient calls. Each builds a fresh request through
 * Request, which sets a Bearer Authorization header only when the token is non-empty, so a null or
 * empty token sends the request without credentials. The reading helpers check the status and
 * dispose the response, while the others hand the raw response back.
 */
namespace B2BAdmin50
{
    #region using

    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.Http.Json;
    using System.Text;
    using System.Threading.Tasks;
    #endregion

    /// <summary>
    /// HttpClient calls that carry the user's access token as the Authorization header.
    /// </summary>
    public static class HttpClientExtensions
    {
        public static async Task<T> GetFromJsonAsync<T>(this HttpClient http, string requestUri, string token)
        {
            // The response is disposed after reading; a non-success status throws
            // HttpRequestException before any JSON is read.
            using var response = await http.SendAsync(Request(HttpMethod.Get, requestUri, token, null));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<T>();
        }

        /// <summary>
        /// Returns the response unchecked; the caller must test the status and dispose it.
        /// </summary>
        public static Task<HttpResponseMessage> GetAsync(this HttpClient http, string requestUri, string token) =>
            http.SendAsync(Request(HttpMethod.Get, requestUri, token, null));

        public static async Task<string> GetStringAsync(this HttpClient http, string requestUri, string token)
        {
            // Resolves to the token overload above, not to HttpClient's own GetAsync.
            using var response = await http.GetAsync(requestUri, token);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient http, string requestUri, T value, string token) =>
            http.SendAsync(Request(HttpMethod.Post, requestUri, token, JsonContent.Create(value)));

        public static Task<HttpResponseMessage> PutAsJsonAsync<T>(this HttpClient http, string requestUri, T value, string token) =>
            http.SendAsync(Request(HttpMethod.Put, requestUri, token, JsonContent.Create(value)));

        public static Task<HttpResponseMessage> PostAsync(this HttpClient http, string requestUri, HttpContent content, string token) =>
            http.SendAsync(Request(HttpMethod.Post, requestUri, token, content));

        /// <summary>
        /// Wraps already-serialized JSON text as UTF-8 application/json content and reuses the
        /// HttpContent overload.
        /// </summary>
        public static Task<HttpResponseMessage> PostAsync(this HttpClient http, string requestUri, string json, string token) =>
            http.PostAsync(requestUri, new StringContent(json, Encoding.UTF8, "application/json"), token);

        public static Task<HttpResponseMessage> DeleteAsync(this HttpClient http, string requestUri, string token) =>
            http.SendAsync(Request(HttpMethod.Delete, requestUri, token, null));

        private static HttpRequestMessage Request(HttpMethod method, string requestUri, string token, HttpContent content)
        {
            // A new message is needed per call because an HttpRequestMessage can be sent only
            // once.
            var request = new HttpRequestMessage(method, requestUri) { Content = content };
            if (!string.IsNullOrEmpty(token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return request;
        }
    }
}
