/*
 * Returns new web-default JSON options per call: camelCase names, case-insensitive reads, quoted
 * numbers allowed.
 */
using System.Text.Json;

namespace B2BAdmin.ViewModels.Core
{
    public static class APIClient
    {
        public static JsonSerializerOptions getJsonOpt() => new JsonSerializerOptions(JsonSerializerDefaults.Web);
    }
}
