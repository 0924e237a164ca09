/*
 * Page routed at /PowerEditor whose whole output is one instance of the PowerEditor component from
 * the Components namespace, opened and closed with no attributes, so everything the user sees
 * comes from that component.
 */
namespace B2BAdmin50.Pages
{
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::System;
    using global::System.Threading.Tasks;
    using B2BAdmin.Models;
    using B2BAdmin.ViewModels;
    using System.Net.Http;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using System.Text.Json;
    using System.Text.Encodings.Web;
    using B2BAdmin50.Models;
    using B2BAdmin50.Components;
    using B2BAdmin50.Localization;

    [global::Microsoft.AspNetCore.Components.RouteAttribute("/PowerEditor")]
    public class PowerEditor : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The fully qualified name selects the component in B2BAdmin50.Components rather than
            // this page class of the same name, which an unqualified name would resolve to here.
            __builder.OpenComponent<global::B2BAdmin50.Components.PowerEditor>(0);
            __builder.CloseComponent();
        }
        #pragma warning restore 1998

        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IStringLocalizer<Admin> Local { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IConfiguration Configuration { get; set; }
    }
}
