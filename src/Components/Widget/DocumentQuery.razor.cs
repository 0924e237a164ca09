using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.QueryBuilder;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.Widget
{
    public partial class DocumentQuery
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        [Parameter] public string QueryRule { get; set; }
        [Parameter] public string WidgetName { get; set; }
        [Parameter] public string WidgetDescription { get; set; }
        /// <summary>
        /// Empty string shows every column; matching is by substring, so "ID" also matches
        /// "CreateUserName"-like names containing it.
        /// </summary>
        [Parameter] public string Columns { get; set; } //Nombre de las columnas(Grid) a mostrar, delimitado por coma --,ID,Name,
        [Parameter] public string Width { get; set; }
        [Parameter] public string InitialSortColumn { get; set; } 
        [Parameter] public string InitialSortDirection { get; set; }

        /// <summary>
        /// Using the GetDataManagerQuery API, we can get the Query for grid from query builder.
        /// </summary>

        public SfQueryBuilder<DocumentModel> dinamicQueryBuilder;

        //We assign grid model to the declared SfGrid property
        public SfGrid<DocumentModel> Grid;
        //We assign external filter condition to the declared property which is used further in the code
        public Query Query;
        public bool ShowGrid;

        /// <summary>
        /// The query builder reference only exists after the first render, so rules are loaded
        /// here; the grid stays hidden until then so its first request already carries the filter.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender) //Como estamos en la fase post-render forzamos un repintado del componente
            {
                // Clears any rules before the saved ones are applied.
                dinamicQueryBuilder.Reset();

                //Set table rules
                var ruleModel = JsonConvert.DeserializeObject<RuleModel>(QueryRule);
                dinamicQueryBuilder.SetRules(ruleModel.Rules,"and",false);

                //We bind the query to the query property used by grid
                Query = dinamicQueryBuilder.GetDataManagerQuery();
                this.ShowGrid = true;
                // Needed because state changed after rendering; without it the grid would not
                // appear.
                StateHasChanged();
            }
        }
    }
}
