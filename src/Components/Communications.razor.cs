/*
 * Renders a comment feed for one client: a tab strip of comment types, a box for posting a new
 * comment, and one card per loaded comment with its replies, a reply box and delete icons.
 * OnInitializedAsync builds the request URLs from the parameters and the BasePath configuration
 * value, then fetches the comment types and the comments over HTTP. Each write (new comment,
 * reply, delete) is a POST followed by LoadComments, which replaces the whole comments list, so
 * the next render shows what the server returns. The inherited UserName and UserId supply the
 * author's initials and id, and clv is passed to every request.
 */
using Blazored.LocalStorage;
using System;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Linq;
using Blazored.SessionStorage;
using System.Buffers.Text;
using B2BAdmin.Models;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Components.Forms;

namespace B2BAdmin50.Components
{
    public class Communications : BaseComponent
    {
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public string ApiLastCommentsUrl { get; set; }   
        /// <summary>
        /// Base of the comments endpoint; OnInitializedAsync appends the client id and a final
        /// segment to form AllCommentsUrl.
        /// </summary>
        [Parameter]
        public string ApiAllCommentsUrl { get; set; }        
        /// <summary>
        /// Used as-is both for replies and for new top-level comments.
        /// </summary>
        [Parameter]
        public string ApiSendReplyUrl { get; set; }
        [Parameter]
        public bool WidgetMode { get; set; } = false;
        /// <summary>
        /// These request URLs are private and assigned only in OnInitializedAsync, so changing the
        /// parameters later does not rebuild them.
        /// </summary>
        private string AllCommentsUrl { get; set; }        
        private string SendReplyUrl { get; set; }        
        private string CommentTypesUrl { get; set; }        
        private string DeleteCommentUrl { get; set; }

        [Parameter]
        public Guid ClientId { get; set; }
        [Parameter]
        public int Count { get; set; } = 0;

        /// <summary>
        /// Stays null until GetCommentTypes finishes, and while it is null BuildRenderTree leaves
        /// out the tab strip.
        /// </summary>
        private List<ClientCommentType> CommentTypes { get; set; }
        /// <summary>
        /// Starts empty so a render that happens before loading finishes draws no comment cards;
        /// LoadComments replaces the reference rather than adding to it.
        /// </summary>
        List<ClientCommentModel> comments = new List<ClientCommentModel>();
        ClientCommentModel replyComment;
        /// <summary>
        /// Backs the top textarea and the clicked tab's type; SendNewComment fills in the ids,
        /// posts it and swaps in a fresh instance.
        /// </summary>
        CommentReplyModel NewComment = new CommentReplyModel();

        /// <summary>
        /// Takes the upper-cased first letter of each space-separated word of the inherited
        /// UserName, e.g. 'ana maria lee' gives 'AML'; RemoveEmptyEntries skips runs of spaces, and
        /// UserName must not be null or Split throws.
        /// </summary>
        private string UserInitials()
        {
            return string.Concat(UserName
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(x => x.Length >= 1)
                .Select(x => char.ToUpper(x[0])));
        }

        /// <summary>
        /// Builds the markup by hand: a card with the type tabs and the new-comment box, then one
        /// card per comment. Sequence numbers are constants, so inside the loops the same numbers
        /// repeat for every item and the renderer diffs the items by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body");
            if (CommentTypes != null)
            {
                // Post-increment means the first tab sees 0 and is marked active, and tabIndex is
                // already 1 when its aria-selected is computed; with three types only the first
                // gets 'nav-link active d-flex' and aria-selected true.
                int tabIndex = 0;
                builder.OpenElement(6, "ul");
                builder.AddAttribute(7, "class", "nav nav-tabs justify-content-center justify-content-sm-start border-bottom-0");
                builder.AddAttribute(8, "role", "tablist");
                foreach (var type in CommentTypes)
                {
                    builder.OpenElement(9, "li");
                    builder.AddAttribute(10, "class", "nav-item");
                    // Each foreach iteration captures its own type, so clicking a tab records that
                    // tab's uid as the new comment's type; the visible tab switch is left to the
                    // data-toggle attribute.
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { NewComment.CommentTypeId = type.uid; }));
                    builder.OpenElement(12, "a");
                    builder.AddAttribute(13, "class", "nav-link " + (tabIndex++ == 0 ? "active" : "") + " d-flex");
                    builder.AddAttribute(14, "id", type.uid);
                    builder.AddAttribute(15, "data-toggle", "tab");
                    builder.AddAttribute(16, "aria-selected", tabIndex == 1 ? "true" : "false");
                    builder.OpenElement(17, "span");
                    builder.AddAttribute(18, "class", "d-none d-md-block");
                    builder.AddContent(19, type.name);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "col-12");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "form-group row");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-sm-1 col-2");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "avatar mr-50 align-top bg-secondary bg-lighten-3");
            builder.OpenElement(30, "span");
            builder.AddAttribute(31, "class", "avatar-content");
            builder.AddContent(32, UserInitials());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(33, "\n                        ");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-sm-11 col-10");
            builder.OpenElement(36, "textarea");
            builder.AddAttribute(37, "class", "form-control border-0 shadow-none");
            builder.AddAttribute(38, "id", "user-post-textarea");
            builder.AddAttribute(39, "rows", "3");
            builder.AddAttribute(40, "placeholder", "Add new comment...");
            // Manual two-way binding: value shows NewComment.Message, and onchange writes the text
            // back when the textarea loses focus after an edit, not on every keystroke.
            builder.AddAttribute(41, "value", BindConverter.FormatValue(NewComment.Message));
            builder.AddAttribute(42, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => NewComment.Message = value), NewComment.Message));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\n                    <hr>\n                    ");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "card-footer p-0");
            builder.OpenElement(46, "span");
            builder.AddAttribute(47, "class", " float-sm-right d-flex flex-sm-row flex-column justify-content-end");
            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "class", "btn btn-primary");
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendNewComment));
            builder.AddMarkupContent(51, "<i class=\"bx bx-send\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Each comment card draws its header, text, type badge, reply count, the replies
            // indented with ml-3, and a reply box of its own.
            foreach (var comment in comments)
            {
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "card");
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "card-content");
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "card-header user-profile-header");
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "avatar mr-50 align-top bg-secondary bg-lighten-3");
                builder.OpenElement(60, "span");
                builder.AddAttribute(61, "class", "avatar-content");
                // The avatar shows the first character of the author's name; an empty name yields
                // the default char, and a null name throws.
                builder.AddContent(62, comment.username.FirstOrDefault());
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(63, "\n                ");
                builder.OpenElement(64, "div");
                builder.AddAttribute(65, "class", "d-inline-block mt-25");
                builder.OpenElement(66, "h6");
                builder.AddAttribute(67, "class", "mb-0 text-bold-500");
                builder.AddContent(68, comment.username);
                builder.CloseElement();
                builder.AddMarkupContent(69, "\n                    ");
                builder.OpenElement(70, "p");
                builder.AddAttribute(71, "class", "text-muted");
                builder.OpenElement(72, "small");
                // A two-part pattern is a custom format: day of month, then 12-hour time with no
                // AM/PM marker, so 5 March at 14:07 shows as '5 02:07'.
                builder.AddContent(73, comment.create_date.ToString("d hh:mm"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(74, "\n                ");
                builder.OpenElement(75, "i");
                builder.AddAttribute(76, "class", "cursor-pointer bx bx-trash float-right");
                // The lambda captures this iteration's comment, so each trash icon deletes its own
                // comment; replies use the same handler with their own uid.
                builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteComment(comment.comment_uid)));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(78, "\n            ");
                builder.OpenElement(79, "div");
                builder.AddAttribute(80, "class", "card-body py-0");
                builder.OpenElement(81, "p");
                builder.AddContent(82, comment.DecodedComment);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(83, "\n            ");
                builder.OpenElement(84, "div");
                builder.AddAttribute(85, "class", "card-footer d-flex justify-content-between pb-0");
                builder.OpenElement(86, "div");
                builder.AddAttribute(87, "class", "badge badge-primary mr-1 mb-1");
                builder.AddContent(88, comment.comment_type_name);
                builder.CloseElement();
                // The count badge appears only when replies is non-null and non-empty; the same
                // check guards the reply list below.
                if (comment.replies != null && comment.replies.Any())
                {
                    builder.OpenElement(89, "div");
                    builder.AddAttribute(90, "class", "d-flex align-items-center");
                    builder.AddMarkupContent(91, "<i class=\"cursor-pointer bx bx-comment-dots font-medium-4\"></i>\n                        ");
                    builder.OpenElement(92, "span");
                    builder.AddAttribute(93, "class", "ml-25");
                    builder.AddContent(94, comment.replies.Count);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(95, "\n        <hr>");
                if (comment.replies != null && comment.replies.Any())
                {
                    foreach (var reply in comment.replies)
                    {
                        builder.OpenElement(96, "div");
                        builder.AddAttribute(97, "class", "card-header user-profile-header pt-0 ml-3");
                        builder.OpenElement(98, "div");
                        builder.AddAttribute(99, "class", "avatar mr-50 align-top bg-secondary bg-lighten-3");
                        builder.OpenElement(100, "span");
                        builder.AddAttribute(101, "class", "avatar-content");
                        builder.AddContent(102, reply.username.FirstOrDefault());
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(103, "\n                    ");
                        builder.OpenElement(104, "div");
                        builder.AddAttribute(105, "class", "d-inline-block mt-25");
                        builder.OpenElement(106, "h6");
                        builder.AddAttribute(107, "class", "mb-0 text-bold-500 font-small-3");
                        builder.AddContent(108, reply.username);
                        builder.CloseElement();
                        builder.AddMarkupContent(109, "\n                        ");
                        builder.OpenElement(110, "p");
                        builder.AddAttribute(111, "class", "text-muted");
                        builder.OpenElement(112, "small");
                        builder.AddContent(113, reply.create_date.ToString("d hh:mm"));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(114, "\n                    ");
                        builder.OpenElement(115, "i");
                        builder.AddAttribute(116, "class", "cursor-pointer bx bx-trash float-right");
                        builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteComment(reply.comment_uid)));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(118, "\n                ");
                        builder.OpenElement(119, "div");
                        builder.AddAttribute(120, "class", "card-body py-0 ml-3");
                        builder.OpenElement(121, "p");
                        builder.AddContent(122, reply.DecodedComment);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(123, "\n                <hr>");
                    }
                }
                builder.OpenElement(124, "div");
                builder.AddAttribute(125, "class", "form-group row align-items-center px-1");
                builder.OpenElement(126, "div");
                builder.AddAttribute(127, "class", "col-2 col-sm-1");
                builder.OpenElement(128, "div");
                builder.AddAttribute(129, "class", "avatar mr-50 align-top bg-primary bg-lighten-3");
                builder.OpenElement(130, "span");
                builder.AddAttribute(131, "class", "avatar-content");
                builder.AddContent(132, UserInitials());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(133, "\n            ");
                builder.OpenElement(134, "div");
                builder.AddAttribute(135, "class", "col-sm-10 col-9");
                builder.OpenElement(136, "textarea");
                builder.AddAttribute(137, "class", "form-control");
                builder.AddAttribute(138, "id", "user-comment-textarea");
                builder.AddAttribute(139, "rows", "1");
                builder.AddAttribute(140, "placeholder", "reply...");
                builder.AddAttribute(141, "value", BindConverter.FormatValue(comment.new_replay));
                // Draft reply text is stored on each comment model, so it is lost whenever
                // LoadComments replaces the list.
                builder.AddAttribute(142, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => comment.new_replay = value), comment.new_replay));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(143, "\n            ");
                builder.OpenElement(144, "div");
                builder.AddAttribute(145, "class", "col-sm-1 col-1");
                builder.OpenElement(146, "button");
                builder.AddAttribute(147, "class", "btn btn-primary");
                // SendReply receives the whole comment so the reply can reuse its client, comment
                // and type ids.
                builder.AddAttribute(148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendReply(comment)));
                builder.AddMarkupContent(149, "<i class=\"bx bx-send\"></i>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// URLs must be set before the fetches, and comment types load before comments. A render
        /// can happen at each incomplete await, which the null and empty checks in BuildRenderTree
        /// allow for.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // With ApiAllCommentsUrl 'api/comments' this gives 'api/comments/<client guid>/10000',
            // where the Guid is written in the hyphenated form.
            AllCommentsUrl = ApiAllCommentsUrl + "/" + ClientId.ToString() + "/" + 10000;
            SendReplyUrl = ApiSendReplyUrl;
            // BasePath is joined without a separator, so it must end with '/' to yield
            // '<BasePath>api/GetCommentTypes'; the same holds for the delete URL.
            CommentTypesUrl = Configuration.GetSection("BasePath").Value + "api/GetCommentTypes";
            DeleteCommentUrl = Configuration.GetSection("BasePath").Value + "api/DeleteComment";
            await GetCommentTypes();
            await LoadComments();
        }

        private async Task GetCommentTypes()
        {
            // GetFromJsonAsync throws on an error status, which stops OnInitializedAsync before
            // the comments are loaded.
            CommentTypes = await Http.GetFromJsonAsync<List<ClientCommentType>>(CommentTypesUrl, clv);

        }

        private async Task LoadComments()
        {
            // Replaces the list wholesale instead of merging, so any draft text in new_replay is
            // discarded.
            comments = await Http.GetFromJsonAsync<List<ClientCommentModel>>(AllCommentsUrl, clv);
        }

        /// <summary>
        /// Turns the text typed under a comment into a CommentReplyModel that takes over that
        /// comment's client, comment and type ids; UserId must parse as a Guid or the constructor
        /// throws FormatException.
        /// </summary>
        private async Task SendReply(ClientCommentModel newReply)
        {
            CommentReplyModel clientReply = new CommentReplyModel()
            {
                ClientId = newReply.client_uid,
                CommentId = newReply.comment_uid,
                CommentTypeId = newReply.comment_type_uid,
                Message = newReply.new_replay,
                UserId = new Guid(UserId)                
            };
            
            // After posting, the full list is fetched again so the new reply shows up under its
            // parent.
            await Http.PostAsJsonAsync(SendReplyUrl,clientReply, clv);
            await LoadComments();
        }

        /// <summary>
        /// Sends the bare Guid as the JSON body, then fetches the list again so the view matches
        /// the server after the deletion.
        /// </summary>
        private async Task DeleteComment(Guid CommentUid)
        {
            await Http.PostAsJsonAsync(DeleteCommentUrl, CommentUid, clv);
            await LoadComments();
        }

        /// <summary>
        /// Posts the top textarea as a new comment to the same endpoint replies use; no parent
        /// comment id is set here.
        /// </summary>
        private async Task SendNewComment()
        {
            // Writes the outgoing model to the browser console with Newtonsoft.Json before the ids
            // are filled in.
            Console.WriteLine(JsonConvert.SerializeObject(NewComment));

            // Guid.Empty means no tab was clicked since the last reset, so the first type, the one
            // drawn as active, is used; CommentTypes must already be loaded or Any() throws on
            // null.
            if (NewComment.CommentTypeId == Guid.Empty && CommentTypes.Any())
            {
                NewComment.CommentTypeId = CommentTypes.FirstOrDefault().uid;
            }

            NewComment.UserId = new Guid(UserId);
            NewComment.ClientId = ClientId;

            await Http.PostAsJsonAsync(SendReplyUrl, NewComment, clv);

            // A fresh model clears the textarea on the next render and also forgets the chosen
            // type, so the next post takes the first type again unless a tab is clicked.
            NewComment = new();

            await LoadComments();
        }
    }
}
