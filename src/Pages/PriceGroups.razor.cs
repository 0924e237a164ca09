/*
 * Component whose render tree is empty, so it adds no markup wherever it is placed; it carries no
 * route attribute, so the router never reaches it by URL.
 */
namespace B2BAdmin50.Pages
{
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::System;
    using global::System.Threading.Tasks;
    using B2BAdmin.Models;
    using System.Net.Http;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using System.Text.Json;
    using System.Text.Encodings.Web;
    using B2BAdmin50.Localization;

    public class PriceGroups : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
        #pragma warning restore 1998

        /// <summary>
        /// The framework injects the localizer and configuration when it creates the component,
        /// before any lifecycle method runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IStringLocalizer<Admin> Local { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IConfiguration Configuration { get; set; }
    }
}
