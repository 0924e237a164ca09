/*
 * Blazor page that loads seller visit reviews for a chosen date range, aggregates them per seller
 * for display and a chart, and exports the same range to Excel. GetReport checks the two dates,
 * fetches the rows with a bearer header built from clv, and stores them in Result. PrepareData
 * then derives Data and ChartData from Result, so it must run after each fetch. SelectUser opens a
 * modal for one aggregated seller. Export builds its URL from the same date properties but
 * downloads the file separately through JavaScript interop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Reports;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;

namespace B2BAdmin50.Pages.Reports.SellerVisits
{
    public partial class SellerReviews : BaseComponent
    {
        /// <summary>
        /// Raw rows from the latest fetch; PrepareData reads them and rebuilds Data and ChartData
        /// from them.
        /// </summary>
        public List<SellersReview> Result { get; set; }
        public DateTime? DateValueFrom { get; set; }
        public DateTime? DateValueTo { get; set; }
        public string ErrorMessage { get; set; }
        public LoadingReport LoadingReport { get; set; }
        public List<SellerReviewUserData> Data { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient http { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Opened by SelectUser to show the entries of SelectedUser.
        /// </summary>
        private Modal ModalVisit { get; set; }
        public SellerReviewUserData SelectedUser { get; set; }
        public List<Chart> ChartData { get; set; }
        /// <summary>
        /// Set only after a fetch finishes and is never reset, so it stays true for later loads.
        /// </summary>
        private bool IsReportLoaded { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>{
            new BreadcrumbPages {Name=Local["Breadcrumb_DailyReportReview"],Uri="/analitic/seller/SellerReviews"}
            });
        }
        /// <summary>
        /// Checks run in order (missing start, missing end, start after end) and only the first
        /// failure is reported; equal dates pass.
        /// </summary>
        private async Task GetReport()
        {
            if (DateValueFrom == null)
            {
                ErrorMessage = Local["VALIDATION_DATETIME_NONULL"];
            }
            else if (DateValueTo == null)
            {
                ErrorMessage = Local["VALIDATION_DATETIME_NONULL"];
            }
            else if (DateValueFrom > DateValueTo)
            {
                ErrorMessage = Local["VALIDATION_DATETIME_GREATER"];
            }
            else
            {
                // Clears any earlier validation message before the request starts.
                ErrorMessage = "";
                LoadingReport.Show();
                // Both dates are formatted as yyyy-MM-dd and sent as path segments, start first.
                var requestMessage = new HttpRequestMessage(HttpMethod.Get, Configuration["BasePath"] + "api/GetSellersReviews/" + this.DateValueFrom.Value.ToString("yyyy-MM-dd") + "/" + this.DateValueTo.Value.ToString("yyyy-MM-dd"));
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
                using HttpResponseMessage httpResponse = await http.SendAsync(requestMessage);
                var result = await httpResponse.Content.ReadFromJsonAsync<List<SellersReview>>();
                this.Result = result;
                // Must follow the assignment to Result, because the aggregation reads that
                // property.
                this.PrepareData();
                LoadingReport.Hide();
                // The flag and the re-render come last, so the page updates only once Data and
                // ChartData are ready.
                IsReportLoaded = true;
                StateHasChanged();
            }
        }

        private async Task Export()
        {
            // Unlike GetReport, this reads DateValueFrom.Value and DateValueTo.Value without first
            // checking them.
            string url = url = Configuration["BasePath"] + "api/ExportToExcelSellerReviewsReport/SellersReview/" + this.DateValueFrom.Value.ToString("yyyy-MM-dd") + "/" + this.DateValueTo.Value.ToString("yyyy-MM-dd");
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
            // ResponseHeadersRead lets the status be checked as soon as the headers arrive; the
            // body is read afterwards.
            HttpResponseMessage response = await http.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead);
            // Check if the response is successful
            if (response.IsSuccessStatusCode)
            {
                var contentType = new MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                // Get the response content as a byte array
                byte[] fileBytes = await response.Content.ReadAsByteArrayAsync();
                // The bytes go to the downloadFile script as Base64 text, together with the
                // spreadsheet content type and a localized file name.
                string myBase64 = Convert.ToBase64String(fileBytes);
                var filename = Local["ExcelFile_SellerReviews"] + ".xlsx";

                await JSRuntime.InvokeVoidAsync(
                                    "downloadFile",
                                    myBase64,
                                    contentType,
                                    filename);
            }
            else
            {
                // A failed export is only written to the console; ErrorMessage is left unchanged.
                Console.WriteLine("Export failed: {0}", response.StatusCode);
            }



        }

        private void SelectUser(SellerReviewUserData User)
        {
            // The re-render is requested with the new selection before the modal opens.
            this.SelectedUser = User;
            this.StateHasChanged();
            ModalVisit.Open();
        }

        private void PrepareData()
        {
            this.Data = new List<SellerReviewUserData>();
            // Rows are grouped by seller_name and summed per seller, and sellers are sorted by
            // name. Each seller's reviews are sorted by date.
            this.Data = Result
            .GroupBy(ex => ex.seller_name)
            .Select(ex => new SellerReviewUserData()
            {
                Name = ex.Key,
                TotalPlannedVisits = ex.Sum(ex1 => ex1.calendar_total),
                TotalDoneVisits = ex.Sum(ex1 => ex1.visit_count),
                TotalOrders = ex.Sum(ex1 => ex1.order_count),
                Percentage = ex.Sum(ex1 => ex1.calendar_total) > 0 ? (decimal)ex.Sum(ex1 => ex1.visit_count) / ex.Sum(ex1 => ex1.calendar_total) : decimal.Zero,
                Reviews = ex.Select(r => new SellerReviewData()
                {
                    Date = r.date,
                    Review = r.review
                }).OrderBy(r => r.Date).ToList(),

            }).OrderBy(ex => ex.Name).ToList();

            this.ChartData = new List<Chart>();
            this.ChartData.Add(new Chart()
            {
                Name = "Realizovane posete",
                Value = this.Data.Sum(ex => ex.TotalDoneVisits)
            });

            // The second slice is total planned minus total done across all sellers; it is
            // negative if more visits were done than planned.
            this.ChartData.Add(new Chart()
            {
                Name = "Ne realizovane posete",
                Value = this.Data.Sum(ex => ex.TotalPlannedVisits) - this.Data.Sum(ex => ex.TotalDoneVisits)
            });

            Console.WriteLine(JsonConvert.SerializeObject(this.Data));
        }

        /// <summary>
        /// One name and integer value pair for the visits chart.
        /// </summary>
        public class Chart
        {
            public string Name { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// Per-seller totals built by PrepareData. Percentage is stored as a fraction of planned
        /// visits, not multiplied by 100.
        /// </summary>
        public class SellerReviewUserData
        {
            public string Name { get; set; }
            public int TotalPlannedVisits { get; set; }
            public int TotalDoneVisits { get; set; }
            public int TotalOrders { get; set; }
            public decimal Percentage { get; set; }
            public List<SellerReviewData> Reviews { get; set; }
        }

        public class SellerReviewData
        {
            public DateTime Date { get; set; }
            public string Review { get; set; }
        }
    }
}
