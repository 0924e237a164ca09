/*
 * Renders a Blazor report page where the user picks a date range and a salesperson, then fetches
 * questionnaire answers for that choice and shows them as a nested tree of seller, day, client,
 * answer group and question cards. OnInitializedAsync builds the API addresses, sets the
 * breadcrumb and loads the seller list for the drop-down. The Show button runs PrepareResult,
 * which validates the filters, calls the ByScenarioVisit endpoint, stores the raw records in
 * Result and rebuilds Visits from them. BuildRenderTree reads the filter fields, Result, Visits
 * and LoadingData, so those properties are the state shared between the event handlers and the
 * markup. Export sends the same dates and seller to a spreadsheet endpoint and passes the file to
 * a JavaScript downloadFile function.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Reports;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace B2BAdmin50.Pages.Reports.SellerVisits
{

	[Route("/analitic/seller/ByScenario")]
	public partial class ByScenario : BaseComponent
	{
		/// <summary>
		/// Format string whose {0} is filled with an image name in upper case. PrepareResult uses
		/// it to decide whether to download an image's bytes, and the render tree uses the same
		/// check to decide whether to show the image by this URL, so the two checks must stay in
		/// step.
		/// </summary>
		private const string ImageUrlFormat = "https://files.example/images/{0}.jpg";

		/// <summary>
		/// Hand-written render tree. Each sequence number is fixed to its place in the source, and
		/// loops reuse the same numbers on every pass, which is what Blazor's diffing expects. The
		/// filter row is always drawn. The summary and visit cards appear only when LoadingData is
		/// false. The loader component and the style block are always drawn.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "row align-items-center row-gap-1 mb-2");

			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
			// Start-date picker. Value, ValueChanged and ValueExpression together form the two-way
			// binding to DateValueFrom. ValueExpression tells the component which property it is
			// bound to.
			builder.OpenComponent<SfDatePicker<DateTime?>>(4);
			builder.AddAttribute(5, "Placeholder", "Choose a Date");
			builder.AddAttribute(6, "Value", DateValueFrom);
			builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => DateValueFrom = value));
			builder.AddAttribute(8, "ValueExpression", (Expression<Func<DateTime?>>)(() => DateValueFrom));
			// The nested DatePickerEvents also sends ValueChange to onChangeValueFrom, so one
			// change writes DateValueFrom twice and also forces a re-render.
			builder.AddAttribute(9, "ChildContent", (RenderFragment)(childBuilder =>
			{
				childBuilder.OpenComponent<DatePickerEvents<DateTime?>>(10);
				childBuilder.AddAttribute(11, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this, onChangeValueFrom));
				childBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
			// End-date picker. It is wired the same way as the start picker, but to DateValueTo
			// and onChangeValueTo.
			builder.OpenComponent<SfDatePicker<DateTime?>>(14);
			builder.AddAttribute(15, "Placeholder", "Choose a Date");
			builder.AddAttribute(16, "Value", DateValueTo);
			builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => DateValueTo = value));
			builder.AddAttribute(18, "ValueExpression", (Expression<Func<DateTime?>>)(() => DateValueTo));
			builder.AddAttribute(19, "ChildContent", (RenderFragment)(childBuilder =>
			{
				childBuilder.OpenComponent<DatePickerEvents<DateTime?>>(20);
				childBuilder.AddAttribute(21, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this, onChangeValueTo));
				childBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "col-lg-3 col-md-3 col-sm-4 col-xs-12");
			// Salesperson picker. Its items come from SellerUsers, which GetSellerUsers fills
			// during initialisation. The value is the user's "uid" and the shown text is "Name".
			builder.OpenComponent<SfDropDownList<Guid, B2BAdmin.Models.User>>(24);
			builder.AddAttribute(25, "Placeholder", (string)Local["SelectSalesperson"]);
			builder.AddAttribute(26, "DataSource", SellerUsers);
			builder.AddAttribute(27, "Value", SelectedUser);
			// SelectedUser is a non-nullable Guid, so it stays Guid.Empty until a seller is
			// chosen. PrepareResult rejects Guid.Empty.
			builder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<Guid>(this, value => SelectedUser = value));
			builder.AddAttribute(29, "ValueExpression", (Expression<Func<Guid>>)(() => SelectedUser));
			builder.AddAttribute(30, "ChildContent", (RenderFragment)(childBuilder =>
			{
				childBuilder.OpenComponent<DropDownListFieldSettings>(31);
				childBuilder.AddAttribute(32, "Value", "uid");
				childBuilder.AddAttribute(33, "Text", "Name");
				childBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(34, "div");
			builder.AddAttribute(35, "class", "col-lg-3 col-md-3 col-sm-4 col-xs-12");
			// This client picker is hidden by display:none, so the user never sets SelectedClient
			// here. PrepareResult then sends Guid.Empty in its place.
			builder.AddAttribute(36, "style", "display: none");
			builder.OpenComponent<SfDropDownList<Guid?, B2BAdmin.Models.Client>>(37);
			builder.AddAttribute(38, "Placeholder", "Odaberi klijenta");
			builder.AddAttribute(39, "DataSource", Clients);
			builder.AddAttribute(40, "Value", SelectedClient);
			builder.AddAttribute(41, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => SelectedClient = value));
			builder.AddAttribute(42, "ValueExpression", (Expression<Func<Guid?>>)(() => SelectedClient));
			builder.AddAttribute(43, "ChildContent", (RenderFragment)(childBuilder =>
			{
				// The SfDataManager loads clients from uriGetClients through the Web API adaptor,
				// sending HeaderData as request headers. uriGetClients is assigned before the
				// first await in OnInitializedAsync, so it is set by the first render.
				childBuilder.OpenComponent<SfDataManager>(44);
				childBuilder.AddAttribute(45, "Headers", HeaderData);
				childBuilder.AddAttribute(46, "Url", uriGetClients);
				childBuilder.AddAttribute(47, "Adaptor", Adaptors.WebApiAdaptor);
				childBuilder.CloseComponent();
				childBuilder.OpenComponent<DropDownListFieldSettings>(48);
				childBuilder.AddAttribute(49, "Value", "uid");
				childBuilder.AddAttribute(50, "Text", "name");
				childBuilder.CloseComponent();
				childBuilder.OpenComponent<DropDownListEvents<Guid?, B2BAdmin.Models.Client>>(51);
				childBuilder.AddAttribute(52, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.ChangeEventArgs<Guid?, B2BAdmin.Models.Client>>(this, onChangeSelectedClient));
				childBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(53, "div");
			builder.AddAttribute(54, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
			builder.OpenElement(55, "div");
			builder.AddAttribute(56, "class", "btn btn-primary mr-1");
			// Show is called without awaiting it, because Show is async void and does its own
			// StateHasChanged at the end.
			builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Show()));
			builder.AddContent(58, (string)Local["BTN_SHOW"]);
			builder.CloseElement();
			// The Export button appears only after Show has run at least once.
			if (IsReportLoaded)
			{
				builder.OpenElement(59, "div");
				builder.AddAttribute(60, "class", "btn btn-success mr-1");
				builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Export()));
				builder.AddContent(62, "Export");
				builder.CloseElement();
			}
			builder.CloseElement();

			builder.CloseElement();

			// While PrepareResult is loading, every report card is left out, so only the filters
			// and the loader remain.
			if (!LoadingData)
			{
				builder.OpenElement(63, "div");
				builder.AddAttribute(64, "class", "row");

				builder.OpenElement(65, "div");
				builder.AddAttribute(66, "class", "col-12 col-md-6 col-lg-4");
				builder.OpenElement(67, "div");
				builder.AddAttribute(68, "class", "card");
				builder.OpenElement(69, "div");
				builder.AddAttribute(70, "class", "card-content");
				builder.OpenElement(71, "div");
				builder.AddAttribute(72, "class", "card-body");
				builder.OpenElement(73, "div");
				builder.AddAttribute(74, "id", "reportScenario");
				builder.OpenElement(75, "div");
				builder.AddAttribute(76, "class", "report-container");
				builder.OpenElement(77, "div");
				builder.AddAttribute(78, "class", "report-item");
				builder.OpenElement(79, "div");
				builder.AddAttribute(80, "class", "attributes");
				builder.AddMarkupContent(81, "<span>Ukupno poseta</span>\n");
				builder.OpenElement(82, "span");
				builder.AddAttribute(83, "class", "name count");
				builder.AddAttribute(84, "id", "numTotalFields");
				// This counts the raw answer records in Result, not distinct clients or days.
				// Result starts as an empty list, so the card shows 0 before the first load.
				builder.AddContent(85, Result.Count);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();

				// These two cards are literal markup; none of their figures are computed from
				// Result or Visits.
				builder.AddMarkupContent(86, "<div class=\"col-12 col-md-6 col-lg-4\"><div class=\"card\"><div class=\"card-content\"><div class=\"card-body\"><div id=\"reportScenario\"><div class=\"report-container\"><div class=\"report-item\"><div class=\"attributes\"><span>Nepopunjena polja</span>\n<span class=\"name count\" id=\"numHideFields\"><div style=\"font-size: 14px;\"><div>Desavanja i dogovori: 0(0.00%)</div><div>Konkurencija: 70(88.61%)</div><div>Opis i Aktivnosti: 0(0.00%)</div></div></span></div></div></div></div></div></div></div></div>\n");
				builder.AddMarkupContent(87, "<div class=\"col-12 col-md-6 col-lg-4\"><div class=\"card\"><div class=\"card-content\"><div class=\"card-body\"><div id=\"reportScenario\"><div class=\"report-container\"><div class=\"report-item\"><div class=\"attributes\"><span>Procenat nepopunjenih polja</span>\n<span class=\"name count\" id=\"preHideFields\">29.54%</span></div></div></div></div></div></div></div></div>");
				// Closes the summary row opened just after the LoadingData check.
				builder.CloseElement();

				// One card per seller. Visits is rebuilt by PrepareResult, and it holds one Visit
				// per distinct user_uid.
				foreach (var visit in Visits)
				{
					builder.OpenElement(88, "div");
					builder.AddAttribute(89, "class", "card mt-2");
					builder.OpenElement(90, "div");
					builder.AddAttribute(91, "class", "card-content");
					builder.OpenElement(92, "div");
					builder.AddAttribute(93, "class", "card-body");
					builder.OpenElement(94, "div");
					builder.OpenElement(95, "div");
					builder.AddAttribute(96, "id", "list");
					builder.AddAttribute(97, "data-role", "listview");
					builder.AddAttribute(98, "class", "k-widget k-listview");
					builder.AddAttribute(99, "role", "listbox");

					builder.OpenElement(100, "div");
					builder.AddAttribute(101, "class", "commercial-panel");
					builder.AddAttribute(102, "data-uid", "ccf6e588-5529-48c2-b278-ffcbcf419e91");
					builder.AddAttribute(103, "role", "option");
					builder.AddAttribute(104, "aria-selected", "false");

					builder.OpenElement(105, "div");
					builder.AddAttribute(106, "class", "commercial-name");
					builder.OpenElement(107, "div");
					builder.AddAttribute(108, "class", "gstyle-user");
					// Builds the avatar initials from the first letter of each space-separated
					// word, upper-cased. For example, "ana marko petrovic" gives "AMP". Repeated
					// spaces make no empty words because of RemoveEmptyEntries.
					builder.AddContent(109, string.Concat(visit.UserName.Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(x => x.Length >= 1).Select(x => char.ToUpper(x[0]))));
					builder.CloseElement();
					builder.AddMarkupContent(110, "\n");
					builder.AddContent(111, visit.UserName);
					builder.CloseElement();

					builder.OpenElement(112, "div");
					builder.AddAttribute(113, "class", "commercial-visits");
					foreach (var visitDay in visit.Days)
					{
						builder.OpenElement(114, "div");
						builder.AddAttribute(115, "class", "question_group");
						builder.OpenElement(116, "div");
						builder.AddAttribute(117, "class", "x_title");
						builder.OpenElement(118, "h2");
						builder.AddAttribute(119, "class", "name");
						builder.AddMarkupContent(120, "<i class=\"bx bx-calendar-alt\"></i>\n");
						// Date is a DateTime with its time cut off in PrepareResult, so the
						// default format prints the date together with the midnight time in the
						// current culture.
						builder.AddContent(121, string.Format("{0}", visitDay.Date));
						builder.CloseElement();
						builder.AddMarkupContent(122, "\n<div class=\"clearfix\"></div>");
						builder.CloseElement();

						// Clients within a day are drawn in StartVisit order, because
						// PrepareResult re-sorts VisitClients after every record it adds.
						foreach (var visitClient in visitDay.VisitClients)
						{
							builder.OpenElement(123, "div");
							builder.AddAttribute(124, "class", "object-name ");
							builder.AddAttribute(125, "data-show", "true");
							builder.AddMarkupContent(126, "<i class=\"bx bx-store\"></i>\n");
							builder.OpenElement(127, "span");
							builder.AddAttribute(128, "class", "bject-name ");
							builder.AddContent(129, visitClient.ClientName);
							builder.AddContent(130, " (");
							builder.AddContent(131, visitClient.StartVisit);
							builder.AddContent(132, "-");
							// EndVisit is nullable. When it is null, AddContent writes nothing,
							// and the text reads as "Name (start-)".
							builder.AddContent(133, visitClient.EndVisit);
							builder.AddContent(134, ")");
							builder.CloseElement();
							builder.AddMarkupContent(135, "\n");
							builder.OpenElement(136, "a");
							// Opens a Google Maps search on the visit coordinates. Latitude and
							// Longitude are the strings PrepareResult built with ToString.
							builder.AddAttribute(137, "href", string.Concat("https://www.google.com/maps/search/?api=1&query=", visitClient.Latitude, ",", visitClient.Longitude));
							builder.AddAttribute(138, "target", "_blank");
							builder.AddMarkupContent(139, "<i class=\"bx bx-map-pin\" style=\"color: rgb(234 67 53); cursor: pointer\"></i>");
							builder.CloseElement();
							builder.AddMarkupContent(140, "\n");
							builder.OpenElement(141, "small");
							builder.AddAttribute(142, "class", "address");
							builder.AddContent(143, visitClient.ClientAddress);
							builder.CloseElement();
							builder.CloseElement();

							builder.OpenElement(144, "div");
							builder.AddAttribute(145, "class", "comerical-answer-panel ");
							builder.AddAttribute(146, "data-show", "true");
							builder.OpenElement(147, "div");
							builder.AddAttribute(148, "class", "row");
							// Each answer group becomes one col-md-3 column. Its questions appear
							// in the order PrepareResult added them, which follows sort_order.
							foreach (var scenarioGroup in visitClient.ScenarioGroups)
							{
								builder.OpenElement(149, "div");
								builder.AddAttribute(150, "class", "col-md-3");
								foreach (var question in scenarioGroup.Questions)
								{
									// The branch is chosen by exact runtime type. A question of
									// any other type, including a subclass, renders nothing.
									if (question.GetType() == typeof(AnswerMemo))
									{
										AnswerMemo currentQuestion = question as AnswerMemo;
										builder.OpenElement(151, "span");
										builder.OpenElement(152, "div");
										builder.OpenElement(153, "div");
										builder.AddAttribute(154, "class", "question-title");
										builder.AddContent(155, currentQuestion.Question);
										builder.CloseElement();
										builder.OpenElement(156, "div");
										builder.AddAttribute(157, "class", "visit-data-memo");
										builder.AddContent(158, currentQuestion.Answer);
										builder.CloseElement();
										builder.CloseElement();
										builder.CloseElement();
									}
									else if (question.GetType() == typeof(AnswerImage))
									{
										AnswerImage currentQuestion = question as AnswerImage;
										builder.OpenElement(159, "span");
										builder.OpenElement(160, "div");
										builder.OpenElement(161, "div");
										builder.AddAttribute(162, "class", "question-title");
										builder.AddContent(163, currentQuestion.Question);
										builder.CloseElement();
										builder.OpenElement(164, "div");
										builder.AddAttribute(165, "class", "visit-data-image");
										foreach (var image in currentQuestion.Answer)
										{
											// For each stored image name, an img tag pointing at
											// ImageUrlFormat is added only when File.Exists passes
											// for that path.
											if (File.Exists(string.Format(ImageUrlFormat, image.ToUpper())))
											{
												builder.OpenElement(166, "img");
												builder.AddAttribute(167, "class", "visit-img open-big-image");
												builder.AddAttribute(168, "src", string.Format(ImageUrlFormat, image.ToUpper()));
												builder.CloseElement();
											}
										}
										// These bytes were downloaded in PrepareResult only for
										// names that failed the same File.Exists check. Each image
										// is therefore shown either by URL or as inline data,
										// never both.
										if (currentQuestion.Images.Any())
										{
											foreach (var image in currentQuestion.Images)
											{
												builder.OpenElement(169, "img");
												builder.AddAttribute(170, "class", "visit-img open-big-image");
												// Embeds the raw bytes as a base64 data URI with the
												// generic "image" media type.
												builder.AddAttribute(171, "src", string.Concat("data:image;base64,", Convert.ToBase64String(image)));
												builder.CloseElement();
											}
										}
										builder.CloseElement();
										builder.CloseElement();
										builder.CloseElement();
									}
									else if (question.GetType() == typeof(AnswerMultichoise))
									{
										AnswerMultichoise currentQuestion = question as AnswerMultichoise;
										builder.OpenElement(172, "span");
										builder.OpenElement(173, "div");
										builder.OpenElement(174, "div");
										builder.AddAttribute(175, "class", "question-title");
										builder.AddContent(176, currentQuestion.Question);
										builder.CloseElement();
										builder.OpenElement(177, "div");
										builder.AddAttribute(178, "class", "visit-data-image");
										foreach (var multiSelect in currentQuestion.Answer)
										{
											builder.OpenElement(179, "div");
											// Each option is a disabled checkbox that shows
											// whether it was chosen. The binder on onchange would
											// write back to Selected, and SetUpdatesAttributeName
											// tells the renderer that this binder keeps the
											// "checked" attribute up to date.
											builder.OpenElement(180, "input");
											builder.AddAttribute(181, "type", "checkbox");
											builder.AddAttribute(182, "name", "scales");
											builder.AddAttribute(183, "disabled");
											builder.AddAttribute(184, "checked", BindConverter.FormatValue(multiSelect.Selected));
											builder.AddAttribute(185, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => multiSelect.Selected = value, multiSelect.Selected));
											builder.SetUpdatesAttributeName("checked");
											builder.CloseElement();
											builder.OpenElement(186, "label");
											builder.AddAttribute(187, "for", "scales");
											builder.AddContent(188, multiSelect.Question);
											builder.CloseElement();
											builder.CloseElement();
										}
										builder.CloseElement();
										builder.CloseElement();
										builder.CloseElement();
									}
								}
								builder.CloseElement();
							}
							builder.CloseElement();
							builder.CloseElement();
						}
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
				}
			}

			// The loader is always present. The reference capture stores it in Loader, which
			// PrepareResult calls to show and hide it. Loader is only set once a render has run.
			builder.OpenComponent<LoadingReport>(189);
			builder.AddComponentReferenceCapture(190, value => Loader = (LoadingReport)value);
			builder.CloseComponent();

			// Page-scoped styles for the cards and avatars, emitted again on every render.
			builder.AddMarkupContent(191, @"<style>
    .questionnaire_review .review-images .image, .commercial-panel .visit-data-image > img {
        max-width: 100%;
        max-height: 160px;
        display: inline;
        margin-right: 12px;
    }

    .commercial-panel .visit-data-image {
        white-space: nowrap;
        overflow-x: auto;
        overflow-y: hidden;
        margin-bottom: 8px;
    }


    .not-sch {
        color: #56b3f7;
    }

        .not-sch::before {
            content: ""VR"";
            left: 0;
            top: 0;
            background: #56b3f7;
            color: #fff;
            padding: 1px 3px;
            border-radius: 2px;
            margin-right: 3px;
            font-size: 12px;
            text-transform: uppercase;
        }

    .x_title {
        color: #56b3f7;
        padding: 6px 5px 6px !important;
        border-bottom: 2px solid #b1dcfb;
    }

        .x_title h2 {
            font-size: 24px;
        }

    .commercial-panel {
        padding: 10px 0;
        border-bottom: 8px solid #f0f0f7;
    }

        .commercial-panel .visit-date {
            background-color: #f0f0f782;
            padding: 5px;
            font-size: 16px;
            font-weight: 600;
        }

        .commercial-panel .comerical-answer-panel {
            /* border: solid 2px #f0f0f782; */
            padding: 15px;
        }

        .commercial-panel .question-title {
            font-size: 12px;
            background-color: transparent !important;
            font-weight: 600;
        }

    .visit-data-image {
        padding: 10px;
    }

    .visit-data-memo {
        padding: 10px;
    }

    .visit-data-image:empty {
        content: ""Nema unetih slika""
    }

    .gstyle-user {
        width: 50px;
        height: 50px;
        border: 1px solid #f0f0f7;
        border-radius: 100%;
        text-align: center;
        line-height: 50px;
        font-size: 22px;
        display: inline-block;
        color: #fff;
        background: #3F51B5;
        font-weight: 400;
    }

    .object-name {
        margin-bottom: 0;
        margin-left: 5px;
        margin-top: 5px;
        font-weight: bold;
        font-size: 16px;
    }

        .object-name i {
            position: relative;
            top: 2px;
        }

        .object-name .address {
            display: block;
            margin-left: 28px;
            margin-top: 2px;
        }

    .commercial-panel:nth-child(1) > .commercial-name > .gstyle-user {
        background: #3F51B5;
    }

    .commercial-panel:nth-child(2) > .commercial-name > .gstyle-user {
        background: #2196F3;
    }

    .commercial-panel:nth-child(3) > .commercial-name > .gstyle-user {
        background: #03A9F4;
    }

    .commercial-panel:nth-child(4) > .commercial-name > .gstyle-user {
        background: #00BCD4;
    }

    .commercial-panel:nth-child(5) > .commercial-name > .gstyle-user {
        background: #009688;
    }

    .commercial-panel:nth-child(6) > .commercial-name > .gstyle-user {
        background: #4CAF50;
    }

    .commercial-panel:nth-child(7) > .commercial-name > .gstyle-user {
        background: #8BC34A;
    }

    .commercial-panel:nth-child(8) > .commercial-name > .gstyle-user {
        background: #CDDC39;
        color: #3e464c
    }

    .commercial-panel:nth-child(9) > .commercial-name > .gstyle-user {
        background: #FFEB3B;
        color: #3e464c;
    }

    .commercial-panel:nth-child(10) > .commercial-name > .gstyle-user {
        background: #FFEB3B;
        color: #3e464c;
    }

    .commercial-panel:nth-child(11) > .commercial-name > .gstyle-user {
        background: #FFC107;
        color: #3e464c;
    }

    .commercial-panel:nth-child(12) > .commercial-name > .gstyle-user {
        background: #FF9800;
        color: #3e464c;
    }

    .commercial-panel:nth-child(13) > .commercial-name > .gstyle-user {
        background: #FF5722;
        color: #3e464c;
    }

    .commercial-panel:nth-child(14) > .commercial-name > .gstyle-user {
        background: #795548;
        color: #3e464c;
    }

    .commercial-panel:nth-child(15) > .commercial-name > .gstyle-user {
        background: #9E9E9E;
        color: #3e464c;
    }

    .comerical-answer-panel .row > div:nth-child(2) {
        border-left: none;
        border-right: none;
        background: #f8f8fb
    }

    .comerical-answer-panel .row > div {
        border: 2px solid #f0f0f7;
        padding: 15px;
    }

    .comerical-answer-panel .row {
        display: flex
    }




    .report-container {
        display: flex;
        float: none;
        justify-content: space-between;
        margin-bottom: 15px;
        padding: 0;
        font-size: 12px;
    }

    .x_title h2 {
        margin: 5px 0 6px;
        display: block;
        text-overflow: ellipsis;
        overflow: hidden;
        white-space: nowrap;
        color: #56b3f7;
    }

    #reportScenario {
        background-color: #fff;
        /*border: 2px dotted #43425D;*/
        margin-bottom: 15px;
    }

        #reportScenario .report-container {
            margin-bottom: 0;
        }

        #reportScenario.commercial-report > .report-container {
            display: grid;
            grid-template-columns: repeat(3, 1fr);
        }

        #reportScenario .report-container .report-item {
            /*border: 15px solid #fff;*/
        }

        #reportScenario .name {
            font-size: 28px;
        }

    .report-container .report-item .attributes > .name {
        background: #fff;
    }

    .commercial-report#reportScenario,
    .commercial-report#example,
    .commercial-report#report_summary {
        border: 2px dotted #43425D;
    }

    .commercial-report#reportScenario,
    .commercial-report#example {
        border-bottom: none;
        margin-top: 12px;
    }

    .commercial-report#report_summary {
        border-top: none;
    }

        .commercial-report#reportScenario:empty,
        .commercial-report#example:empty,
        .commercial-report#report_summary:empty {
            border: none;
        }


    .report-container #chartVisits {
        width: 100%;
        min-width: 400px;
        margin: 0 auto;
        touch-action: pan-y !important;
    }

    .commercial-report #chartVisits > .k-chart,
    .commercial-review #chartVisits {
        touch-action: pan-y !important;
    }

    .report-container .report-item {
        width: 100%;
        text-align: center;
    }

        .report-container .report-item .attributes {
            border: 1px solid #f5f6fa;
        }

            .report-container .report-item .attributes > span {
                display: block;
                background-color: #f5f6fa;
                text-transform: uppercase;
                color: #a3a6b4;
                /*font-family: Roboto Condensed;*/
                font-weight: 600;
                padding: 14px 0;
            }

            .report-container .report-item .attributes > .name {
                padding: 14px 0;
                /* border-bottom: 1px solid #f5f6fa; */
            }
</style>");
		}

		/// <summary>
		/// Date filters bound to the two pickers. Both are null until chosen, and PrepareResult
		/// refuses to load while either is null.
		/// </summary>
		public DateTime? DateValueFrom { get; set; } = null;
		public DateTime? DateValueTo { get; set; } = null;
		[Inject]
		private IJSRuntime JSRuntime { get; set; }
		[Inject]
		private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
		[Inject]
		private IAccessTokenProvider TokenProvider { get; set; }
		[Inject]
		private HttpClient http { get; set; }

		/// <summary>
		/// Holds an ID with its display Text.
		/// </summary>
		public class Games
		{
			public string ID { get; set; }
			public string Text { get; set; }
		}


		[Inject]
		private IStringLocalizer<Admin> Local { get; set; }

		[Inject]
		IConfiguration Configuration { get; set; }

		public string ApiUrl { get; set; }

		/// <summary>
		/// Both endpoint addresses are built from the BasePath setting in OnInitializedAsync.
		/// </summary>
		private string uriGetUsers;
		private string uriGetClients;

		public Guid SelectedUser { get; set; }
		/// <summary>
		/// Bound to the hidden client picker. When it is null at load time, PrepareResult sets it
		/// to Guid.Empty.
		/// </summary>
		public Guid? SelectedClient { get; set; }

		/// <summary>
		/// Set by Show after PrepareResult returns; it controls whether the Export button is drawn.
		/// </summary>
		private bool IsReportLoaded { get; set; }

		/// <summary>
		/// True from the moment validation passes until the records have been turned into Visits.
		/// While true, the render tree hides all report cards.
		/// </summary>
		public bool LoadingData { get; set; } = false;

		public bool ShowReport { get; set; } = false;

		/// <summary>
		/// Top of the display tree built by PrepareResult: one Visit per seller, holding VisitDays
		/// per calendar date, holding VisitClient per client name, holding groups of questions.
		/// </summary>
		public class Visit
		{
			public string UserName { get; set; }
			public Guid UserUid { get; set; }
			public List<VisitDays> Days { get; set; }
		}
		/// <summary>
		/// A calendar day with no time part, holding the client visits made on it.
		/// </summary>
		public class VisitDays
		{
			public DateTime Date { get; set; }
			public List<VisitClient> VisitClients { get; set; }
		}
		/// <summary>
		/// One client visit on one day. Its name, address, times and coordinates come from the
		/// first record seen for that client name on that day.
		/// </summary>
		public class VisitClient
		{
			public string ClientName { get; set; }
			public string ClientAddress { get; set; }
			public string Latitude { get; set; }
			public string Longitude { get; set; }
			public DateTime StartVisit { get; set; }
			public DateTime? EndVisit { get; set; }

			public List<VisitClientScenarioGroup> ScenarioGroups { get; set; }
		}
		/// <summary>
		/// Questions that share a group name. The list holds the interface type, and the renderer
		/// picks the markup by concrete class.
		/// </summary>
		public class VisitClientScenarioGroup
		{
			public string GroupName { get; set; }
			public List<IVisitClientScenarioQuestion> Questions { get; set; }
		}

		/// <summary>
		/// Free-text answer, built from a MEMO question.
		/// </summary>
		public class AnswerMemo : IVisitClientScenarioQuestion
		{
			public string Question { get; set; }
			public string Answer { get; set; }
			public string QuestionType { get; set; }
		}
		/// <summary>
		/// Image answer. Answer keeps every image name from the record, while Images keeps only the
		/// bytes downloaded for names whose file check failed.
		/// </summary>
		public class AnswerImage : IVisitClientScenarioQuestion
		{
			public string Question { get; set; }
			public List<string> Answer { get; set; }
			public List<byte[]> Images { get; set; }
			public string QuestionType { get; set; }
		}
		/// <summary>
		/// Multiple-choice answer with one entry per option defined on the question, each marked as
		/// selected or not.
		/// </summary>
		public class AnswerMultichoise : IVisitClientScenarioQuestion
		{
			public string Question { get; set; }
			public List<AnswerMultichoiseAnswer> Answer { get; set; }
			public string QuestionType { get; set; }
		}
		/// <summary>
		/// One option's text and whether the respondent picked it.
		/// </summary>
		public class AnswerMultichoiseAnswer
		{
			public string Question { get; set; }
			public bool Selected { get; set; }
		}
		/// <summary>
		/// Outer shape of a MULTICHOICE value. Its Answer is itself a JSON array encoded as a
		/// string, so PrepareResult deserialises it a second time.
		/// </summary>
		public class MultichoiseAnswer
		{
			public string Answer { get; set; }
		}
		/// <summary>
		/// Shape of a question's options JSON: a list of key and value pairs.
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
		/// <summary>
		/// Shape of a MEMO value: an object with a single Answer string.
		/// </summary>
		public class MemoAnswer
		{
			public string Answer { get; set; }
		}

		/// <summary>
		/// Awaits PrepareResult, then marks the report as loaded and re-renders. IsReportLoaded is
		/// set whether or not PrepareResult stopped at one of its validation checks.
		/// </summary>
		private async void Show()
		{
			await PrepareResult();
			IsReportLoaded = true;
			StateHasChanged();
		}

		/// <summary>
		/// Raw records from the last load. It is replaced on each load and read by the total-count
		/// card.
		/// </summary>
		public List<QuestionnaireAnswer> Result { get; set; } = new List<QuestionnaireAnswer>();
		public List<B2BAdmin.Models.Client> Clients { get; set; }
		public List<B2BAdmin.Models.User> SellerUsers { get; set; }

		/// <summary>
		/// Display tree built from Result. PrepareResult creates a new list on each load, so no
		/// groups carry over from a previous load.
		/// </summary>
		public List<Visit> Visits { get; set; } = new List<Visit>();

		/// <summary>
		/// Filled by the component reference capture in BuildRenderTree.
		/// </summary>
		private LoadingReport Loader;
		protected override async Task OnInitializedAsync()
		{
			// BasePath is joined to the path with no separator between them, so the setting must
			// end with "/".
			uriGetUsers = Configuration["BasePath"] + "api/report/GetSellermans";
			uriGetClients = Configuration["BasePath"] + "api/client";
			// The base component's initialisation runs before the breadcrumb is set and before the
			// seller request is made.
			await base.OnInitializedAsync();

			BreadcrumbService.SetBreadcrumbPath(new List<B2BAdmin50.Models.BreadcrumbPages>()
{
new B2BAdmin50.Models.BreadcrumbPages(){ Name=Local["Breadcrumb_VisitScenariosOverview"], Uri="/analitic/seller/ByScenario" }
});
			// After the seller list arrives, the component re-renders so the drop-down gets its
			// data.
			await GetSellerUsers();
			StateHasChanged();
		}
		/// <summary>
		/// Sends a GET request with the bearer value clv, reads the JSON body as a list of users
		/// and stores it in SellerUsers. The using statement disposes the response once it has been
		/// read.
		/// </summary>
		private async Task GetSellerUsers()
		{
			var request = new HttpRequestMessage(HttpMethod.Get, Configuration["BasePath"] + "api/report/GetSellermans");
			request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", clv);
			using var httpResponse = await http.SendAsync(request);
			var token2 = await httpResponse.Content.ReadFromJsonAsync<List<B2BAdmin.Models.User>>();
			SellerUsers = token2;
		}
		/// <summary>
		/// Handler for the start picker's ValueChange event; it writes the new date and forces a
		/// re-render.
		/// </summary>
		private void onChangeValueFrom(ChangedEventArgs<DateTime?> args)
		{
			DateValueFrom = args.Value;
			StateHasChanged();
		}
		/// <summary>
		/// Same as onChangeValueFrom, but for the end date.
		/// </summary>
		private void onChangeValueTo(ChangedEventArgs<DateTime?> args)
		{
			DateValueTo = args.Value;
			StateHasChanged();
		}
		private void onChangeSelectedUser(Syncfusion.Blazor.DropDowns.ChangeEventArgs<Guid, B2BAdmin.Models.User> args)
		{
			SelectedUser = args.Value;
			StateHasChanged();
		}
		/// <summary>
		/// Handler for the hidden client picker's ValueChange event.
		/// </summary>
		private void onChangeSelectedClient(Syncfusion.Blazor.DropDowns.ChangeEventArgs<Guid?, B2BAdmin.Models.Client> args)
		{
			SelectedClient = args.Value;
			StateHasChanged();
		}
		/// <summary>
		/// Checks the filters in a fixed order. The first check that fails sets ErrorMessage and
		/// returns before LoadingData or the loader are touched. After that it fetches the records,
		/// replaces Result and rebuilds Visits from them.
		/// </summary>
		private async System.Threading.Tasks.Task PrepareResult()
		{
			if (DateValueFrom == null)
			{
				ErrorMessage = Local["VALIDATION_DATETIME_NONULL"];
				return;
			}
			if (DateValueTo == null)
			{
				ErrorMessage = Local["VALIDATION_DATETIME_NONULL"];
				return;
			}
			if (DateValueFrom > DateValueTo)
			{
				ErrorMessage = Local["VALIDATION_DATETIME_GREATER"];
				return;
			}
			// Allows a span of at most 14 days. With From on day 1 and To on day 15, To minus 14
			// is day 1, which is not later than From, so the range is accepted. With To on day 16,
			// To minus 14 is day 2, which is later than From, so the range is rejected.
			if (DateValueTo.Value.AddDays(-14) > DateValueFrom.Value)
			{
				ErrorMessage = Local["VALIDATION_DATETIME_OUTOFRANGE"];
				return;
			}
			if (SelectedUser == Guid.Empty)
			{
				ErrorMessage = Local["VALIDATION_FIELD_GENERIC_NONULL"];
				return;
			}
			// Keeps the request at four arguments when no client is picked.
			if (SelectedClient == null)
			{
				SelectedClient = Guid.Empty;
			}

			// Hides the report cards and shows the loader while the request and the grouping run.
			LoadingData = true;
			Loader.Show();

			// Builds the endpoint address as ByScenarioVisit(from,to,user,client), with the dates
			// formatted as yyyy-MM-dd and the Guids in their default hyphenated form.
			var request = new HttpRequestMessage(HttpMethod.Get, Configuration["BasePath"] + "api/ByScenarioVisit(" + DateValueFrom.Value.ToString("yyyy-MM-dd") + "," + DateValueTo.Value.ToString("yyyy-MM-dd") + "," + SelectedUser.ToString() + "," + SelectedClient.ToString() + ")");
			request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", clv);
			using (var httpResponse = await http.SendAsync(request))
			{
				var token2 = await httpResponse.Content.ReadFromJsonAsync<List<QuestionnaireAnswer>>();
				Result = token2;

				// Starts an empty tree, so seller cards from a previous load never mix with this
				// one.
				Visits = new List<Visit>();

				// Walks the records in the order the API returned them, finding or creating the
				// seller, then the day, then the client for each record, and appending that
				// record's answers.
				foreach (var visit in Result)
				{
					if (!Visits.Any(ex => ex.UserUid == visit.user_uid))
					{
						Visits.Add(new Visit() { UserUid = visit.user_uid, UserName = visit.username, Days = new List<VisitDays>() });
					}
					var CurrentUser = Visits.Where(ex => ex.UserUid == visit.user_uid).FirstOrDefault();
					if (CurrentUser != null)
					{
						// Drops the time of day, so records from different hours on the same date
						// share one VisitDays entry.
						DateTime datetoday = new DateTime(visit.date.Year, visit.date.Month, visit.date.Day);

						if (!CurrentUser.Days.Any(ex => ex.Date == datetoday))
						{
							CurrentUser.Days.Add(new VisitDays() { Date = datetoday, VisitClients = new List<VisitClient>() });
						}

						// Re-sorts after each insert, so days end up in date order whatever order
						// the API used.
						CurrentUser.Days = CurrentUser.Days.OrderBy(ex => ex.Date).ToList();

						var CurrentDay = CurrentUser.Days.Where(ex => ex.Date == datetoday).FirstOrDefault();

						// Clients are matched by name only. Two visits to the same client name on
						// one day merge into one entry that keeps the first record's times and
						// address, with both records' answers appended.
						if (!CurrentDay.VisitClients.Any(ex => ex.ClientName == visit.client_name))
						{
							CurrentDay.VisitClients.Add(new VisitClient() { ClientName = visit.client_name, ClientAddress = visit.client_address, StartVisit = visit.start_visit, EndVisit = visit.end_visit, Latitude = visit.latitude.ToString(), Longitude = visit.longitude.ToString(), ScenarioGroups = new List<VisitClientScenarioGroup>() });
						}

						// Re-sorts clients by visit start time after each insert, so lookups below
						// use the sorted list.
						CurrentDay.VisitClients = CurrentDay.VisitClients.OrderBy(ex => ex.StartVisit).ToList();
						var CurrentClient = CurrentDay.VisitClients.Where(ex => ex.ClientName == visit.client_name).FirstOrDefault();
						// Processes questions in sort_order, so groups appear in the order of
						// their first question, and questions within a group keep that order.
						foreach (var q in visit.QuestionnaireAnswerQuestions.OrderBy(ex=>ex.QuestionnaireQuestion.sort_order).ToList())
						{
							if (!CurrentClient.ScenarioGroups.Any(ex => ex.GroupName == q.QuestionnaireQuestion.group))
							{
								CurrentClient.ScenarioGroups.Add(new VisitClientScenarioGroup() { GroupName = q.QuestionnaireQuestion.group, Questions = new List<IVisitClientScenarioQuestion>() });
							}

							var CurrentGroup = CurrentClient.ScenarioGroups.Where(ex => ex.GroupName == q.QuestionnaireQuestion.group).FirstOrDefault();

							// Question types are matched by exact string. A record whose type is
							// not MEMO, IMAGES or MULTICHOICE adds nothing.
							if (q.QuestionnaireQuestion.type == "MEMO")
							{
								var answer = JsonConvert.DeserializeObject<MemoAnswer>(q.value);
								CurrentGroup.Questions.Add(new AnswerMemo() { Question = q.QuestionnaireQuestion.title, Answer = answer.Answer, QuestionType = "MEMO" });
							}
							if (q.QuestionnaireQuestion.type == "IMAGES")
							{
								// An IMAGES value is a JSON array of image names.
								var CurrentImages = JsonConvert.DeserializeObject<List<string>>(q.value);

								List<byte[]> ImagesFiles = new List<byte[]>();
								foreach (var image in CurrentImages)
								{
									// Downloads bytes only for names that fail the same file check
									// the renderer uses. Each download is awaited one after
									// another, and a null result is skipped.
									if (!File.Exists(string.Format(ImageUrlFormat, image.ToUpper())))
									{
										var file = await http.GetFromJsonAsync<B2BAdmin.Models.UploadedFile>(string.Format("{0}api/GetScenarioImage/{1}", Configuration["BasePath"], image), clv);
										if (file != null)
										{
											ImagesFiles.Add(file.FileContents);
										}
									}
								}

								CurrentGroup.Questions.Add(new AnswerImage() { Question = q.QuestionnaireQuestion.title, Answer = CurrentImages, Images = ImagesFiles, QuestionType = "IMAGES" });
							}
							if (q.QuestionnaireQuestion.type == "MULTICHOICE")
							{
								// Every option of the question becomes an entry, and it is marked
								// Selected when its value text appears in the chosen list. For
								// example, with choices A, B and C and an answer of ["B"], only B
								// is marked. Matching is by text, not by key.
								var CurrentOptions = JsonConvert.DeserializeObject<MultichoiseOptions>(q.QuestionnaireQuestion.options);
								MultichoiseAnswer CurrentAnswerJson = JsonConvert.DeserializeObject<MultichoiseAnswer>(q.value);
								var CurrentAnswer = JsonConvert.DeserializeObject<List<string>>(CurrentAnswerJson.Answer);
								var OptionsList = new List<AnswerMultichoiseAnswer>();
								foreach (var Option in CurrentOptions.Choices)
								{
									OptionsList.Add(new AnswerMultichoiseAnswer()
									{
										Question = Option.value,
										Selected = CurrentAnswer.Any(ex => ex == Option.value)
									});
								}
								CurrentGroup.Questions.Add(new AnswerMultichoise() { Question = q.QuestionnaireQuestion.title, Answer = OptionsList, QuestionType = "MULTICHOICE" });
							}

						}
					}

				}

				// Hides the loader and clears LoadingData. Show then sets IsReportLoaded and
				// re-renders with the new tree.
				Loader.Hide();

				LoadingData = false;
			}
		}

		/// <summary>
		/// Asks the export endpoint for a spreadsheet for the selected dates and seller; the client
		/// filter is not sent. Both dates must be set, because .Value is read directly.
		/// </summary>
		private async Task Export()
		{
			var url = Configuration["BasePath"] + "api/ExportToExcelByScenarioVisitReport/" + DateValueFrom.Value.ToString("yyyy-MM-dd") + "/" + DateValueTo.Value.ToString("yyyy-MM-dd") + "/" + SelectedUser.ToString();

			var request = new HttpRequestMessage(HttpMethod.Get, url);
			request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", clv);
			// ResponseHeadersRead makes SendAsync return once the headers arrive. The status is
			// checked before the whole body is read into memory.
			var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

			if (response.IsSuccessStatusCode)
			{
				var contentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
				// The file is passed to JavaScript as a base64 string, together with the
				// spreadsheet media type and a localised file name.
				var base64 = Convert.ToBase64String(await response.Content.ReadAsByteArrayAsync());
				var filename = Local["ExcelFile_ByScenarioVisit"] + ".xlsx";
				await JSRuntime.InvokeVoidAsync("downloadFile", base64, contentType, filename);
			}
			else
			{
				// On a failed status, the status code is only written to the console, and the user
				// sees no message.
				Console.WriteLine("Export failed: {0}", response.StatusCode);
			}
		}
	}
}
