// Stand-in for Blazored.SessionStorage (not served here): the members the program calls, over the browser's sessionStorage.
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazored.SessionStorage
{
    public interface ISessionStorageService
    {
        ValueTask<T> GetItemAsync<T>(string key);
        ValueTask SetItemAsync<T>(string key, T data);
        ValueTask ClearAsync();
    }

    public class SessionStorageService : ISessionStorageService
    {
        private readonly IJSRuntime _js;

        public SessionStorageService(IJSRuntime js) => _js = js;

        public async ValueTask<T> GetItemAsync<T>(string key)
        {
            var json = await _js.InvokeAsync<string>("sessionStorage.getItem", key);
            if (string.IsNullOrEmpty(json))
                return default;
            try
            {
                return JsonSerializer.Deserialize<T>(json);
            }
            catch (JsonException) when (typeof(T) == typeof(string))
            {
                // A plain string stored by other code (not JSON) is returned as it is.
                return (T)(object)json;
            }
        }

        /// <summary>
        /// Unlike Blazored.SessionStorage, which throws ArgumentNullException for an empty key and
        /// raises Changing and Changed events, this stub does neither.
        /// </summary>
        public ValueTask SetItemAsync<T>(string key, T data) =>
            _js.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(data));

        public ValueTask ClearAsync() => _js.InvokeVoidAsync("sessionStorage.clear");
    }

    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazoredSessionStorage(this IServiceCollection services) =>
            services.AddScoped<ISessionStorageService, SessionStorageService>();
    }
}
