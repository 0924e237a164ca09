// Stand-in for the Syncfusion.Blazor root namespace: adaptor and operator enums, the request shape, localizer and service registration.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor
{
    /// <summary>
    /// The real Syncfusion Adaptors enum has more members, JsonAdaptor among them.
    /// </summary>
    public enum Adaptors { ODataV4Adaptor, UrlAdaptor, WebApiAdaptor }

    public enum Operator { Contains }

    public class DataManagerRequest
    {
        public bool RequiresCounts { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public List<WhereFilter> Where { get; set; } = new List<WhereFilter>();
        public List<Sort> Sorted { get; set; } = new List<Sort>();
        public List<string> Select { get; set; } = new List<string>();
        public Dictionary<string, object> Params { get; set; } = new Dictionary<string, object>();
    }

    public interface ISyncfusionStringLocalizer
    {
        string GetText(string key);
        System.Resources.ResourceManager ResourceManager { get; }
    }

    public class GlobalOptions
    {
        public bool IgnoreScriptIsolation { get; set; }
    }

    public static class SyncfusionBlazorExtensions
    {
        public static IServiceCollection AddSyncfusionBlazor(this IServiceCollection services, Action<GlobalOptions> configure = null)
        {
            var options = new GlobalOptions();
            configure?.Invoke(options);
            // Only the options object is registered here; the real method also adds Syncfusion's
            // own services.
            services.AddSingleton(options);
            return services;
        }
    }
}
