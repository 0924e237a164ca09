/*
 * Links a query builder over DocumentModel to a grid. Each rule change logs the filtered record
 * count and the rules as JSON, then replaces DataSource and GridQuery with the builder's filtered
 * records and data-manager query. Grid handlers log the column-visibility and sorting actions to
 * the console.
 */
using System;
using System.Linq;
using B2BAdmin.ViewModels;
using System.Collections.Generic;
using System.Net.Http;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components;
using System.Collections;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Syncfusion.Blazor.QueryBuilder;
using Action = Syncfusion.Blazor.Grids.Action;
using Microsoft.Extensions.Configuration;


namespace B2BAdmin50.Pages
{
    [Route("/DocumentQuery")]
    public partial class DocumentQuery
    {
        private SfQueryBuilder<DocumentModel> Querybuilder;

        private SfGrid<DocumentModel> Grid;
        public IEnumerable<DocumentModel> DataSource { get; set; }

        public IEnumerable<DocumentModel> GridData { get; set; }

        public Syncfusion.Blazor.Data.Query GridQuery { get; set; }

        [Inject]
        HttpClient Http { get; set; }

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        IConfiguration Configuration { get; set; }

        private void UpdateRule(RuleChangeEventArgs args)
        {
            Console.WriteLine("Total Records: {0}", Querybuilder.GetFilteredRecords().Count());
            Console.WriteLine(JsonConvert.SerializeObject(Querybuilder.GetRules()));
            // Both values are refreshed from the builder on every rule change.
            DataSource = Querybuilder.GetFilteredRecords();
            GridQuery = Querybuilder.GetDataManagerQuery();
        }

        public void BeforeOpenColumnChooserHandler(ColumnChooserEventArgs Args)
        {
            Console.WriteLine("BeforeOpenColumnChooserHandler");
        }

        public void ActionCompletedHandler(ActionEventArgs<DocumentModel> args)
        {
            // Request types other than column chooser and sorting are ignored.
            if (args.RequestType == Action.ColumnChooser)
            {
                // The field names of columns still visible once the chooser completes are logged
                // as a JSON array.
                List<string> visiblecolList = Grid.Columns.Where(ex => ex.Visible).Select(ex => ex.Field).ToList();
                Console.WriteLine("Show/Hide columns {0}", JsonConvert.SerializeObject(visiblecolList));
            }
            else if (args.RequestType == Action.Sorting)
            {
                // Sorting the Name column ascending logs "Change sorting Name Ascending".
                var colandDirection = args.ColumnName + " " + args.Direction.ToString();
                Console.WriteLine("Change sorting {0}", colandDirection);
            }
        }
    }
}
