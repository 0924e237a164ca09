/*
 * Code-behind that holds the report's state and loads its data. OnInitializedAsync sets the
 * breadcrumb and fetches the salesperson list. GetReport validates the filters and fetches visit
 * rows for the chosen range and user, and PrepareResult groups them by calendar day into Data for
 * the render tree. GetVisit loads a finished visit's questionnaire answers into ScenarioGroups and
 * opens the modal, while Export downloads the same range as an Excel file through a JavaScript
 * function. Every request goes to a path under the configured BasePath, and most send clv as the
 * bearer token.
 */
using B2BAdmin.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Reports;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages.Reports.SellerVisits
{
    [Route("/analitic/seller/byuser")]
    public partial class ByUser : BaseComponent
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private HttpClient http { get; set; }
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }


        /// <summary>
        /// Raw rows from the last GetReport call. PrepareResult reads them to rebuild Data.
        /// </summary>
        public List<DocumentAnswerClient> Result { get; set; }
        /// <summary>
        /// Days in the order their dates first appear in Result. Each day holds its own visit list.
        /// </summary>
        public List<UserDays> Data { get; set; }


        public class UserDays
        {
            public DateTime Date { get; set; }
            public List<Visits> Clients { get; set; }
        }
        /// <summary>
        /// One visit row. Done and Order are derived flags, and the three totals are copied
        /// unchanged from the response row.
        /// </summary>
        public class Visits
        {
            public string ClientName { get; set; }
            public string ClientAddress { get; set; }
            public DateTime StartVisit { get; set; }
            public DateTime? EndVisit { get; set; }
            public bool Planned { get; set; }
            public bool Done { get; set; }
            public bool Order { get; set; }
            public int? TotalOrders { get; set; }
            public decimal? TotalOrdered { get; set; }
            public decimal? TotalInvoiced { get; set; }
            public Guid AnswerUid { get; set; }
        }
        public class VisitClient
        {
            public string ClientName { get; set; }
            public string ClientAddress { get; set; }
            public string Location { get; set; }
            public DateTime StartVisit { get; set; }
            public DateTime? EndVisit { get; set; }
            public List<VisitClientScenarioGroup> ScenarioGroups { get; set; }
        }
        /// <summary>
        /// Questions sharing one group name, kept in the order GetVisit adds them.
        /// </summary>
        public class VisitClientScenarioGroup
        {
            public string GroupName { get; set; }
            public List<IVisitClientScenarioQuestion> Questions { get; set; }
        }
        public class AnswerMemo : IVisitClientScenarioQuestion
        {
            public string Question { get; set; }
            public string Answer { get; set; }
            public string QuestionType { get; set; }
        }
        public class AnswerImage : IVisitClientScenarioQuestion
        {
            public string Question { get; set; }
            public List<string> Answer { get; set; }
            public string QuestionType { get; set; }
        }
        public class AnswerMultichoise : IVisitClientScenarioQuestion
        {
            public string Question { get; set; }
            public List<AnswerMultichoiseAnswer> Answer { get; set; }
            public string QuestionType { get; set; }
        }
        /// <summary>
        /// One multichoice option with its text and whether the visit's answer included it.
        /// </summary>
        public class AnswerMultichoiseAnswer
        {
            public string Question { get; set; }
            public bool Selected { get; set; }
        }
        /// <summary>
        /// Shape of a multichoice answer value. Its Answer field is itself a JSON string holding an
        /// array of chosen option texts.
        /// </summary>
        public class MultichoiseAnswer
        {
            public string Answer { get; set; }
        }
        /// <summary>
        /// Shape of a question's options JSON. Only the value text of each choice is used for
        /// matching.
        /// </summary>
        public class MultichoiseOptions
        {
            public List<MultichoiseOptionsChoices> Choices { get; set; }
        }
        public class MultichoiseOptionsChoices
        {
            public Guid key { get; set; }
            public string value { get; set; }
        }
        public class MemoAnswer
        {
            public string Answer { get; set; }
        }

        private Modal ModalVisit { get; set; }
        public LoadingReport LoadingReport { get; set; }
        public List<VisitClientScenarioGroup> ScenarioGroups { get; set; }

        /// <summary>
        /// Guid.Empty until a salesperson is chosen, and GetReport refuses to run while it is
        /// empty.
        /// </summary>
        public Guid SelectedUser { get; set; }
        public string ModalTitle { get; set; }

        public DateTime? DateValueFrom { get; set; }
        public DateTime? DateValueTo { get; set; }

        public List<User> SellerUsers { get; set; }
        public string ErrorMessage { get; set; }
        private bool IsReportLoaded { get; set; }

        /// <summary>
        /// The checks run in order and the first failure sets one message and stops, so only one
        /// error shows at a time. Equal start and end dates pass.
        /// </summary>
        private async Task GetReport()
        {
            if (!DateValueFrom.HasValue) { ErrorMessage = Local["VALIDATION_DATETIME_NONULL"]; return; }
            if (!DateValueTo.HasValue) { ErrorMessage = Local["VALIDATION_DATETIME_NONULL"]; return; }
            if (DateValueFrom.GetValueOrDefault() > DateValueTo.GetValueOrDefault()) { ErrorMessage = Local["VALIDATION_DATETIME_GREATER"]; return; }
            if (SelectedUser == Guid.Empty) { ErrorMessage = Local["VALIDATION_FIELD_GENERIC_NONULL"]; return; }
            
            // Clears any old error and the old report so stale data is not shown during loading.
            ErrorMessage = "";
            Data = null;

            LoadingReport.Show();
            // Dates go into the path as yyyy-MM-dd, so any time of day picked is dropped. The user
            // Guid uses its default hyphenated text form.
            var request = new HttpRequestMessage(HttpMethod.Get, Configuration["BasePath"] + $"api/ByUser/{DateValueFrom.Value.ToString("yyyy-MM-dd")}/{DateValueTo.Value.ToString("yyyy-MM-dd")}/{SelectedUser}");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
            using var httpResponse = await http.SendAsync(request);

            Result = await httpResponse.Content.ReadFromJsonAsync<List<DocumentAnswerClient>>();
            // PrepareResult must run before the flag and the rerender, because the render tree
            // reads Data.
            PrepareResult();
            LoadingReport.Hide();

            IsReportLoaded = true;
            StateHasChanged();
        }

        private async Task Export()
        {
            // Uses the same range and user as GetReport, but reads the current picker values
            // rather than the ones the shown report was built from.
            var url = Configuration["BasePath"] + "api/ExportToExcelDocumentAnswerClientReport/DocumentAnswerClient/" + DateValueFrom.Value.ToString("yyyy-MM-dd") + "/" + DateValueTo.Value.ToString("yyyy-MM-dd") + "/" + SelectedUser.ToString();
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
            // ResponseHeadersRead returns once headers arrive, so the status is checked before the
            // body is read.
            var xlsResponse = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            if (xlsResponse.IsSuccessStatusCode)
            {
                var contentType = new MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                // The file bytes are Base64-encoded to pass through JS interop as a string. The
                // file name is a localized text plus .xlsx.
                var fileContent = Convert.ToBase64String(await xlsResponse.Content.ReadAsByteArrayAsync());
                var fileName = Local["ExcelFile_DocumentAnswerClient"] + ".xlsx";
                await JSRuntime.InvokeVoidAsync("downloadFile", fileContent, contentType, fileName);
            }
            else
            {
                // A failed export is only written to the console, and the page shows nothing.
                Console.WriteLine("Export failed: {0}", xlsResponse.StatusCode);
            }
        }
        private async Task GetSellerUsers()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Configuration["BasePath"] + $"api/report/GetSellermans");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
            using var httpResponse = await http.SendAsync(request);
            this.SellerUsers = await httpResponse.Content.ReadFromJsonAsync<List<User>>();
        }

        /// <summary>
        /// The base initialization runs first, then the breadcrumb is set, then the salesperson
        /// list is fetched for the dropdown.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new() { new BreadcrumbPages() { Name = Local["Breadcrumb_BySalesperson"], Uri = "/analitic/seller/ByUser" } });

            await GetSellerUsers();
            StateHasChanged();
        }

        /// <summary>
        /// Only finished visits have answers to show. Groups are created the first time their name
        /// appears after sorting by sort_order, so group order follows each group's lowest-ordered
        /// question. StateHasChanged runs before Open so the modal body reads the new
        /// ScenarioGroups.
        /// </summary>
        private async Task GetVisit(Visits visit)
        {
            if (visit.Done)
            {

                var response = await http.GetFromJsonAsync<List<B2BAdmin.Models.QuestionnaireAnswerQuestion>>(Configuration["BasePath"] + $"api/GetQuestionaryAnswer({visit.AnswerUid})", clv);
                ScenarioGroups = new List<VisitClientScenarioGroup>();

                ModalTitle = visit.ClientName;

                foreach (var q in response.OrderBy(ex => ex.QuestionnaireQuestion.sort_order).ToList())
                {

                    if (!ScenarioGroups.Any(ex => ex.GroupName == q.QuestionnaireQuestion.group))
                        ScenarioGroups.Add(new VisitClientScenarioGroup
                        {
                            GroupName = q.QuestionnaireQuestion.group,
                            Questions = new List<IVisitClientScenarioQuestion>(),
                        });

                    var currentGroup = ScenarioGroups.Where(ex => ex.GroupName == q.QuestionnaireQuestion.group).FirstOrDefault();
                    // Type names are compared exactly. A question whose type matches none of the
                    // three is skipped.
                    if (q.QuestionnaireQuestion.type == "MEMO")
                    {
                        var memoAnswers = Newtonsoft.Json.JsonConvert.DeserializeObject<MemoAnswer>(q.value);
                        currentGroup.Questions.Add(new AnswerMemo()
                        {
                            Question = q.QuestionnaireQuestion.title,
                            Answer = memoAnswers.Answer,
                            QuestionType = "MEMO"
                        });
                    }
                    if (q.QuestionnaireQuestion.type == "IMAGES")
                    {
                        var Images = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(q.value);
                        currentGroup.Questions.Add(new AnswerImage()
                        {
                            Question = q.QuestionnaireQuestion.title,
                            Answer = Images,
                            QuestionType = "IMAGES"
                        });
                    }
                    if (q.QuestionnaireQuestion.type == "MULTICHOICE")
                    {
                        var Options = Newtonsoft.Json.JsonConvert.DeserializeObject<MultichoiseOptions>(q.QuestionnaireQuestion.options);
                        // The value is parsed twice: once as an object and once for the string
                        // inside it. For example, {"Answer":"[\"A\",\"C\"]"} yields the list A, C.
                        var Answers = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Newtonsoft.Json.JsonConvert.DeserializeObject<MultichoiseAnswer>(q.value).Answer);
                        List<AnswerMultichoiseAnswer> MultichoiseAnswers = new List<AnswerMultichoiseAnswer>();

                        // Every configured choice is listed. A choice is Selected when its text
                        // equals a chosen text exactly, so choices A, B and C with answers A and C
                        // tick A and C.
                        foreach (var Option in Options.Choices)
                        {
                            MultichoiseAnswers.Add(new AnswerMultichoiseAnswer()
                            {
                                Question = Option.value,
                                Selected = Answers.Any(ex => ex == Option.value)
                            });
                        }

                        currentGroup.Questions.Add(new AnswerMultichoise()
                        {
                            Question = q.QuestionnaireQuestion.title,
                            Answer = MultichoiseAnswers,
                            QuestionType = "MULTICHOICE"
                        });

                    }
                }

                StateHasChanged();
                ModalVisit.Open();
            }
        }

        private void PrepareResult()
        {
            Data = new List<UserDays>();
            foreach (DocumentAnswerClient Item in Result)
            {
                // Keeps only the calendar date, so all visits started on the same day share one
                // UserDays entry.
                var CurrentDate = new DateTime(Item.start_date.Year, Item.start_date.Month, Item.start_date.Day);
                if (!Data.Any(ex => ex.Date == CurrentDate)) Data.Add(new UserDays()
                {
                    Date = CurrentDate,
                    Clients = new List<Visits>()
                });
                var CurrentUserDay = Data.Where(ex => ex.Date == CurrentDate).FirstOrDefault();
                CurrentUserDay.Clients.Add(new Visits()
                {
                    ClientName = Item.client_name,
                    ClientAddress = Item.client_address,
                    StartVisit = Item.start_date,
                    EndVisit = Item.end_date,
                    Planned = Item.InCalendar,
                    Done = (Item.end_date.HasValue ? true : false),
                    Order = (Item.order_document_uid.HasValue ? true : false),
                    TotalOrders = Item.total_orders,
                    TotalOrdered = Item.total_orders_sum,
                    TotalInvoiced = Item.total_invoices_sum,
                    AnswerUid = Item.questionnaire_answer_uid,
                });

                // The list is re-sorted after each add: finished visits first, then by start time.
                // For example, an unfinished 08:00 visit and finished 10:00 and 09:00 visits end
                // up ordered 09:00, 10:00, 08:00.
                CurrentUserDay.Clients = CurrentUserDay.Clients.OrderByDescending(ex => (ex.Done ? 1 : 0)).ThenBy(ex => ex.StartVisit).ToList();
            }
        }
	}
}
