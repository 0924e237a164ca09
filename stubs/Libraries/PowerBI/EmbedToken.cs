// Stand-in for Microsoft.PowerBI.Api.Models (not served here): the embed token the program reads.
namespace Microsoft.PowerBI.Api.Models
{
    public class EmbedToken
    {
        public string Token { get; set; }
    }
}
