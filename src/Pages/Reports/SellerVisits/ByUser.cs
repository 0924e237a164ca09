/*
 * Builds the markup of the seller-visits-by-user report page directly with RenderTreeBuilder. It
 * renders a filter row, an error line and a loading indicator, then summary cards over every
 * loaded day and, for each day, a card with day figures and a visit table. Data, SellerUsers,
 * ErrorMessage, IsReportLoaded, ScenarioGroups and ModalTitle are set by GetReport, GetVisit and
 * OnInitializedAsync in the other half of the partial class, so each rerender shows what those
 * methods last stored. Clicking a table row calls GetVisit, which fills ScenarioGroups and opens
 * the one shared modal whose body RenderVisitAnswers draws. SummaryCard and DayCard both delegate
 * to StatCard, and two style blocks are emitted as raw markup at the end.
 */
using B2BAdmin.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Reports;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace B2BAdmin50.Pages.Reports.SellerVisits
{
    partial class ByUser
    {
        /// <summary>
        /// Column classes shared by both date pickers and the button column. The salesperson
        /// dropdown uses its own, wider lg width instead.
        /// </summary>
        private const string FilterColumnClass = "col-lg-2 col-md-3 col-sm-4 col-xs-12";
        /// <summary>
        /// Composite format string with one placeholder, which RenderVisitAnswers fills with each
        /// stored image name converted to upper case.
        /// </summary>
        private const string VisitImageUrl = "https://media.example/visits/{0}.jpg";

        /// <summary>
        /// Sequence numbers are fixed literals so the diffing step can match frames across renders.
        /// Inside loops the same numbers repeat for every item. Any new frame needs a number that
        /// keeps the numbers ascending in source order, which may mean renumbering the frames after
        /// it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row align-items-center row-gap-1 mb-2");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", FilterColumnClass);
            // Manual equivalent of @bind-Value. Value passes in DateValueFrom, ValueChanged writes
            // the picked date back, and ValueExpression identifies the bound property, so all
            // three must stay together. The type is nullable, so a cleared picker leaves null,
            // which GetReport rejects before any request.
            builder.OpenComponent<SfDatePicker<DateTime?>>(4);
            builder.AddAttribute(5, "Placeholder", "Choose a Date");
            builder.AddAttribute(6, "Value", DateValueFrom);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => DateValueFrom = value));
            builder.AddAttribute(8, "ValueExpression", (Expression<Func<DateTime?>>)(() => DateValueFrom));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", FilterColumnClass);
            // Same three-part binding for the end of the range, writing into DateValueTo.
            // GetReport rejects a range whose end is earlier than its start, but accepts equal
            // dates.
            builder.OpenComponent<SfDatePicker<DateTime?>>(12);
            builder.AddAttribute(13, "Placeholder", "Choose a Date");
            builder.AddAttribute(14, "Value", DateValueTo);
            builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => DateValueTo = value));
            builder.AddAttribute(16, "ValueExpression", (Expression<Func<DateTime?>>)(() => DateValueTo));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\n");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-lg-3 col-md-3 col-sm-4 col-xs-12");
            // Dropdown whose values are Guids and whose items are User objects. It lists
            // SellerUsers, loaded in OnInitializedAsync, and writes the chosen key into
            // SelectedUser. Until a choice is made SelectedUser stays Guid.Empty, which GetReport
            // treats as missing.
            builder.OpenComponent<SfDropDownList<Guid, User>>(20);
            builder.AddAttribute(21, "Placeholder", (string)Local["SelectSalesperson"]);
            builder.AddAttribute(22, "DataSource", SellerUsers);
            builder.AddAttribute(23, "Value", SelectedUser);
            builder.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid value) => SelectedUser = value));
            builder.AddAttribute(25, "ValueExpression", (Expression<Func<Guid>>)(() => SelectedUser));
            // The field settings name, as strings, which User members the dropdown reads: uid for
            // the bound Guid value and Name for the visible label.
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(fields =>
            {
                fields.OpenComponent<DropDownListFieldSettings>(27);
                fields.AddAttribute(28, "Value", "uid");
                fields.AddAttribute(29, "Text", "Name");
                fields.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", FilterColumnClass);
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "btn btn-primary mr-1");
            // The Show control is a div with an onclick handler. Because the EventCallback is
            // created with this component as receiver, Blazor rerenders after the synchronous part
            // of GetReport and again when its task completes.
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GetReport()));
            builder.AddContent(36, (string)Local["BTN_SHOW"]);
            builder.CloseElement();
            // Export is offered only after GetReport has set IsReportLoaded. Nothing in this class
            // sets the flag back to false.
            if (IsReportLoaded)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "btn btn-success mr-1");
                builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Export()));
                builder.AddContent(40, "Export");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n");

            builder.OpenElement(42, "div");
            // The error div always stays in the tree. Blazor drops a boolean attribute that is
            // false, so the div is visible only while ErrorMessage holds text.
            builder.AddAttribute(43, "hidden", string.IsNullOrEmpty(ErrorMessage));
            builder.AddAttribute(44, "style", "color: var(--red)");
            builder.AddContent(45, ErrorMessage);
            builder.CloseElement();
            builder.AddMarkupContent(46, "\n");

            builder.OpenComponent<LoadingReport>(47);
            // The captured reference is what GetReport uses to call Show and Hide. It is assigned
            // during rendering, so it exists before any click can start a report.
            builder.AddComponentReferenceCapture(48, component => LoadingReport = (LoadingReport)component);
            builder.CloseComponent();

            // Cards and tables render only when at least one day is loaded. GetReport sets Data to
            // null before fetching, so the previous report disappears while the request runs.
            if (Data != null && Data.Count > 0)
            {
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "row");

                // Money totals read only the first visit of each day, while counts walk every
                // visit. For example, two days whose first visits carry 1200.5 and 300 sum to
                // 1500.5, which is then rounded to two decimals. The sum over nullable decimals
                // skips null values.
                builder.AddContent(51, SummaryCard("Trebovano (Aplikacija)", Math.Round(Data.Sum(ex => ex.Clients.FirstOrDefault().TotalOrdered).Value, 2), " RSD"));
                // Number of planned visits across all days, counting every visit row of every day.
                builder.AddContent(52, SummaryCard("Zadati Ruting", Data.Sum(ex => ex.Clients.Count(ex1 => ex1.Planned))));
                // Uses the same first-visit-per-day rule as the ordered amount, applied to
                // TotalInvoiced and rounded to two decimals.
                builder.AddContent(53, SummaryCard("Realizovani neto promet (TT)", Math.Round(Data.Sum(ex => ex.Clients.FirstOrDefault().TotalInvoiced).Value, 2), " RSD"));
                // Counts visits whose Done flag is set. PrepareResult sets Done exactly when the
                // row has an end time.
                builder.AddContent(54, SummaryCard("Realizovane posete", Data.Sum(ex => ex.Clients.Count(ex1 => ex1.Done))));
                // Adds TotalOrders from the first visit of each day. A null count on a day
                // contributes nothing to the sum.
                builder.AddContent(55, SummaryCard("Ukupno trebovanja", Data.Sum(ex => ex.Clients.FirstOrDefault().TotalOrders)));
                // Counts unplanned visits whether or not they were finished, matching the rows
                // that get the not-scheduled class below.
                builder.AddContent(56, SummaryCard("Posete van rutinga", Data.Sum(ex => ex.Clients.Count(ex1 => !ex1.Planned))));
                // Counts visits that have an order document attached, across all days.
                builder.AddContent(57, SummaryCard("Trebovanja u poseti", Data.Sum(ex => ex.Clients.Count(ex1 => ex1.Order))));
                builder.AddContent(58, SummaryCard("Ukupno poseta", Data.Sum(ex => ex.Clients.Count(ex1 => ex1.Done))));

                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "col-12");
                // Days appear in the order PrepareResult first met each calendar date in the
                // response. Nothing here sorts them.
                foreach (UserDays day in Data)
                {
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "class", "card marketing-campaigns");

                    builder.OpenElement(63, "div");
                    builder.AddAttribute(64, "class", "card-header d-flex justify-content-between align-items-center pb-1");
                    builder.OpenElement(65, "h4");
                    builder.AddAttribute(66, "class", "card-title");
                    builder.AddMarkupContent(67, "<i class=\"bx bx-calendar\"></i>");
                    // The "d" format is the short date pattern of the current culture, so the
                    // header text depends on the culture the app runs under.
                    builder.AddContent(68, day.Date.ToString("d"));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(69, "\n");

                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "class", "card-content");
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "row");
                    // Day figures use the same split as the summary: counts walk every visit,
                    // while the order total and ordered amount come from the day's first visit.
                    builder.AddContent(74, DayCard("Zadati ruting", day.Clients.Count(ex => ex.Planned)));
                    // EndVisit.HasValue is the same test PrepareResult uses for Done, so this
                    // counts planned visits that were finished.
                    builder.AddContent(75, DayCard("Realizovane posete iz rutinga", day.Clients.Count(ex => ex.EndVisit.HasValue && ex.Planned)));
                    builder.AddContent(76, DayCard("Realizovane posete van rutinga", day.Clients.Count(ex => !ex.Planned)));
                    builder.AddContent(77, DayCard("Ukupno trebovanja", day.Clients.FirstOrDefault().TotalOrders));
                    builder.AddContent(78, DayCard("Trebovanja u poseti", day.Clients.Count(ex => ex.Order)));
                    // Rounded to two decimals and suffixed with the currency text, as in the
                    // summary card.
                    builder.AddContent(79, DayCard("Trebovano", Math.Round(day.Clients.FirstOrDefault().TotalOrdered.Value, 2), " RSD"));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(80, "\n");

                    builder.OpenElement(81, "div");
                    builder.AddAttribute(82, "class", "table-responsive table-hover");
                    builder.OpenElement(83, "table");
                    builder.AddAttribute(84, "class", "table table-borderless table-marketing-campaigns my-1");
                    builder.AddMarkupContent(85, "<thead><tr><th>Ime komitenta</th>\n<th>Pocetak</th>\n<th>Trajanje</th>\n<th>Zavrsetak</th>\n<th>Trebovanje</th></tr></thead>\n");
                    builder.OpenElement(86, "tbody");
                    // Rows follow the Clients order that PrepareResult leaves: finished visits
                    // first, each group ordered by start time.
                    foreach (Visits client in day.Clients)
                    {
                        // Planned and finished gives no extra class, planned but unfinished gives
                        // not-done, and any unplanned visit gives not-scheduled even when
                        // finished. ReportStyles uses these two classes to put a coloured badge
                        // before the client name and to colour the row text.
                        string rowState = client.Planned ? (client.Done ? "" : "not-done") : "not-scheduled";

                        builder.OpenElement(87, "tr");
                        builder.AddAttribute(88, "class", "enter-to-scenario-review " + rowState);
                        // The lambda captures the foreach variable, which C# creates fresh for
                        // each iteration, so every row opens its own visit. GetVisit does nothing
                        // for visits that are not Done.
                        builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GetVisit(client)));

                        builder.OpenElement(90, "td");
                        builder.OpenElement(91, "div");
                        builder.AddContent(92, client.ClientName);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(93, "\n");

                        builder.OpenElement(94, "td");
                        // The start time is printed only for finished visits, even though
                        // StartVisit always has a value.
                        if (client.EndVisit.HasValue)
                        {
                            builder.AddContent(95, client.StartVisit.ToString("HH:mm"));
                        }
                        builder.CloseElement();
                        builder.AddMarkupContent(96, "\n");

                        builder.OpenElement(97, "td");
                        if (client.EndVisit.HasValue)
                        {
                            builder.OpenElement(98, "span");
                            // The duration is shown in whole minutes. For example, a visit from
                            // 09:10:20 to 09:42:50 lasts 32.5 minutes, and Math.Round's default
                            // to-even rounding turns that into 32.
                            builder.AddContent(99, Math.Round(client.EndVisit.Value.Subtract(client.StartVisit).TotalMinutes, 0));
                            builder.AddContent(100, " min");
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.AddMarkupContent(101, "\n");

                        builder.OpenElement(102, "td");
                        // The end time is formatted as a 24-hour clock, or left blank for
                        // unfinished visits.
                        builder.AddContent(103, client.EndVisit.HasValue ? client.EndVisit.Value.ToString("HH:mm") : "");
                        builder.CloseElement();
                        builder.AddMarkupContent(104, "\n");

                        builder.OpenElement(105, "td");
                        builder.AddAttribute(106, "style", "max-width: 75px;");
                        // The check icon marks visits that have an order document, the same flag
                        // counted in the order-count cards.
                        if (client.Order)
                        {
                            builder.AddMarkupContent(107, "<i class=\"bx bx-check\"></i>");
                        }
                        builder.CloseElement();

                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
            }

            // One modal instance serves every visit. Its title and body read ModalTitle and
            // ScenarioGroups each time it renders, so they show whatever GetVisit last stored.
            builder.OpenComponent<Modal>(108);
            builder.AddAttribute(109, "Width", 800);
            builder.AddAttribute(110, "Title", (RenderFragment)(title =>
            {
                title.AddContent(111, "Pregled Posete ");
                title.AddContent(112, ModalTitle);
            }));
            // The method group is converted to a RenderFragment, so the modal body is drawn by
            // RenderVisitAnswers from current state on each render.
            builder.AddAttribute(113, "Body", (RenderFragment)RenderVisitAnswers);
            builder.AddAttribute(114, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(115, "button");
                footer.AddAttribute(116, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(117, "type", "button");
                // Closes the modal through the reference captured below. The loaded answers stay
                // in ScenarioGroups until the next visit is opened.
                footer.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalVisit.Close()));
                footer.AddMarkupContent(119, "\n            Odustani\n        ");
                footer.CloseElement();
            }));
            // GetVisit opens the modal through this reference, and the footer button above closes
            // it.
            builder.AddComponentReferenceCapture(120, component => ModalVisit = (Modal)component);
            builder.CloseComponent();
            builder.AddMarkupContent(121, "\n\n");

            // Both style blocks are written as raw markup on every render, after the report
            // content and the modal.
            builder.AddMarkupContent(122, ReportStyles);
            builder.AddMarkupContent(123, AnswerStyles);
        }

        /// <summary>
        /// Draws nothing when no visit has been loaded. Otherwise each group becomes a full-width
        /// column and each question is drawn according to its runtime type. Questions of any other
        /// type are skipped, and the group name is not shown.
        /// </summary>
        private void RenderVisitAnswers(RenderTreeBuilder body)
        {
            if (ScenarioGroups == null || ScenarioGroups.Count == 0)
                return;

            body.OpenElement(0, "div");
            body.AddAttribute(1, "class", "commercial-panel");
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "commercial-answer-panel");
            body.OpenElement(4, "div");
            body.AddAttribute(5, "class", "row");
            foreach (VisitClientScenarioGroup group in ScenarioGroups)
            {
                body.OpenElement(6, "div");
                body.AddAttribute(7, "class", "col-12");
                foreach (IVisitClientScenarioQuestion question in group.Questions)
                {
                    // Type patterns are tried in order: memo, then image, then multichoice. A memo
                    // shows its title above its answer text.
                    if (question is AnswerMemo memo)
                    {
                        body.OpenElement(8, "span");
                        body.OpenElement(9, "div");
                        body.OpenElement(10, "div");
                        body.AddAttribute(11, "class", "question-title");
                        body.AddContent(12, memo.Question);
                        body.CloseElement();
                        body.AddMarkupContent(13, "\n");
                        body.OpenElement(14, "div");
                        body.AddAttribute(15, "class", "visit-data-memo");
                        body.AddContent(16, memo.Answer);
                        body.CloseElement();
                        body.CloseElement();
                        body.CloseElement();
                    }
                    else if (question is AnswerImage image)
                    {
                        body.OpenElement(17, "span");
                        body.OpenElement(18, "div");
                        body.OpenElement(19, "div");
                        body.AddAttribute(20, "class", "question-title");
                        body.AddContent(21, image.Question);
                        body.CloseElement();
                        body.AddMarkupContent(22, "\n");
                        body.OpenElement(23, "div");
                        body.AddAttribute(24, "class", "visit-data-image");
                        // Each stored image name becomes an img element whose source is the
                        // VisitImageUrl format filled with the name in upper case. An empty list
                        // leaves the container empty.
                        foreach (string imageName in image.Answer)
                        {
                            body.OpenElement(25, "img");
                            body.AddAttribute(26, "class", "visit-img open-big-image");
                            body.AddAttribute(27, "src", string.Format(VisitImageUrl, imageName.ToUpper()));
                            body.CloseElement();
                        }
                        body.CloseElement();
                        body.CloseElement();
                        body.CloseElement();
                    }
                    else if (question is AnswerMultichoise multichoise)
                    {
                        body.OpenElement(28, "span");
                        body.OpenElement(29, "div");
                        body.OpenElement(30, "div");
                        body.AddAttribute(31, "class", "question-title");
                        body.AddContent(32, multichoise.Question);
                        body.CloseElement();
                        body.AddMarkupContent(33, "\n");
                        body.OpenElement(34, "div");
                        // The option list reuses the visit-data-image class, so AnswerStyles gives
                        // it the same padding and single-line, horizontally scrolling layout as
                        // the image row.
                        body.AddAttribute(35, "class", "visit-data-image");
                        foreach (AnswerMultichoiseAnswer option in multichoise.Answer)
                        {
                            body.OpenElement(36, "div");
                            body.OpenElement(37, "input");
                            body.AddAttribute(38, "type", "checkbox");
                            body.AddAttribute(39, "name", "scales");
                            // Disabled, so the checkbox only displays option.Selected and the user
                            // cannot change it.
                            body.AddAttribute(40, "disabled");
                            body.AddAttribute(41, "checked", BindConverter.FormatValue(option.Selected));
                            body.AddAttribute(42, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => option.Selected = value, option.Selected));
                            // Tells the renderer that the onchange handler updates the checked
                            // property, the same pairing @bind would emit, so diffing keeps the
                            // DOM state in line with option.Selected.
                            body.SetUpdatesAttributeName("checked");
                            body.CloseElement();
                            body.AddMarkupContent(43, "\n");
                            body.OpenElement(44, "label");
                            body.AddAttribute(45, "for", "scales");
                            body.AddContent(46, option.Question);
                            body.CloseElement();
                            body.CloseElement();
                        }
                        body.CloseElement();
                        body.CloseElement();
                        body.CloseElement();
                    }
                }
                body.CloseElement();
            }
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }

        /// <summary>
        /// Summary variant: wider responsive columns and a briefcase badge above the title.
        /// </summary>
        private static RenderFragment SummaryCard(string title, object value, string suffix = "") =>
            StatCard("col-12 col-sm-6 col-lg-4 col-xxl-3", "card text-center", "card-body py-1", true, title, value, suffix);

        /// <summary>
        /// Per-day variant: narrower columns, extra top margin, and no badge.
        /// </summary>
        private static RenderFragment DayCard(string title, object value, string suffix = "") =>
            StatCard("col-12 col-sm-6 col-md-6 col-lg-4 col-xl-3 col-xxl-2", "card text-center mt-2 mb-0", "card-body", false, title, value, suffix);

        /// <summary>
        /// Returns a fragment that captures its arguments. A fragment added with AddContent starts
        /// its own region of sequence numbers, so numbering restarts at 0 here. The value is an
        /// object so that both counts and decimals fit, and the suffix is printed right after it;
        /// for example, 1500.5 with " RSD" shows as "1500.5 RSD".
        /// </summary>
        private static RenderFragment StatCard(string columnClass, string cardClass, string bodyClass, bool withBadge, string title, object value, string suffix) => card =>
        {
            card.OpenElement(0, "div");
            card.AddAttribute(1, "class", columnClass);
            card.OpenElement(2, "div");
            card.AddAttribute(3, "class", cardClass);
            card.OpenElement(4, "div");
            card.AddAttribute(5, "class", "card-content");
            card.OpenElement(6, "div");
            card.AddAttribute(7, "class", bodyClass);
            // Only SummaryCard passes true, so only summary cards get the badge.
            if (withBadge)
            {
                card.AddMarkupContent(8, "<div class=\"badge-circle badge-circle-lg badge-circle-light-success mx-auto mb-50\"><i class=\"bx bx-briefcase-alt font-medium-5\"></i></div>\n");
            }
            card.OpenElement(9, "div");
            card.AddAttribute(10, "class", "text-muted line-ellipsis");
            card.AddContent(11, title);
            card.CloseElement();
            card.AddMarkupContent(12, "\n");
            card.OpenElement(13, "h3");
            card.AddAttribute(14, "class", "mb-0");
            card.AddContent(15, value);
            card.AddContent(16, suffix);
            card.CloseElement();
            card.CloseElement();
            card.CloseElement();
            card.CloseElement();
            card.CloseElement();
        };

        /// <summary>
        /// Raw style block emitted on every render. Among its rules, .not-scheduled and .not-done
        /// style the table rows marked by rowState with a coloured badge and coloured text.
        /// </summary>
        private const string ReportStyles = "<style>\n    .commercial-report {\n        margin-left: 32px;\n        width: calc(100% - 30px);\n    }\n\n        .commercial-report > .ddluser-container {\n            padding-left: 0;\n            padding-top: 0;\n        }\n\n        .commercial-report .table > tbody > tr > td {\n            line-height: 18px;\n        }\n\n\n    footer {\n        padding: 12px 48px 0;\n    }\n\n\n    div.box {\n        height: inherit;\n        border: 1px solid #ffffff;\n        background-color: #ffffff;\n        padding: 15px;\n    }\n\n    .box-col li {\n        display: inline-block;\n        margin: 15px 30px;\n    }\n\n    .attributes > .name {\n        display: block;\n        font-size: 18px;\n        line-height: 22px;\n        margin-bottom: 5px;\n    }\n\n    .daily-report .x_title {\n        border: none;\n        margin: 12px 6px;\n    }\n\n        .daily-report .x_title h2 {\n            font-weight: 600;\n            font-size: inherit;\n            overflow: visible;\n        }\n\n    .ddluser-container {\n        padding: 20px 10px;\n    }\n\n        .ddluser-container .btn {\n            padding: 6px 24px;\n            margin-top: 6px;\n        }\n\n        .ddluser-container .k-dropdown {\n            width: 100%;\n        }\n\n        .ddluser-container .k-header {\n            background-color: #fafafa;\n        }\n\n        .ddluser-container .k-dropdown,\n        .ddluser-container .k-datepicker {\n            -webkit-box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n            -moz-box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n            box-shadow: 0px 2px 6px 0px rgba(0, 0, 0, 0.04);\n        }\n\n            .ddluser-container .k-dropdown > span,\n            .ddluser-container .k-datepicker > span {\n                height: 36px;\n            }\n\n    .table td,\n    .table th {\n        text-align: left;\n    }\n\n    #report_summary {\n        background: #fff;\n        padding: 15px 8px;\n        margin-bottom: 30px;\n        margin-top: 0;\n    }\n\n        #report_summary .name {\n            font-size: 28px;\n        }\n\n    .report-item .name {\n        font-weight: bold;\n    }\n\n    #report_summary .report-item .attributes span {\n        font-size: 16px;\n    }\n\n    .report-container .report-item .attributes > span.percent {\n        background-color: unset;\n        line-height: 18px;\n        padding: 0;\n        padding-left: 16px;\n        display: inline-block;\n    }\n\n    .report-container .report-item .attributes > .name {\n        display: inline-block;\n    }\n\n    .report-container .report-item .attributes > span.percent::after {\n        content: none;\n    }\n\n    .report-container .report-item .attributes > span.percent:empty {\n        padding: 0;\n        display: none;\n    }\n\n    #report_summary .report-container .report-item {\n        border: 15px solid #fff;\n    }\n\n\n    #report_summary h2,\n    .box-col h2 {\n        font-weight: 600;\n        font-size: inherit !important;\n        border: none !important;\n    }\n\n    #report_summary .x_title,\n    .box-col .x_title {\n        border: none !important;\n    }\n\n    .ddlTitle {\n        text-transform: uppercase;\n        margin-bottom: 5px;\n    }\n\n    .date-top {\n        position: relative;\n        top: 5px;\n    }\n\n    .currency::after {\n        content: \" RSD\";\n    }\n\n    .template-visits-toggle {\n        display: block;\n        color: #73879c;\n        width: 100%;\n        text-align: center;\n        cursor: pointer;\n        padding-bottom: 8px;\n    }\n\n    .k-arcgauge-label {\n        font-size: 40px;\n        text-align: center;\n        position: absolute;\n        left: 0 !important;\n        right: 0;\n    }\n\n    .not-scheduled td:first-child div::before {\n        content: \"VR\";\n        left: 0;\n        top: 0;\n        background: var(--blue);\n        color: #fff;\n        padding: 1px 3px;\n        border-radius: 2px;\n        margin-right: 3px;\n        font-size: 12px;\n        text-transform: uppercase;\n    }\n\n    .not-scheduled td {\n        position: relative\n    }\n\n    .not-scheduled {\n        color: var(--blue) !important;\n    }\n\n    .not-done td:first-child div::before {\n        content: \"NR\";\n        left: 0;\n        top: 0;\n        background: var(--red);\n        color: #fff;\n        padding: 1px 3px;\n        border-radius: 2px;\n        margin-right: 3px;\n        font-size: 12px;\n        text-transform: uppercase;\n    }\n\n    .not-done td {\n        position: relative\n    }\n\n    .not-done {\n        color: var(--red) !important;\n    }\n</style>\n";

        /// <summary>
        /// Styles for the modal answer panel: question titles, memo padding, and image rows that
        /// cap images at 160px high and scroll horizontally instead of wrapping.
        /// </summary>
        private const string AnswerStyles = "<style>\n    .questionnaire_review .review-images .image, .commercial-panel .visit-data-image > img {\n        max-width: 100%;\n        max-height: 160px;\n        display: inline;\n        margin-right: 12px;\n    }\n\n    .commercial-panel .visit-data-image {\n        white-space: nowrap;\n        overflow-x: auto;\n        overflow-y: hidden;\n        margin-bottom: 8px;\n    }\n\n\n    .not-sch {\n        color: #56b3f7;\n    }\n\n        .not-sch::before {\n            content: \"VR\";\n            left: 0;\n            top: 0;\n            background: #56b3f7;\n            color: #fff;\n            padding: 1px 3px;\n            border-radius: 2px;\n            margin-right: 3px;\n            font-size: 12px;\n            text-transform: uppercase;\n        }\n\n    .x_title {\n        color: #56b3f7;\n        padding: 6px 5px 6px !important;\n        border-bottom: 2px solid #b1dcfb;\n    }\n\n        .x_title h2 {\n            font-size: 24px;\n        }\n\n    .commercial-panel {\n        padding: 10px 0;\n        border-bottom: 8px solid #f0f0f7;\n    }\n\n        .commercial-panel .visit-date {\n            background-color: #f0f0f782;\n            padding: 5px;\n            font-size: 16px;\n            font-weight: 600;\n        }\n\n        .commercial-panel .comerical-answer-panel {\n            /* border: solid 2px #f0f0f782; */\n            padding: 15px;\n        }\n\n        .commercial-panel .question-title {\n            font-size: 12px;\n            background-color: transparent !important;\n            font-weight: 600;\n        }\n\n    .visit-data-image {\n        padding: 10px;\n    }\n\n    .visit-data-memo {\n        padding: 10px;\n    }\n\n    .visit-data-image:empty {\n        content: \"Nema unetih slika\"\n    }\n\n    .gstyle-user {\n        width: 50px;\n        height: 50px;\n        border: 1px solid #f0f0f7;\n        border-radius: 100%;\n        text-align: center;\n        line-height: 50px;\n        font-size: 22px;\n        display: inline-block;\n        color: #fff;\n        background: #3F51B5;\n        font-weight: 400;\n    }\n\n    .object-name {\n        margin-bottom: 0;\n        margin-left: 5px;\n        margin-top: 5px;\n        font-weight: bold;\n        font-size: 16px;\n    }\n\n        .object-name i {\n            position: relative;\n            top: 7px;\n        }\n\n        .object-name .address {\n            display: block;\n            margin-left: 28px;\n            margin-top: 2px;\n        }\n\n    .commercial-panel:nth-child(1) > .commercial-name > .gstyle-user {\n        background: #3F51B5;\n    }\n\n    .commercial-panel:nth-child(2) > .commercial-name > .gstyle-user {\n        background: #2196F3;\n    }\n\n    .commercial-panel:nth-child(3) > .commercial-name > .gstyle-user {\n        background: #03A9F4;\n    }\n\n    .commercial-panel:nth-child(4) > .commercial-name > .gstyle-user {\n        background: #00BCD4;\n    }\n\n    .commercial-panel:nth-child(5) > .commercial-name > .gstyle-user {\n        background: #009688;\n    }\n\n    .commercial-panel:nth-child(6) > .commercial-name > .gstyle-user {\n        background: #4CAF50;\n    }\n\n    .commercial-panel:nth-child(7) > .commercial-name > .gstyle-user {\n        background: #8BC34A;\n    }\n\n    .commercial-panel:nth-child(8) > .commercial-name > .gstyle-user {\n        background: #CDDC39;\n        color: #3e464c\n    }\n\n    .commercial-panel:nth-child(9) > .commercial-name > .gstyle-user {\n        background: #FFEB3B;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(10) > .commercial-name > .gstyle-user {\n        background: #FFEB3B;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(11) > .commercial-name > .gstyle-user {\n        background: #FFC107;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(12) > .commercial-name > .gstyle-user {\n        background: #FF9800;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(13) > .commercial-name > .gstyle-user {\n        background: #FF5722;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(14) > .commercial-name > .gstyle-user {\n        background: #795548;\n        color: #3e464c;\n    }\n\n    .commercial-panel:nth-child(15) > .commercial-name > .gstyle-user {\n        background: #9E9E9E;\n        color: #3e464c;\n    }\n\n    .comerical-answer-panel .row > div:nth-child(2) {\n        border-left: none;\n        border-right: none;\n        background: #f8f8fb\n    }\n\n    .comerical-answer-panel .row > div {\n        border: 2px solid #f0f0f7;\n        padding: 15px;\n    }\n\n    .comerical-answer-panel .row {\n        display: flex\n    }\n\n\n\n\n    .report-container {\n        display: flex;\n        float: none;\n        justify-content: space-between;\n        margin-bottom: 15px;\n        padding: 0;\n        font-size: 12px;\n    }\n\n    .x_title h2 {\n        margin: 5px 0 6px;\n        float: left;\n        display: block;\n        text-overflow: ellipsis;\n        overflow: hidden;\n        white-space: nowrap;\n        color: #56b3f7;\n    }\n\n    #reportScenario {\n        background-color: #fff;\n        /*border: 2px dotted #43425D;*/\n        margin-bottom: 15px;\n    }\n\n        #reportScenario .report-container {\n            margin-bottom: 0;\n        }\n\n        #reportScenario.commercial-report > .report-container {\n            display: grid;\n            grid-template-columns: repeat(3, 1fr);\n        }\n\n        #reportScenario .report-container .report-item {\n            /*border: 15px solid #fff;*/\n        }\n\n        #reportScenario .name {\n            font-size: 28px;\n        }\n\n    .report-container .report-item .attributes > .name {\n        background: #fff;\n    }\n\n    .commercial-report#reportScenario,\n    .commercial-report#example,\n    .commercial-report#report_summary {\n        border: 2px dotted #43425D;\n    }\n\n    .commercial-report#reportScenario,\n    .commercial-report#example {\n        border-bottom: none;\n        margin-top: 12px;\n    }\n\n    .commercial-report#report_summary {\n        border-top: none;\n    }\n\n        .commercial-report#reportScenario:empty,\n        .commercial-report#example:empty,\n        .commercial-report#report_summary:empty {\n            border: none;\n        }\n\n\n    .report-container #chartVisits {\n        width: 100%;\n        min-width: 400px;\n        margin: 0 auto;\n        touch-action: pan-y !important;\n    }\n\n    .commercial-report #chartVisits > .k-chart,\n    .commercial-review #chartVisits {\n        touch-action: pan-y !important;\n    }\n\n    .report-container .report-item {\n        width: 100%;\n        text-align: center;\n    }\n\n        .report-container .report-item .attributes {\n            border: 1px solid #f5f6fa;\n        }\n\n            .report-container .report-item .attributes > span {\n                display: block;\n                background-color: #f5f6fa;\n                text-transform: uppercase;\n                color: #a3a6b4;\n                /*font-family: Roboto Condensed;*/\n                font-weight: 600;\n                padding: 14px 0;\n            }\n\n            .report-container .report-item .attributes > .name {\n                padding: 14px 0;\n                /* border-bottom: 1px solid #f5f6fa; */\n            }\n</style>";
    }
}
