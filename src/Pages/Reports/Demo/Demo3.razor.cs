/*
 * Renders a sales-activity report page built from fixed data. The page has a filter row with two
 * date pickers, a dropdown and a button, followed by a report block made of hard-coded HTML and
 * in-memory sample data. BuildRenderTree emits the filter controls as live Blazor components. It
 * then appends the report as raw markup strings from SummaryCard and DailyReportsMarkup; the
 * latter walks DemoDays and hands each day, stat tile and visit row to AppendDay, AppendDayStat
 * and AppendVisit, which all write into one shared StringBuilder. The only state that changes is
 * ShowReport, which Show flips and the report container's hidden attribute reads on the next
 * render. No report data is fetched, and nothing in the report depends on the chosen dates or
 * dropdown item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using B2BAdmin50.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Blazored.LocalStorage;
using Microsoft.Extensions.Options;
using System.Text.Json;
using B2BAdmin50.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using B2BAdmin50.Models;
using Blazored.LocalStorage;
using System.Text.Json;
using Syncfusion.Blazor.DropDowns;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using System;

namespace B2BAdmin50.Pages.Reports.Demo
{
    /// <summary>
    /// Makes the class reachable by navigation to this path. Because the class overrides
    /// BuildRenderTree itself, this attribute and that method together define the whole page.
    /// </summary>
    [Route("/analitic/demo/demo3")]
public class Demo3: BaseComponent
{
        #region PROPERTIES
        /// <summary>
        /// Resolves the localized texts used here: the dropdown placeholder, the button caption and
        /// the breadcrumb name. Each is looked up by key at render or init time.
        /// </summary>
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Handed to the first date picker as its Value each time BuildRenderTree runs. When it is
        /// null, the picker shows its placeholder.
        /// </summary>
        public DateTime? DateValueFrom { get; set; }
        /// <summary>
        /// Handed to the second date picker as its Value in the same way as DateValueFrom.
        /// </summary>
        public DateTime? DateValueTo { get; set; }
        /// <summary>
        /// Feeds the hidden attribute of the report container. At its default of false the report
        /// shows; when true, the container gets the hidden attribute and the browser hides it.
        /// </summary>
        public bool ShowReport { get; set; }

        /// <summary>
        /// Click handler for the button in the filter row. It only inverts ShowReport, so clicks
        /// alternate: the first hides the report, the second shows it again, and so on. It does not
        /// read the dates or the dropdown.
        /// </summary>
        private void Show()
        {
            ShowReport = !ShowReport;
        }

        /// <summary>
        /// Item list for the dropdown. The field settings in BuildRenderTree make each item's ID
        /// the selected value and its Text the visible label, so IDs should stay unique for a
        /// selection to point at one item.
        /// </summary>
        private List<Games> LocalData = new List<Games> {
      new Games { ID= "Game2", Text= "PUBG"} ,
      new Games { ID= "Game3", Text= "PUBG1"} ,
      new Games { ID= "Game4", Text= "Garena Free Fire"},
      new Games { ID= "Game5", Text= "LoL (League of Legends)"},
    };


        private List<Games> LocalData1 = new List<Games> {
      new Games { ID= "Game2", Text= "PUBG"} ,
      new Games { ID= "Game3", Text= "PUBG1"} ,
      new Games { ID= "Game4", Text= "Garena Free Fire"},
      new Games { ID= "Game5", Text= "LoL (League of Legends)"},
    };
        /// <summary>
        /// Item type for the dropdown. DropDownListFieldSettings names its properties by the
        /// strings "ID" and "Text", so renaming either property means changing those strings in
        /// BuildRenderTree as well, or the list will show no labels or values.
        /// </summary>
        public class Games
        {
            public string ID { get; set; }
            public string Text { get; set; }
        }

        #endregion

        #region LAYOUT

        /// <summary>
        /// Builds the page in one pass: first a filter row of real components, then a report
        /// container filled with raw markup, then a style block. The integer passed to each builder
        /// call is a sequence number that Blazor uses to match frames between renders. These
        /// numbers must stay constant per call site and rise through the method, so new calls need
        /// new numbers rather than renumbering existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outer flex row for the filter controls. It stays open until the matching
            // CloseElement after the button column, so every column div below is nested in it.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row align-items-center row-gap-1 mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
            // The type argument DateTime? matches the nullable properties, so an unset date passes
            // null rather than a default date. Only Value and Placeholder are set; no change
            // callback is attached.
            builder.OpenComponent<SfDatePicker<DateTime?>>(4);
            builder.AddAttribute(5, "Value", DateValueFrom);
            builder.AddAttribute(6, "Placeholder", "Choose a Date");
            builder.CloseComponent();
            builder.CloseElement();
            // Inserts a whitespace text frame between the column divs. It carries no content of
            // its own and can only affect spacing.
            builder.AddMarkupContent(7, "\n    ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
            // Second picker, set up the same way as the first but fed from DateValueTo.
            builder.OpenComponent<SfDatePicker<DateTime?>>(10);
            builder.AddAttribute(11, "Value", DateValueTo);
            builder.AddAttribute(12, "Placeholder", "Choose a Date");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(13, "\n    ");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-lg-3 col-md-3 col-sm-4 col-xs-12");
            // The first type argument is the value type, the string ID; the second is the item
            // type Games. Together they must agree with the Value and Text field mapping set
            // inside ChildContent.
            builder.OpenComponent<SfDropDownList<string, Games>>(16);
            // The localizer indexer returns a LocalizedString. The cast uses its implicit
            // conversion to the text value, so the component receives a plain string parameter.
            builder.AddAttribute(17, "Placeholder", (string)Local["SelectSalesperson"]);
            builder.AddAttribute(18, "DataSource", LocalData);
            // Field settings go in as child content of the dropdown. The nested builder carries on
            // the sequence numbering at 20 to 22, but these frames belong to the fragment's own
            // list, not to the outer builder's.
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<DropDownListFieldSettings>(20);
                // Maps the dropdown value to Games.ID and the shown text to Games.Text by property
                // name. A misspelled name leaves items without value or label.
                fieldsBuilder.AddAttribute(21, "Value", "ID");
                fieldsBuilder.AddAttribute(22, "Text", "Text");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(23, "\n    ");
            // Column holding the toggle button, which is a div styled as a button rather than a
            // button element.
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "btn btn-primary mr-1");
            // Uses the Create overload that takes a parameterless Action, so Show runs on click
            // and the MouseEventArgs is dropped. The component itself is the callback's receiver.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Show));
            // The button caption comes from the localizer, with the same string conversion as the
            // placeholder.
            builder.AddContent(29, (string)Local["BTN_SHOW"]);
            builder.CloseElement();
            builder.CloseElement();
            // Closes, in order, the button div, its column and the outer filter row opened at
            // sequence 0.
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n\n\n");
            // Container for the whole report. Everything from the charts to the daily cards sits
            // inside it, so the hidden attribute shows or hides all of it together.
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row");
            // Blazor writes a boolean attribute only when the value is true and leaves it out when
            // false. That is why the report shows at first and disappears after one click.
            builder.AddAttribute(33, "hidden", ShowReport);
            // Three pre-rendered charts in one full-width card. The markup is fixed text and does
            // not change with DemoDays.
            builder.AddMarkupContent(34, ChartsMarkup);
            // Eight summary tiles with fixed titles and values passed as literal strings. Their
            // figures are not computed from DemoDays, so changing the daily data does not update
            // them.
            builder.AddMarkupContent(35, SummaryCard("Trebovano (Aplikacija)", "1.466.631,02 RSD"));
            builder.AddMarkupContent(36, SummaryCard("Zadati Ruting", "84"));
            builder.AddMarkupContent(37, SummaryCard("Realizovani neto promet (TT)", "3.973.238,02 RSD"));
            builder.AddMarkupContent(38, SummaryCard("Realizovane posete", "76"));
            builder.AddMarkupContent(39, SummaryCard("Ukupno trebovanja", "52"));
            builder.AddMarkupContent(40, SummaryCard("Posete van rutinga", "3"));
            builder.AddMarkupContent(41, SummaryCard("Trebovanja u poseti", "29"));
            builder.AddMarkupContent(42, SummaryCard("Ukupno poseta", "79"));
            // Appends one card per entry in DemoDays. The string is rebuilt on every render
            // because DailyReportsMarkup is called again each time.
            builder.AddMarkupContent(43, DailyReportsMarkup());
            builder.CloseElement();
            builder.AddMarkupContent(44, "\n\n\n\n\n\n\n");
            // The style block goes after the report container, not inside it. It is therefore
            // emitted even while the report is hidden, and its rules apply to the rest of the
            // page.
            builder.AddMarkupContent(45, ReportStyles);
        }

        /// <summary>
        /// Returns one responsive tile: an icon circle, a muted title and the value as a heading.
        /// Both arguments are joined into the HTML as they are, with no encoding, and the result is
        /// rendered as raw markup.
        /// </summary>
        private static string SummaryCard(string title, string value)
        {
            return "<div class=\"col-12 col-sm-6 col-lg-4 col-xxl-3\"><div class=\"card text-center\"><div class=\"card-content\"><div class=\"card-body py-1\"><div class=\"badge-circle badge-circle-lg badge-circle-light-success mx-auto mb-50\"><i class=\"bx bx-briefcase-alt font-medium-5\"></i></div>"
                + "<div class=\"text-muted line-ellipsis\">" + title + "</div>"
                + "<h3 class=\"mb-0\">" + value + "</h3></div></div></div></div>";
        }

        /// <summary>
        /// Opens one full-width wrapper and appends a card for each day in list order. DemoDays
        /// lists the newest day first, so the cards appear from newest to oldest. An empty list
        /// would give just the empty wrapper.
        /// </summary>
        private static string DailyReportsMarkup()
        {
            // One StringBuilder is shared by all the append helpers, so the whole daily section is
            // built in a single buffer rather than by joining strings per day.
            var html = new StringBuilder("<div class=\"col-12\">");
            foreach (var day in DemoDays)
            {
                AppendDay(html, day);
            }
            html.Append("</div>");
            return html.ToString();
        }

        /// <summary>
        /// Writes one day card in four parts: a header with the date, a row of six stat tiles, a
        /// table with one row per visit, and the day's summary text. The helpers append in a strict
        /// order, and the closing tags at the end rely on that order to balance the divs.
        /// </summary>
        private static void AppendDay(StringBuilder html, DemoDay day)
        {
            // Opens the card div and writes its header. The header div is closed in the same
            // statement, while the card div stays open until the last Append of this method.
            html.Append("<div class=\"card marketing-campaigns\"><div class=\"card-header d-flex justify-content-between align-items-center pb-1\"><h4 class=\"card-title\"><i class=\"bx bx-calendar\"></i> ")
                .Append(day.Date)
                .Append("</h4></div>");

            // Opens the card-content div and its row. Both are closed right after the six stat
            // tiles.
            html.Append("<div class=\"card-content\"><div class=\"row\">");
            // The six tiles always appear in this order and use the day's stored strings as they
            // are; nothing here adds up the visits.
            AppendDayStat(html, "Zadati ruting", day.PlannedRouting);
            AppendDayStat(html, "Realizovane posete", day.RealizedVisits);
            AppendDayStat(html, "Posete van rutinga", day.OffRouteVisits);
            AppendDayStat(html, "Ukupno trebovanja", day.TotalOrders);
            AppendDayStat(html, "Trebovanja u poseti", day.OrdersInVisit);
            AppendDayStat(html, "Trebovano", day.OrderedAmount);
            html.Append("</div></div>");

            // Opens a responsive wrapper, the table and its header of six columns. A scheduled
            // visit row from AppendVisit fills these six columns in the same order: customer,
            // start, duration, end, note and the document cell.
            html.Append("<div class=\"table-responsive\"><table class=\"table table-borderless table-marketing-campaigns my-1\"><thead><tr><th>Ime komitenta</th><th>Pocetak</th><th>Trajanje</th><th>Zavrsetak</th><th>Bitna desavanja i dogovori sa kupcem</th><th></th></tr></thead><tbody>");
            // Rows follow the order of day.Visits. The data puts visits without a ScenarioId last,
            // so they are rendered at the bottom of each table.
            foreach (var visit in day.Visits)
            {
                AppendVisit(html, visit);
            }
            // Closes the table only. The responsive wrapper div stays open, so the summary written
            // next sits inside that wrapper.
            html.Append("</tbody></table>");

            // Writes the summary heading and the day's Summary text, inserted as it is. The three
            // closing tags here end the summary's inner div, its text div and the daily-review
            // div.
            html.Append("<div class=\"daily-review\"><div class=\"x_title\"><h4 class=\"name px-2\" style=\"font-weight: 400;\"> Rezime dana</h4><div class=\"clearfix\"></div></div><div><div class=\"yes-visit px-3 mb-2\">")
                .Append(day.Summary)
                .Append("</div></div></div>");

            // The first closing tag ends the table-responsive wrapper opened with the table, and
            // the second ends the card opened at the start of the method.
            html.Append("</div></div>");
        }

        /// <summary>
        /// Writes one stat tile with a muted title above the value. Both strings go in unencoded,
        /// and the column classes let six tiles share a row on the widest screens.
        /// </summary>
        private static void AppendDayStat(StringBuilder html, string title, string value)
        {
            html.Append("<div class=\"col-12 col-sm-6 col-md-6 col-lg-4 col-xl-3 col-xxl-2\"><div class=\"card text-center mt-2 mb-0\"><div class=\"card-content\"><div class=\"card-body\"><div class=\"text-muted line-ellipsis\">")
                .Append(title)
                .Append("</div><h3 class=\"mb-0\">")
                .Append(value)
                .Append("</h3></div></div></div></div>");
        }

        /// <summary>
        /// Writes one table row in one of two shapes. A visit without a ScenarioId becomes a red
        /// row marked as not carried out. Otherwise the row is clickable and shows the times, the
        /// note and, when present, a document link. Each row is followed by an empty row element.
        /// </summary>
        private static void AppendVisit(StringBuilder html, DemoVisit visit)
        {
            // A null ScenarioId is the only test for a visit that did not happen. Such entries in
            // DemoDays set just Customer, so the start, end, note and document fields are never
            // read for them.
            if (visit.ScenarioId == null)
            {
                // This row reuses the not-scheduled class and passes the literal text null to the
                // click script. Its first cell holds the customer text directly, with no inner
                // div, so the badge rule in ReportStyles, which targets a div inside the first
                // cell, does not add a badge here.
                html.Append("<tr style=\"color: rgb(86, 179, 247)\" class=\"enter-to-scenario-review not-scheduled\" href=\"null\" onclick=\"ReportServices.GoToScenarioReview('null')\"><td style=\"color:rgb(255, 80, 80)\">")
                    .Append(visit.Customer)
                    .Append("</td><td width=\"150\"><span style=\"color:rgb(255, 80, 80)\">Nerealizovana poseta</span></td><td></td><td></td><td></td><td></td><td></td></tr><tr></tr>");
                // Stops here so that a row without a ScenarioId gets none of the time, note or
                // document cells written below.
                return;
            }

            // An off-route visit (NotScheduled is true) gets blue text and the not-scheduled
            // class. Through ReportStyles that class puts a small badge before the customer name.
            // For example, a visit with a ScenarioId and NotScheduled set renders as a blue row
            // with the badge.
            html.Append(visit.NotScheduled
                ? "<tr style=\"color: rgb(86, 179, 247)\" class=\"enter-to-scenario-review not-scheduled\""
                : "<tr class=\"enter-to-scenario-review\"");
            // The ScenarioId is written twice, into href and into the inline onclick call. Because
            // this is raw markup, the click goes to a browser script function named in the string,
            // not to a Blazor event handler.
            html.Append(" href=\"").Append(visit.ScenarioId)
                .Append("\" onclick=\"ReportServices.GoToScenarioReview('").Append(visit.ScenarioId).Append("')\">")
                .Append("<td><div>").Append(visit.Customer).Append("</div></td>")
                .Append("<td>").Append(visit.Start).Append("</td>")
                .Append("<td>").Append(visit.Duration).Append("</td>")
                .Append("<td>").Append(visit.End).Append("</td>")
                .Append("<td>").Append(visit.Note).Append("</td>")
                .Append("<td style=\"max-width: 75px;\">");
            // The last cell gets a link to the document path only when DocumentId is set;
            // otherwise it stays empty. Several visits with the same note have no DocumentId and
            // so show no link.
            if (visit.DocumentId != null)
            {
                html.Append("<a href=\"/document/").Append(visit.DocumentId)
                    .Append("\"><i style=\"color:rgb(98, 143, 87)\" class=\"bx bx-check-double\"></i></a>");
            }
            // Closes the action cell and the row, then adds the empty row element that follows
            // every visit row in both shapes.
            html.Append("</td></tr><tr></tr>");
        }

        #endregion

        #region DEMO DATA

        /// <summary>
        /// One row of a day's visit table. Every field is display text: Start, Duration and End are
        /// already formatted and are never parsed or checked against each other. ScenarioId and
        /// NotScheduled decide which row shape AppendVisit writes.
        /// </summary>
        private class DemoVisit
        {
            public string ScenarioId { get; set; }
            public string Customer { get; set; }
            public string Start { get; set; }
            public string Duration { get; set; }
            public string End { get; set; }
            public string Note { get; set; }
            public string DocumentId { get; set; }
            public bool NotScheduled { get; set; }
        }

        /// <summary>
        /// One day card. The six stat fields are display strings kept separately from Visits, so
        /// they are printed as they are and never checked against the visit list; editing one does
        /// not update the other.
        /// </summary>
        private class DemoDay
        {
            public string Date { get; set; }
            public string PlannedRouting { get; set; }
            public string RealizedVisits { get; set; }
            public string OffRouteVisits { get; set; }
            public string TotalOrders { get; set; }
            public string OrdersInVisit { get; set; }
            public string OrderedAmount { get; set; }
            public string Summary { get; set; }
            public List<DemoVisit> Visits { get; set; }
        }

        /// <summary>
        /// Sample data for the daily section: five days, newest first, each with its stats, summary
        /// and visits. The field is static readonly, so every instance of the page shares the same
        /// list; readonly fixes only the reference, not the list's contents. In each day the visits
        /// without a ScenarioId come last and render as rows not carried out.
        /// </summary>
        private static readonly List<DemoDay> DemoDays = new List<DemoDay>
        {
            new DemoDay
            {
                // Traced through AppendVisit, the first day's list has fourteen entries with a
                // ScenarioId and one without. That gives fourteen clickable rows and one red row,
                // and one of the fourteen has NotScheduled set, so it gets the blue style and
                // badge. The stat strings on this line are shown as they are in the six tiles.
                Date = "17.09.2021.", PlannedRouting = "14", RealizedVisits = "14", OffRouteVisits = "1", TotalOrders = "6", OrdersInVisit = "7", OrderedAmount = "455.191,44",
                Summary = "Danas sam radila Lipovac Jasenovo i Brestovac. U Lumenu sam uradila  i za radnju i veleprodaju. Kod ostalih kupaca sam takođe radila redovna trebovanja i dopune. Dogovarala sam plaćanje za narednu nedelju obzirom da neću raditi naredne nedelje. Sporne kupce sam isprozivala za plaćanje, zvuk centar nam je pustio deo duga danas.",
                Visits = new List<DemoVisit>
                {
                    new DemoVisit { ScenarioId = "143b0aca-e16f-4e21-9e7d-b7d9a1095903", Customer = "ORION SZTR", Start = "07:54", Duration = "28 min", End = "08:22", Note = "Uradila sam ", DocumentId = "81ce4d4b-9e40-42ba-82cf-ed853274c912" },
                    new DemoVisit { ScenarioId = "6f7cae6d-bae9-47a4-9efa-162c3905c9e0", Customer = "LUMEN D.O.O.-mpo Lipovac", Start = "08:26", Duration = "17 min", End = "08:43", Note = "Dogovor oko dopune iz veleprodaje" },
                    new DemoVisit { ScenarioId = "f36ec4ea-c0d9-4e56-a52d-398a97d9c3f1", Customer = "KALEM DOO-veleprodaja", Start = "09:10", Duration = "31 min", End = "09:41", Note = "Uradila sam ", DocumentId = "96b61cea-161f-4fe0-ad37-f09b9d617fd7" },
                    new DemoVisit { ScenarioId = "605c03e1-6cd1-43f5-af41-7af1ba87cba9", Customer = "PIKO-JASENOVO", Start = "09:49", Duration = "15 min", End = "10:04", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "5178e183-a434-4fd3-8a35-855fccdf8882", Customer = "MIRAN DOO", Start = "10:09", Duration = "37 min", End = "10:46", Note = "Uradila sam ", DocumentId = "aeeba1cd-95eb-4242-be6f-3cd160f7d38e" },
                    new DemoVisit { ScenarioId = "9a63242f-9aee-4084-9d93-8072f0c60736", Customer = "VIDIK TR", Start = "11:17", Duration = "29 min", End = "11:46", Note = "Uradila sam ", DocumentId = "dd2f83c8-5852-49d0-ab3f-ac5850f590dd" },
                    new DemoVisit { ScenarioId = "8b0a697b-ee56-4562-b3c0-3d5afff7620d", Customer = "LUMEN D.O.O.", Start = "11:48", Duration = "41 min", End = "12:29", Note = "Uradila sam ", DocumentId = "6603bb55-f517-484e-9402-a9a71c07d146" },
                    new DemoVisit { ScenarioId = "38769d06-aa5d-48c9-9214-4c29d1c18ac1", Customer = "PIKO-BRESTOVAC", Start = "12:31", Duration = "19 min", End = "12:49", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "f27ac835-44ad-4755-a1b0-b0ffc3015eed", Customer = "FERUM SZUTR", Start = "12:58", Duration = "15 min", End = "13:13", Note = "Imaju veliki lager naše robe", NotScheduled = true },
                    new DemoVisit { ScenarioId = "bcce4e7c-5e1d-4a5e-b0db-021d6286fa54", Customer = "STRUJA SZTR", Start = "13:15", Duration = "22 min", End = "13:37", Note = "Uradila sam ", DocumentId = "0dd326ea-55f2-46e1-b553-c358239cfcd8" },
                    new DemoVisit { ScenarioId = "6e5ece68-9e36-440e-88bf-719f83e81ecb", Customer = "STR \"A-B\"", Start = "13:46", Duration = "24 min", End = "14:10", Note = "Uradila sam ", DocumentId = "f6cfbda5-67f1-4b9e-8aeb-2c8e030949fa" },
                    new DemoVisit { ScenarioId = "9990f91a-3d2b-44db-a77c-389e252ecfa6", Customer = "LUMEN D.O.O.-mpo Brestovac", Start = "14:26", Duration = "17 min", End = "14:42", Note = "Preuzela aparat za servis" },
                    new DemoVisit { ScenarioId = "2bc9d43d-0ca1-4e66-96a1-6acc84e28aa3", Customer = "ROSA TR - ANA JOVIĆ PR", Start = "15:17", Duration = "18 min", End = "15:34", Note = "Imaju dovoljno robe na stanju" },
                    new DemoVisit { ScenarioId = "d721f9a0-3b01-4b5d-8311-d9f34ea183a6", Customer = "VOLT TZR", Start = "15:35", Duration = "9 min", End = "15:44", Note = "Vlasnik nije bio u radnji, cula sam se sa njim" },
                    new DemoVisit { Customer = "ZK TRADE TR" },
                }
            },
            new DemoDay
            {
                Date = "16.09.2021.", PlannedRouting = "18", RealizedVisits = "16", OffRouteVisits = "1", TotalOrders = "9", OrdersInVisit = "6", OrderedAmount = "659.690,98",
                Summary = "Danas sam radila Hrastovo. U Ravnici sam uradila  artikala koji kreću na akciju. Kod ostalih kupaca sam radila redovna trebovanja robe i dogovarala plaćanje.",
                Visits = new List<DemoVisit>
                {
                    new DemoVisit { ScenarioId = "d24ca5f8-4d47-4adc-a02c-732b3588b907", Customer = "VELTA 101 - Hrastovo", Start = "07:47", Duration = "13 min", End = "08:01", Note = "Ni oni ne mogu da poruče dopunu, stiže im roba dirigovano po izlaznosti", NotScheduled = true },
                    new DemoVisit { ScenarioId = "35717a2c-2032-4ffa-abba-68add9d421fb", Customer = "DOMEL DOO - mpo1", Start = "08:39", Duration = "27 min", End = "09:06", Note = "Imaju veliki lager naše robe" },
                    new DemoVisit { ScenarioId = "fb1d444a-446c-4600-a310-7607a423adef", Customer = "KORALIS-Prod 3", Start = "09:07", Duration = "18 min", End = "09:25", Note = "Uradila sam ", DocumentId = "8c64d978-1bb4-49db-8778-365dc6e54e92" },
                    new DemoVisit { ScenarioId = "74078ece-7f35-441d-8cfe-59577716aacc", Customer = "VELTA 102 - Hrastovo", Start = "09:25", Duration = "22 min", End = "09:47", Note = "Dopunila policu akcijskom robom" },
                    new DemoVisit { ScenarioId = "2d28e9c6-cb7e-44bc-b94b-c7db38c1c73f", Customer = "KOVAN STR", Start = "09:51", Duration = "16 min", End = "10:07", Note = "Imaju dovoljno mini elektrika na stanju" },
                    new DemoVisit { ScenarioId = "ff5b20dc-21f9-4bf7-8d71-72f15fe4756b", Customer = "RAVNICA DOO", Start = "10:09", Duration = "27 min", End = "10:36", Note = "Uradila sam ", DocumentId = "f653f783-77ba-4c25-9957-d01f3da9a1c8" },
                    new DemoVisit { ScenarioId = "2d2a068a-8ebd-429b-b2ba-684e1712e1cb", Customer = "KORPA-HRASTOVO 701", Start = "10:53", Duration = "33 min", End = "11:26", Note = "Sva naša roba je dobro pozicionirana. Najavila povrat" },
                    new DemoVisit { ScenarioId = "ebd17870-efbc-49d9-b0b0-479c7f637821", Customer = "RONDO 1", Start = "11:36", Duration = "29 min", End = "12:04", Note = "Marko je juče poručio robu" },
                    new DemoVisit { ScenarioId = "f16a967d-388e-4e2d-8353-f9fd79d1704e", Customer = "AGORA-201 HRASTOVO VELIKI TRG", Start = "12:12", Duration = "43 min", End = "12:55", Note = "Uradila sam " },
                    new DemoVisit { ScenarioId = "9f2cdf29-340c-4e49-94ae-64c3681a200a", Customer = "LIPA PRODAVNICA", Start = "13:14", Duration = "16 min", End = "13:30", Note = "Uradila sam ", DocumentId = "ddd90ec7-5b10-42a6-8306-c31477b730a2" },
                    new DemoVisit { ScenarioId = "fcd165af-0c85-4b16-ad1c-16bbeb4a2fde", Customer = "KORALIS d.o.o.", Start = "13:38", Duration = "23 min", End = "14:00", Note = "Uradila sam ", DocumentId = "a5cb6fcc-1afe-401c-be64-1ad2d39236db" },
                    new DemoVisit { ScenarioId = "8448af85-5d04-424f-b7ff-7fc5d4c3be94", Customer = "RONDO doo", Start = "14:03", Duration = "18 min", End = "14:21", Note = "Uradila sam ", DocumentId = "d6b7a4ec-dbb0-4c42-a476-9131a1850548" },
                    new DemoVisit { ScenarioId = "efcb812b-17a3-4852-95fe-5b4226c8207e", Customer = "VELTA 103 - Hrastovo", Start = "14:22", Duration = "16 min", End = "14:38", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "13ac5abc-22dc-4d08-ad17-40ec1a58cb24", Customer = "DOMEL DOO", Start = "14:43", Duration = "15 min", End = "14:58", Note = "Uradila sam ", DocumentId = "223bcce1-1965-4b06-a4cb-12ee2bf47634" },
                    new DemoVisit { ScenarioId = "f263221c-5a6a-4ae7-ac73-5296b636f1db", Customer = "PIKO-HRASTOVO", Start = "15:03", Duration = "42 min", End = "15:44", Note = "Odštampala i postavila cene koje su nedostajale" },
                    new DemoVisit { ScenarioId = "0d81a94b-e313-42e8-97f6-29775dcc2287", Customer = "GASTRA-301-HRASTOVO 2", Start = "15:53", Duration = "52 min", End = "16:45", Note = "Sva roba dobro pozicionirana" },
                    new DemoVisit { Customer = "KVADRAT-HRASTOVO 1" },
                    new DemoVisit { Customer = "AGORA-202 HRASTOVO" },
                    new DemoVisit { Customer = "Tekstilko str, Ilić Goran pr" },
                }
            },
            new DemoDay
            {
                Date = "15.09.2021.", PlannedRouting = "17", RealizedVisits = "16", OffRouteVisits = "1", TotalOrders = "9", OrdersInVisit = "6", OrderedAmount = "197.177,64",
                Summary = "Danas sam radila Jelovik Bukovo i Javorje. Kod kupaca sam imala redovne aktivnosti pakovanje robe i izrada trebovanja. U Velta objektu u Bukovu nisu mogli da urade dopunu akcijske robe.",
                Visits = new List<DemoVisit>
                {
                    new DemoVisit { ScenarioId = "e02a6eb3-df08-4292-bbde-6b0e806ea2f1", Customer = "BRENTA DOO", Start = "07:49", Duration = "23 min", End = "08:12", Note = "Uradila sam ", DocumentId = "9bb6d400-285c-49ed-8ca4-fdafeb93fb18" },
                    new DemoVisit { ScenarioId = "75c948b3-cddb-4e9b-a098-b5ca29286a21", Customer = "ALAT STR.", Start = "08:16", Duration = "18 min", End = "08:35", Note = "Uradila sam ", DocumentId = "6d78e15c-758c-41d8-a991-eed3abfeaf06" },
                    new DemoVisit { ScenarioId = "f86f0a38-6271-4c0e-8534-83f2832014fc", Customer = "PIKO-MARKET JELOVIK", Start = "08:38", Duration = "16 min", End = "08:54", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "b48ab9fb-8a08-486b-8b7c-68d80f7b6b4c", Customer = "RONDO 2", Start = "09:20", Duration = "30 min", End = "09:49", Note = "Sva naša roba izložena i obeležena" },
                    new DemoVisit { ScenarioId = "ef11989f-c15b-46e7-b2c7-7b6cef796d62", Customer = "MAJSTOR STR", Start = "10:09", Duration = "18 min", End = "10:27", Note = "Uradila sam ", DocumentId = "6a1890d4-efe7-44a5-b01e-f86d703281b6" },
                    new DemoVisit { ScenarioId = "529b53c9-d168-485d-9d41-13d67c9f6539", Customer = "GASTRA-302-GRABOVO", Start = "10:41", Duration = "12 min", End = "10:53", Note = "Popravila sam pozicije na polici" },
                    new DemoVisit { ScenarioId = "13523645-efbe-4514-9384-df1d1cbc7a4a", Customer = "MIRAN DOO - Javorje", Start = "11:05", Duration = "52 min", End = "11:58", Note = "Uradila sam ", DocumentId = "ec531fa7-fcc2-468a-88dc-ff6b6aae8a9b" },
                    new DemoVisit { ScenarioId = "5225fd9a-ad5e-4cef-9728-e3a975a0c097", Customer = "SVETLO D.O.O.", Start = "12:28", Duration = "16 min", End = "12:44", Note = "Uradila sam ", DocumentId = "996a9941-b75b-4036-8618-1bdf64bae793" },
                    new DemoVisit { ScenarioId = "f14e00d8-ebaf-45ff-818a-d3d2b47e41ce", Customer = "ZAREZ", Start = "12:45", Duration = "21 min", End = "13:06", Note = "Uradila sam . Do kraja nedelje će isplatiti polovinu duga", DocumentId = "9be5598c-a2d9-432b-8563-725f7e362ec7", NotScheduled = true },
                    new DemoVisit { ScenarioId = "1780e755-eb08-4b6a-95e2-08e33eef21d0", Customer = "STR VIKOM BUKOVO", Start = "13:08", Duration = "15 min", End = "13:23", Note = "Nemaju potrebu za robom" },
                    new DemoVisit { ScenarioId = "2c965f7d-51c8-4279-b36f-891ad53b9e68", Customer = "BOROVINA DOO", Start = "13:40", Duration = "15 min", End = "13:55", Note = "Vlasnika sam zvala za plaćanje pošto nije bio u radnji" },
                    new DemoVisit { ScenarioId = "4393d10d-677d-40db-acd8-aaeaa0d237ab", Customer = "VELTA 104 - Bukovo", Start = "13:56", Duration = "21 min", End = "14:17", Note = "Poslovođa nije mogla da trrebuje dopunu Luna činija, javiće mi ako im stigle dirigovano po izlaznosti" },
                    new DemoVisit { ScenarioId = "6c357a76-9d89-48a1-b18e-1f5dac4a0bd3", Customer = "KUĆNIK-BUKOVO", Start = "14:27", Duration = "10 min", End = "14:37", Note = "Čekaju nalog od nadredjenih za povrat ro e obzirom da je završena akcija" },
                    new DemoVisit { ScenarioId = "4daa3b9a-a91d-4c2e-a75b-18cb817f3201", Customer = "AKVAL 099 DOO", Start = "15:19", Duration = "11 min", End = "15:30", Note = "Nemaju potrebu za dopunom" },
                    new DemoVisit { ScenarioId = "7882d7d0-d7b1-4794-93dd-c6416279b32d", Customer = "VENTRA D.O.O.", Start = "15:32", Duration = "24 min", End = "15:56", Note = "Uradila sam  i ostavila vlasniku na odobrenje" },
                    new DemoVisit { ScenarioId = "9ae3b7bb-6948-4581-a83d-3e48ba476b12", Customer = "Elmira E01 Jelovik", Start = "16:01", Duration = "13 min", End = "16:14", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { Customer = "VOLTAŽA-401 BUKOVO" },
                    new DemoVisit { Customer = "REZERVA S.Z.T.K.R." },
                }
            },
            new DemoDay
            {
                Date = "14.09.2021.", PlannedRouting = "17", RealizedVisits = "16", OffRouteVisits = "0", TotalOrders = "7", OrdersInVisit = "6", OrderedAmount = "348.885,16",
                Summary = "Danas sam radila Vrbovo. U Rondu je popis u toku, pa nisam mogla da dopunim policu jer su popisi ali posuđe tad, samo sam postojeću robu preuredila jer su sa sve celofanom kačili špatule. U Zvuk centru sam se dogovorila oko plaćanja, danas su pustili 200.000 a u naredne dve nedelje će nam uplatiti ceo dug, jer očekuju veliki priliv u narednom periodu. Kod ostalih kupaca sam radila dopune robe.",
                Visits = new List<DemoVisit>
                {
                    new DemoVisit { ScenarioId = "297e1494-91b4-49f7-9499-2aacec30af86", Customer = "RONDO 3", Start = "07:52", Duration = "31 min", End = "08:23", Note = "Postojeću robu na polici sam popravila, skinula celofan sa svih spatula" },
                    new DemoVisit { ScenarioId = "d51856fe-eb96-42c4-8681-3caf57e3f1cc", Customer = "KLIMA SERVIS DOO VRBOVO", Start = "08:43", Duration = "33 min", End = "09:16", Note = "Uradila sam ", DocumentId = "ecba1df1-af76-43fa-b3f3-69a8f3014786" },
                    new DemoVisit { ScenarioId = "6f0d2860-1944-4dbe-9a21-85f56d6180c6", Customer = "PIKO-VRBOVO", Start = "09:23", Duration = "21 min", End = "09:44", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "d202ddc0-0991-4bd9-b663-63296d490d99", Customer = "SAVATEH ZTR", Start = "10:00", Duration = "34 min", End = "10:34", Note = "Uradila sam ", DocumentId = "7b52839f-fdf6-48ae-a3c7-f97818a849ad" },
                    new DemoVisit { ScenarioId = "f19daed3-6f76-4098-b158-44f80eb39ad7", Customer = "LAMPA DOO-Ulica Lipa", Start = "10:35", Duration = "16 min", End = "10:51", Note = "Dogovor oko dopune" },
                    new DemoVisit { ScenarioId = "7aab3e5b-45de-4864-ac99-2bbcc82a0b3b", Customer = "ŽICA STR", Start = "10:54", Duration = "13 min", End = "11:07", Note = "Uradila sam ", DocumentId = "acbac4d8-9cf8-48e7-8c64-bb44440dfcce" },
                    new DemoVisit { ScenarioId = "1c15b56c-4eb5-477d-bdb7-d8e2da5c224e", Customer = "NIKOLIĆ INSTAL SZTKR", Start = "11:08", Duration = "23 min", End = "11:31", Note = "Imaju dovoljno robe na stanju" },
                    new DemoVisit { ScenarioId = "5a4a7669-c38c-4992-9007-7d59c35553a8", Customer = "VOZ PREVOZ DOO - OGRANAK CENTAR", Start = "11:31", Duration = "21 min", End = "11:53", Note = "Uradila sam ", DocumentId = "5e52f8f0-20e2-4064-9063-9b77db4b36ff" },
                    new DemoVisit { ScenarioId = "43502661-d786-4ea2-a47a-24d621e53c28", Customer = "DIGITRON-VRBOVO", Start = "11:56", Duration = "9 min", End = "12:05", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "16d923ea-88df-4250-a81e-fe33e676c3c7", Customer = "ZVUK CENTAR-VRBOVO", Start = "12:05", Duration = "20 min", End = "12:25", Note = "Uradila sam manju dopunu aparata", DocumentId = "f8ee9ae3-3cb7-4aab-88af-2392275d9925" },
                    new DemoVisit { ScenarioId = "593663e7-966e-4dc1-8b52-8065ee89cec1", Customer = "GASTRA-303-VRBOVO", Start = "12:59", Duration = "10 min", End = "13:09", Note = "Popravila sam pozicije" },
                    new DemoVisit { ScenarioId = "2583fadf-4a72-4945-911e-15c79b058386", Customer = "VELTA 105 - VRBOVO", Start = "13:12", Duration = "27 min", End = "13:39", Note = "Izložila tegle i escajge" },
                    new DemoVisit { ScenarioId = "a8492319-d8de-469c-b6de-1cc4c22a15b0", Customer = "PRIZMA", Start = "13:59", Duration = "18 min", End = "14:17", Note = "Imaju dovoljno robe na stanju" },
                    new DemoVisit { ScenarioId = "9d0d0672-8ce9-47f2-9273-d9df66477ea9", Customer = "ZVUK CENTAR VELEPRODAJA", Start = "14:24", Duration = "60 min", End = "15:24", Note = "U naredne dve nedelje će uplatiti gotovo ceo dug", DocumentId = "dde480ce-17ce-4c78-abdf-598e7c9d7fee" },
                    new DemoVisit { ScenarioId = "d41b1eed-9084-4bfc-b8c0-d6c1cefac1c9", Customer = "ZVUK CENTAR-VRBOVO 3", Start = "15:29", Duration = "16 min", End = "15:45", Note = "Nemaju potrebu za robom" },
                    new DemoVisit { ScenarioId = "48fa7192-012c-4977-9b6f-a2825081b3ce", Customer = "GASTRA-304-VRBOVO 2", Start = "15:59", Duration = "7 min", End = "16:06", Note = "Popravila sam pozicije" },
                    new DemoVisit { Customer = "LUKAS TR" },
                }
            },
            new DemoDay
            {
                Date = "13.09.2021.", PlannedRouting = "18", RealizedVisits = "17", OffRouteVisits = "0", TotalOrders = "4", OrdersInVisit = "4", OrderedAmount = "99.012,01",
                Summary = "Danas sam radila Topolje i Gornje Kruškovo. Kod kupaca sam radila dopune robe po potrebi. U sistemima sam se trudila da što bolje pozicioniram robu. U Rondu i Velti sam sredila akcijske police.",
                Visits = new List<DemoVisit>
                {
                    new DemoVisit { ScenarioId = "0284bce6-ba09-4c46-9b3a-add20b562e40", Customer = "RONDO 4", Start = "07:36", Duration = "48 min", End = "08:25", Note = "Presložila rende policu" },
                    new DemoVisit { ScenarioId = "d656308b-97ff-4406-adb3-7da7de129147", Customer = "KUĆNIK-TOPOLJE", Start = "08:32", Duration = "11 min", End = "08:43", Note = "Popravila pozicije" },
                    new DemoVisit { ScenarioId = "5bf1b518-352c-4585-82c1-21438ceb10de", Customer = "SIJALICA-ULICA BREZA", Start = "08:47", Duration = "18 min", End = "09:05", Note = "Uradila sam dopunu sijalica mora vlasnik da odobri" },
                    new DemoVisit { ScenarioId = "ed193c7d-55e7-4892-ae9d-e2f60942896c", Customer = "RUŽA TRADE D.O.O.", Start = "09:31", Duration = "10 min", End = "09:41", Note = "Nemaju potrebu za robom" },
                    new DemoVisit { ScenarioId = "8b97fa03-9d4b-43f3-a6d1-7970f29615ea", Customer = "Kabel SZTR", Start = "09:42", Duration = "30 min", End = "10:12", Note = "Uradila sam ", DocumentId = "cf6a85d3-c5a4-4900-b1ad-41edbccf7a2b" },
                    new DemoVisit { ScenarioId = "b48a93e1-614c-44d0-9aed-a0dc4b589bd3", Customer = "RUŽA TRADE D.O.O. - mpo", Start = "10:14", Duration = "27 min", End = "10:40", Note = "Uradila sam ", DocumentId = "eed85d52-075a-47b1-91f8-2712255ecea9" },
                    new DemoVisit { ScenarioId = "c9aab3d5-55a1-4e88-a246-28a1a6dcf7ba", Customer = "PIKO-GORNJE KRUŠKOVO", Start = "10:44", Duration = "14 min", End = "10:58", Note = "Vesna je uradila  sijalica" },
                    new DemoVisit { ScenarioId = "d4c3d8f9-7818-4bec-88c4-356129d53e0e", Customer = "POPRAVKA I PRODAJA PAVLOVIĆ", Start = "11:04", Duration = "17 min", End = "11:21", Note = "Uradila sam . Danas će nam uplatiti deo duga", DocumentId = "7dd2b1b8-ce4c-45b2-b6f5-033126ae8917" },
                    new DemoVisit { ScenarioId = "35aaf94b-b347-4078-9fc7-97026a233e6c", Customer = "VELTA 106 - Gornje Kruškovo", Start = "11:24", Duration = "12 min", End = "11:36", Note = "Roba za akciju je poručeno, ali nije još uvek stigla. Polica je spremna kada roba stigne za izlaganje" },
                    new DemoVisit { ScenarioId = "e637e3be-e664-4813-a81a-799b3439c917", Customer = "DOMIKA DOO-TOPOLJE", Start = "11:55", Duration = "14 min", End = "12:09", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "cb01ebe3-6c26-423f-ad45-7bb16ac989f3", Customer = "BRZI KUP-601 TOPOLJE", Start = "12:09", Duration = "25 min", End = "12:34", Note = "Uradila sam " },
                    new DemoVisit { ScenarioId = "d0fe09ce-f216-4b0e-adcd-4d226ec63d60", Customer = "VELTA 107 - Topolje", Start = "12:47", Duration = "18 min", End = "13:06", Note = "Dopunila policu teglama i označila akciju" },
                    new DemoVisit { ScenarioId = "d3184847-abba-40db-b6ad-0ac4b00a7ece", Customer = "AGORA-203 TOPOLJE Veliki trg", Start = "13:13", Duration = "36 min", End = "13:49", Note = "Sva naša roba je dobro pozicionirana i obeležena" },
                    new DemoVisit { ScenarioId = "2fda4c8e-4be7-4c5b-8aec-1cce4f10889c", Customer = "VOLTAŽA-402-TOPOLJE", Start = "13:50", Duration = "11 min", End = "14:01", Note = "Sva roba je dobro pozicionirana i obeležena" },
                    new DemoVisit { ScenarioId = "2b140195-90bd-47c6-8b0a-aaad36f964a8", Customer = "VRHOVI DOO", Start = "14:09", Duration = "20 min", End = "14:29", Note = "Dogovor oko dopune robe" },
                    new DemoVisit { ScenarioId = "33285402-55a7-4e0b-bd57-63928b1e61b9", Customer = "PIKO-TOPOLJE", Start = "14:38", Duration = "27 min", End = "15:04", Note = "Sva naša roba je dobro pozicionirana" },
                    new DemoVisit { ScenarioId = "ec37be10-b7c5-40c5-93d0-659b19f6f808", Customer = "GAVRILO INSTALACIJE", Start = "15:35", Duration = "26 min", End = "16:01", Note = "Uradila sam ", DocumentId = "d8b7a81e-380c-45de-9b00-6cb15fbbf70d" },
                    new DemoVisit { Customer = "PALETA DOO GORNJE KRUŠKOVO" },
                }
            },
        };

        /// <summary>
        /// Pre-rendered SVG of a two-slice pie with its legend and callout labels. All shapes,
        /// percentages and counts are literal text in the string, so changing the figures means
        /// editing this markup by hand.
        /// </summary>
        private const string VisitsChart = "<span data-role=\"chart\" class=\" k-chart\" style=\"position: relative;\"><svg style=\"width: 100%; height: 100%; overflow: hidden;\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\"><defs></defs>\n                                        <g><path d=\"M0 0 L 738 0 738 400 0 400Z\" stroke=\"none\" fill=\"none\"></path><path d=\"M0 0 L 0 0 0 0 0 0Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path><g><g></g></g><g><g><text style=\"font:16px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"304\" y=\"29\" stroke=\"none\" fill=\"#8e8e8e\" fill-opacity=\"1\">Realizacija poseta</text></g></g><g></g><g><g><g transform=\"matrix(1,0,0,1,273.5,371)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#8BC34A\" stroke-width=\"0\" fill=\"#8BC34A\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Realizovane</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 87 0 87 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g><g transform=\"matrix(1,0,0,1,366.5,371)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#F44336\" stroke-width=\"0\" fill=\"#F44336\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Nerealizovane</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 98 0 98 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g></g></g><g><g><path d=\"M404.164 316 L 407.773 327.7 453.065 327.7\" stroke=\"#939393\" stroke-width=\"2\" fill=\"none\"></path><path d=\"M333.836 88 L 323.256 53.7 301.478 53.7\" stroke=\"#939393\" stroke-width=\"2\" fill=\"none\"></path><g><path d=\"M369 90.7 C 395.363 90.7 421.617 100.441 441.6 117.638 461.582 134.834 475.128 159.343 479.057 185.412 482.986 211.48 477.266 238.893 463.24 261.215 449.214 283.538 426.998 300.585 401.806 308.355 376.614 316.126 348.656 314.556 324.492 304.013 300.329 293.471 280.161 274.044 268.722 250.291 257.284 226.539 254.669 198.658 261.492 173.193 268.316 147.729 284.52 124.891 306.302 110.04 L 369 202Z\" stroke=\"none\" fill=\"#8BC34A\"></path><path d=\"M369 90.7 C 395.363 90.7 421.617 100.441 441.6 117.638 461.582 134.834 475.128 159.343 479.057 185.412 482.986 211.48 477.266 238.893 463.24 261.215 449.214 283.538 426.998 300.585 401.806 308.355 376.614 316.126 348.656 314.556 324.492 304.013 300.329 293.471 280.161 274.044 268.722 250.291 257.284 226.539 254.669 198.658 261.492 173.193 268.316 147.729 284.52 124.891 306.302 110.04 L 369 202Z\" stroke=\"#fff\" stroke-width=\"1\" stroke-opacity=\"0.2\" fill=\"#fff\" fill-opacity=\"0.2\" style=\"display: none;\"></path></g><g><path d=\"M306.302 110.04 C 324.645 97.534 346.799 90.7 369 90.7 L 369 202Z\" stroke=\"none\" fill=\"#F44336\"></path><path d=\"M306.302 110.04 C 324.645 97.534 346.799 90.7 369 90.7 L 369 202Z\" stroke=\"#fff\" stroke-width=\"1\" stroke-opacity=\"0.2\" fill=\"#fff\" fill-opacity=\"0.2\" style=\"display: none;\"></path></g></g></g><g><path d=\"M461.565 310.7 L 539.565 310.7 539.565 344.7 461.565 344.7Z\" stroke=\"#000\" stroke-width=\"0\" stroke-opacity=\"0.5\" fill=\"none\"></path><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"468.5651942918712\" y=\"325.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">Realizovane:</text><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"470.5651942918712\" y=\"337.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">90,48% (76)</text></g><g><path d=\"M205.978 36.7 L 292.978 36.7 292.978 70.7 205.978 70.7Z\" stroke=\"#000\" stroke-width=\"0\" stroke-opacity=\"0.5\" fill=\"none\"></path><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"212.9778178281374\" y=\"51.69999999999999\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">Nerealizovane:</text><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"225.4778178281374\" y=\"63.69999999999999\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">9,52% (8)</text></g></g></svg></span>";

        /// <summary>
        /// Pre-rendered SVG of a second two-slice pie, built the same way as VisitsChart. Its
        /// labels and percentages are fixed text inside the string.
        /// </summary>
        private const string OrdersChart = "<span data-role=\"chart\" class=\" k-chart\" style=\"position: relative;\"><svg style=\"width: 100%; height: 100%; overflow: hidden;\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\"><defs></defs>\n                                        <g><path d=\"M0 0 L 737 0 737 400 0 400Z\" stroke=\"none\" fill=\"none\"></path><path d=\"M0 0 L 0 0 0 0 0 0Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path><g><g></g></g><g><g><text style=\"font:16px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"264\" y=\"29\" stroke=\"none\" fill=\"#8e8e8e\" fill-opacity=\"1\">Realizacija posete/</text></g></g><g></g><g><g><g transform=\"matrix(1,0,0,1,262.5,371)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#d9d9d9\" stroke-width=\"0\" fill=\"#d9d9d9\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Bez trebovanja</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 101 0 101 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g><g transform=\"matrix(1,0,0,1,369.5,371)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#8BC34A\" stroke-width=\"0\" fill=\"#8BC34A\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Sa m</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 105 0 105 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g></g></g><g><g><path d=\"M477.55 250.379 L 482.782 252.7 501.589 252.7\" stroke=\"#939393\" stroke-width=\"2\" fill=\"none\"></path><path d=\"M259.45 153.621 L 241.39 133.7 237.39 133.7\" stroke=\"#939393\" stroke-width=\"2\" fill=\"none\"></path><g><path d=\"M368.5 90.7 C 393.089 90.7 417.601 99.134 436.984 114.264 456.368 129.394 470.5 151.125 476.47 174.979 482.44 198.832 480.209 224.658 470.238 247.135 460.266 269.612 442.616 288.597 420.926 300.18 399.235 311.762 373.64 315.868 349.415 311.652 325.19 307.435 302.488 294.923 285.986 276.693 L 368.5 202Z\" stroke=\"none\" fill=\"#d9d9d9\"></path><path d=\"M368.5 90.7 C 393.089 90.7 417.601 99.134 436.984 114.264 456.368 129.394 470.5 151.125 476.47 174.979 482.44 198.832 480.209 224.658 470.238 247.135 460.266 269.612 442.616 288.597 420.926 300.18 399.235 311.762 373.64 315.868 349.415 311.652 325.19 307.435 302.488 294.923 285.986 276.693 L 368.5 202Z\" stroke=\"#fff\" stroke-width=\"1\" stroke-opacity=\"0.2\" fill=\"#fff\" fill-opacity=\"0.2\" style=\"display: none;\"></path></g><g><path d=\"M285.986 276.693 C 266.844 255.547 256.316 226.82 257.261 198.312 258.206 169.804 270.613 141.838 291.114 122.006 311.614 102.174 339.976 90.7 368.5 90.7 L 368.5 202Z\" stroke=\"none\" fill=\"#8BC34A\"></path><path d=\"M285.986 276.693 C 266.844 255.547 256.316 226.82 257.261 198.312 258.206 169.804 270.613 141.838 291.114 122.006 311.614 102.174 339.976 90.7 368.5 90.7 L 368.5 202Z\" stroke=\"#fff\" stroke-width=\"1\" stroke-opacity=\"0.2\" fill=\"#fff\" fill-opacity=\"0.2\" style=\"display: none;\"></path></g></g></g><g><path d=\"M510.089 235.7 L 600.089 235.7 600.089 269.7 510.089 269.7Z\" stroke=\"#000\" stroke-width=\"0\" stroke-opacity=\"0.5\" fill=\"none\"></path><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"517.088624630053\" y=\"250.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">Bez trebovanja:</text><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"525.088624630053\" y=\"262.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">63,29% (50)</text></g><g><path d=\"M134.89 116.7 L 228.89 116.7 228.89 150.7 134.89 150.7Z\" stroke=\"#000\" stroke-width=\"0\" stroke-opacity=\"0.5\" fill=\"none\"></path><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"141.8899716052074\" y=\"131.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">Sa m:</text><text style=\"font:11px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"151.8899716052074\" y=\"143.7\" stroke=\"none\" fill=\"#000\" fill-opacity=\"1\">36,71% (29)</text></g></g></svg></span>";

        /// <summary>
        /// Pre-rendered SVG line chart with axis labels, gridlines and two series. It declares a
        /// clipPath with a fixed id and points to it by that id. If this markup were rendered twice
        /// on one page, both copies would share that id.
        /// </summary>
        private const string OrderedChart = "<span data-role=\"chart\" class=\" k-chart\" style=\"position: relative;\"><svg style=\"width: 100%; height: 100%; overflow: hidden;\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\"><defs><clipPath id=\"kdef3\"><path d=\"M57.5 50.5 L 601.5 50.5 601.5 332.5 57.5 332.5Z\" stroke=\"#000\" stroke-linejoin=\"miter\" fill=\"none\"></path></clipPath></defs>\n                                        <g><path d=\"M0 0 L 738 0 738 400 0 400Z\" stroke=\"none\" fill=\"#fff\"></path><path d=\"M57 50 L 601 50 601 331.553 57 331.553Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path><g><g><path d=\"M57.5 50.5 L 57.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M166.5 50.5 L 166.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M275.5 50.5 L 275.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M383.5 50.5 L 383.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M492.5 50.5 L 492.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M601.5 50.5 L 601.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path></g><g><path d=\"M57.5 332.5 L 601.5 332.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 291.5 L 601.5 291.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 251.5 L 601.5 251.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 211.5 L 601.5 211.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 171.5 L 601.5 171.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 130.5 L 601.5 130.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 90.5 L 601.5 90.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path><path d=\"M57.5 50.5 L 601.5 50.5\" stroke=\"#dfdfdf\" stroke-width=\"1\" fill=\"none\"></path></g><g><g></g></g><g clip-path=\"url(#kdef3)\"><g><path d=\"M111.4 148.467 C 147.63 121.076 183.97 66.213 220.2 66.213 256.43 66.213 292.77 252.245 329 252.245 365.23 252.245 401.57 191.225 437.8 191.225 474.03 191.225 510.37 258.261 546.6 291.729\" stroke=\"#ff6800\" stroke-width=\"2\" fill=\"none\"></path><path d=\"M111.4 331.553 C 147.63 331.553 183.97 331.553 220.2 331.553 256.43 331.553 292.77 331.553 329 331.553 365.23 331.553 401.57 331.553 437.8 331.553 474.03 331.553 510.37 331.553 546.6 331.553\" stroke=\"#a0a700\" stroke-width=\"2\" fill=\"none\"></path><circle cx=\"111.4\" cy=\"148.467\" r=\"4\" stroke=\"#ff6800\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"111.4\" cy=\"331.553\" r=\"4\" stroke=\"#a0a700\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"220.2\" cy=\"66.213\" r=\"4\" stroke=\"#ff6800\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"220.2\" cy=\"331.553\" r=\"4\" stroke=\"#a0a700\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"329\" cy=\"252.245\" r=\"4\" stroke=\"#ff6800\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"329\" cy=\"331.553\" r=\"4\" stroke=\"#a0a700\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"437.8\" cy=\"191.225\" r=\"4\" stroke=\"#ff6800\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"437.8\" cy=\"331.553\" r=\"4\" stroke=\"#a0a700\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"546.6\" cy=\"291.729\" r=\"4\" stroke=\"#ff6800\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle><circle cx=\"546.6\" cy=\"331.553\" r=\"4\" stroke=\"#a0a700\" stroke-width=\"2\" stroke-opacity=\"1\" fill=\"#fff\" fill-opacity=\"1\"></circle></g></g><g transform=\"matrix(0.707107,-0.707107,0.707107,0.707107,-235.402642,200.791223)\"><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"79.9\" y=\"351.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">17.09.2021.</text></g><g transform=\"matrix(0.707107,-0.707107,0.707107,0.707107,-203.53586,277.724441)\"><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"188.70000000000002\" y=\"351.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">16.09.2021.</text></g><g transform=\"matrix(0.707107,-0.707107,0.707107,0.707107,-171.669078,354.657659)\"><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"297.5\" y=\"351.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">15.09.2021.</text></g><g transform=\"matrix(0.707107,-0.707107,0.707107,0.707107,-139.802296,431.590877)\"><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"406.29999999999995\" y=\"351.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">14.09.2021.</text></g><g transform=\"matrix(0.707107,-0.707107,0.707107,0.707107,-107.935513,508.524095)\"><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"515.1\" y=\"351.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">13.09.2021.</text></g><g></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"41\" y=\"335.553\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">0</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"295.331\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">100.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"255.10899999999998\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">200.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"214.888\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">300.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"174.666\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">400.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"134.444\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">500.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"94.222\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">600.000</text></g><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"5\" y=\"54\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">700.000</text></g></g><g><g><text style=\"font:16px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"331\" y=\"29\" stroke=\"none\" fill=\"#8e8e8e\" fill-opacity=\"1\">Trebovano</text></g></g><g></g><g><g><g transform=\"matrix(1,0,0,1,612,183.5)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#ff6800\" stroke-width=\"0\" fill=\"#ff6800\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Trebovano</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 78 0 78 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g><g transform=\"matrix(1,0,0,1,612,197.5)\"><path d=\"M0 5.5 L 15 5.5 15 8.5 0 8.5Z\" stroke=\"#a0a700\" stroke-width=\"0\" fill=\"#a0a700\"></path><g><text style=\"font:12px Arial, Helvetica, sans-serif;white-space:pre;\" x=\"21\" y=\"11\" stroke=\"none\" fill=\"#232323\" fill-opacity=\"1\">Neto realizovano</text></g><path style=\"cursor:pointer;\" d=\"M0 0 L 111 0 111 14 0 14Z\" stroke=\"none\" fill=\"#fff\" fill-opacity=\"0\"></path></g></g></g><g></g></g></svg></span>";

        /// <summary>
        /// Places the three charts in equal thirds of a row with a fixed height of 400 pixels.
        /// Joining const strings is itself a constant expression, so this value is fixed when the
        /// code is compiled and does not depend on where the constants are declared.
        /// </summary>
        private const string ChartsMarkup = "<div class=\"col-12\"><div class=\"card\"><div class=\"card-content\"><div class=\"card-body\"><div class=\"row\" style=\"height: 400px\">"
            + "<div class=\"col-4\">" + VisitsChart + "</div>\n                            "
            + "<div class=\"col-4\">" + OrdersChart + "</div>\n                            "
            + "<div class=\"col-4\">" + OrderedChart + "</div>"
            + "</div></div></div></div></div>\n\n    ";

        /// <summary>
        /// A style element emitted as markup after the report. Its rules are not scoped to this
        /// component and apply to the whole page once it renders. The not-scheduled rule draws the
        /// badge before a div in a row's first cell, which ties it to the cell structure
        /// AppendVisit writes.
        /// </summary>
        private const string ReportStyles = "<style>\n    .commercial-report {\n        margin-left: 32px;\n        width: calc(100% - 30px);\n    }\n    .commercial-report > .ddluser-container {\n        padding-left: 0;\n        padding-top: 0;\n    }\n\n    .commercial-report .table > tbody > tr > td {\n        line-height: 18px;\n    }\n\n\n    footer {\n        padding: 12px 48px 0;\n    }\n\n\n    div.box {\n        height: inherit;\n        border: 1px solid #ffffff;\n        background-color: #ffffff;\n        padding: 15px;\n    }\n\n    .box-col li {\n        display: inline-block;\n        margin: 15px 30px;\n    }\n\n    .attributes>.name {\n        display: block;\n        font-size: 18px;\n        line-height: 22px;\n        margin-bottom: 5px;\n    }\n\n    .daily-report .x_title {\n        border: none;\n        margin: 12px 6px;\n    }\n\n    .daily-report .x_title h2 {\n        font-weight: 600;\n        font-size: inherit;\n        overflow: visible;\n    }\n\n    .ddluser-container {\n        padding: 20px 10px;\n    }\n\n    .ddluser-container .btn {\n        padding: 6px 24px;\n        margin-top: 6px;\n    }\n\n    .ddluser-container .k-dropdown {\n        width: 100%;\n    }\n\n    .ddluser-container .k-header {\n        background-color: #fafafa;\n    }\n\n    .ddluser-container .k-dropdown,\n    .ddluser-container .k-datepicker {\n        -webkit-box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n        -moz-box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n        box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n    }\n\n    .ddluser-container .k-dropdown>span,\n    .ddluser-container .k-datepicker>span {\n        height: 36px;\n    }\n\n    .table td,\n    .table th {\n        text-align: left;\n    }\n\n    #report_summary {\n        background: #fff;\n        padding: 15px 8px;\n        margin-bottom: 30px;\n        margin-top: 0;\n    }\n\n    #report_summary .name {\n        font-size: 28px;\n    }\n\n    .report-item .name {\n        font-weight: bold;\n    }\n\n    #report_summary .report-item .attributes span {\n        font-size: 16px;\n    }\n    .report-container .report-item .attributes > span.percent {\n        background-color: unset;\n        line-height: 18px;\n        padding: 0;\n        padding-left: 16px;\n        display: inline-block;\n    }\n    .report-container .report-item .attributes > .name {\n        display: inline-block;\n    }\n    .report-container .report-item .attributes > span.percent::after {\n        content: none;\n    }\n    .report-container .report-item .attributes > span.percent:empty {\n        padding: 0;\n        display: none;\n    }\n    #report_summary .report-container .report-item {\n        border: 15px solid #fff;\n    }\n\n\n    #report_summary h2,\n    .box-col h2 {\n        font-weight: 600;\n        font-size: inherit !important;\n        border: none !important;\n    }\n\n    #report_summary .x_title,\n    .box-col .x_title {\n        border: none !important;\n    }\n\n    .ddlTitle {\n        text-transform: uppercase;\n        margin-bottom: 5px;\n    }\n\n    .date-top {\n        position: relative;\n        top: 5px;\n    }\n\n    .currency::after {\n        content: \" RSD\";\n    }\n\n    .template-visits-toggle {\n        display: block;\n        color: #73879c;\n        width: 100%;\n        text-align: center;\n        cursor: pointer;\n        padding-bottom: 8px;\n    }\n    .k-arcgauge-label {\n        font-size: 40px;\n        text-align: center;\n        position: absolute;\n        left: 0 !important;\n        right: 0;\n    }\n    .not-scheduled td:first-child div::before {\n        content:\"VR\";\n        left:0;\n        top:0;\n        background: #56b3f7;\n        color: #fff;\n        padding: 1px 3px;\n        border-radius: 2px;\n        margin-right: 3px;\n        font-size: 12px;\n        text-transform: uppercase;\n        }\n        .not-scheduled td{\n        position:relative\n\n        }\n\n</style>";

        #endregion

        /// <summary>
        /// Runs once when the component starts, before the first render finishes. It sets the
        /// breadcrumb for this page; nothing else is loaded here because all the report data is in
        /// memory.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Awaits the base class's setup first, so anything it prepares is ready before the
            // breadcrumb call below uses it.
            await base.OnInitializedAsync();
            // Passes a one-entry breadcrumb list whose name comes from the localizer and whose Uri
            // is empty.
            BreadcrumbService.SetBreadcrumbPath(new System.Collections.Generic.List<BreadcrumbPages>
            {
                 new BreadcrumbPages {  Name = Local["Breadcrumb_BySalesperson"], Uri="" }
            });
        }

    }
}
