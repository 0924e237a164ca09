/*
 * Wraps an access token result. When a token is present, it keeps the raw value and a bearer
 * Authorization header; otherwise TokenString stays null and HeaderData stays empty.
 */
namespace B2BAdmin50.Helpers
{
    using System.Collections.Generic;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

    public class TokenProvider
    {

        public string TokenString { get; set; }
        public Dictionary<string, string> HeaderData { get; set; } = new Dictionary<string, string>();
         

        public TokenProvider(AccessTokenResult Token)
        {

            if (Token.TryGetToken(out var token))
            {
                TokenString = token.Value;
                HeaderData.Add("Authorization", $"bearer {TokenString}");
            }


        }
    }

}
