/*
 * Shows document types in a Syncfusion grid, restricted to those whose DocumentOwner matches the
 * component's parameter. Initialization sets the API address from configuration, and each
 * parameter update rebuilds the grid query around the current owner.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin.ViewModels.Core;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public partial class DocumentTypeGrid: BaseGridComponent<DocumentType>
    {
        private SfGrid<DocumentType> cna;
        [Microsoft.AspNetCore.Components.Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        IConfiguration Configuration { get; set; }
        public Query GridQuery { get; set; } = new Query();
        [Microsoft.AspNetCore.Components.Parameter]
        public short DocumentOwner { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // BasePath is joined without a separator, so it must end with a slash: "/app/" gives
            // "/app/api/DocumentType".
            ApiUrl = Configuration["BasePath"] + "api/DocumentType";
        }
        protected override void OnParametersSet()
        {
            // Starting from empty filter and sort lists leaves the owner condition as the only
            // filter after repeated parameter sets.
            GridQuery.Queries.Where = new List<WhereFilter>();
            GridQuery.Queries.Sorted = new List<Sort>();
            GridQuery = GridQuery.Where("DocumentOwner", "equal", DocumentOwner, false, false);
        }

        public string Translate(string value) => Local[value];

        /// <summary>
        /// Pairs the enum's integer value with the localized text looked up by its member name.
        /// </summary>
        KeyValuePair<int, string> GetValues(enDocumentType enumValue) => new KeyValuePair<int, string>((int)enumValue, Translate(enumValue.ToString()));
    }
}
