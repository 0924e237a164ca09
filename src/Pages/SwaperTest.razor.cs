/*
 * Code-behind for the page routed at /SwaperTest. It holds only two injected services for the
 * page's markup: a localizer keyed to the Admin resource type and the app configuration.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Newtonsoft.Json.Linq;
using Blazored.LocalStorage;
using System.Linq.Expressions;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;
using Newtonsoft.Json;
using System.Dynamic;
using Microsoft.AspNetCore.SignalR.Client;
using System.Net.Http.Headers;
using Blazored.SessionStorage;
using Newtonsoft.Json.Converters;
using System.ComponentModel.Design;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Pages
{
    [Route("/SwaperTest")]
    public partial class SwaperTest : ComponentBase
    {
        /// <summary>
        /// Blazor's injector fills both properties after the component is constructed, so they
        /// cannot be used from a constructor.
        /// </summary>
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }
    }
}
