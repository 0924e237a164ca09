/*
 * Shows a full-width div for a map and drives the map through JavaScript. On initialization it
 * calls initMap, fetches the sellers list from the API under "BasePath", and passes the users
 * matching SelectedUserUid to ReadMarkerts. SetUserUid changes that filter and fetches again.
 */
using B2BAdmin.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components.Reports.LiveTracking
{
    public class Map : BaseComponent
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private System.Net.Http.HttpClient http { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        public Guid? SelectedUserUid { get; set; } = null;
        public List<User> Users { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div class=\"animated fadeIn delay-1s\" id=\"map\" style=\"width: 100%; height: 60vh;\"></div>");
        }

        /// <summary>
        /// Stores the new filter, where null means all users, then calls RenderUsers to refetch and
        /// redraw the markers, and re-renders.
        /// </summary>
        public void SetUserUid(Guid? UserId)
        {
            SelectedUserUid = UserId;
            this.RenderUsers();
            StateHasChanged();
        }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            RenderMap();
            await RenderUsers();
        }
        public void RenderMap()
        {
            ((IJSInProcessRuntime)JSRuntime).InvokeVoid("initMap");
        }
        public async Task RenderUsers()
        {
            // For example, with SelectedUserUid set to some uid X, only users whose uid equals X
            // are sent.
            Users = await http.GetFromJsonAsync<List<User>>(Configuration["BasePath"] + "api/report/GetSellermans", clv);
            ((IJSInProcessRuntime)JSRuntime).InvokeVoid("ReadMarkerts", Users.Where(ex => ex.uid == SelectedUserUid || SelectedUserUid == null));
        }
    }
}
