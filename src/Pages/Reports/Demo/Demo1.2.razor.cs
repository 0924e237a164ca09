/*
 * Code-behind for the Demo1 component: it holds an optional date range and a report-visibility
 * flag, and on initialization replaces the breadcrumb path with one localized entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;

#nullable enable
namespace B2BAdmin50.Pages.Reports.Demo
{
    /// <summary>
    /// Base .NET page
    /// https://docs.microsoft.com/ru-ru/dotnet/api/microsoft.aspnetcore.components.componentbase?view=aspnetcore-3.1
    /// </summary>
    public partial class Demo1
    {

        /// <summary>
        /// Both bounds are nullable, so either may be unset; nothing here checks that From precedes
        /// To.
        /// </summary>
        public DateTime? DateValueFrom { get; set; }
        public DateTime? DateValueTo { get; set; }

        public bool ShowReport { get; set; }
        /// <summary>
        /// Flips ShowReport on each call, so a second call hides the report again.
        /// </summary>
        void Show()
        {
            ShowReport = !ShowReport;
        }
        /// <summary>
        /// Initialize Razor page
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Blazor sets injected properties such as Local before initialization runs; the single
            // breadcrumb entry has an empty Uri.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>
            {
                new BreadcrumbPages { Name = Local["Breadcrumb_VisitScenariosOverview"], Uri = "" }
            });


        }

        /// <summary>
        /// Get Localization
        /// </summary>
        [Inject] private IStringLocalizer<Admin> Local { get; set; } = null!;

        /// <summary>
        /// Get Configuration data 
        /// </summary>
        [Inject] private IConfiguration Configuration { get; set; } = null!;

        /// <summary>
        /// ID/Text pair; both values may be null.
        /// </summary>
        public class Games
        {

            public string? ID { get; set; }

            public string? Text { get; set; }
        }
    }
}
