/*
 * Provides a feedback form and, for users in the super role, a list of all feedback already
 * received. The form edits a FeedbackForm model through a MudTextField bound two-way to its
 * Details, with data-annotation validation. A valid submit copies Details and the account's
 * configs id into a Feedbacks record and saves it through DataService. The submit button disables
 * itself and shows a spinner while saving, then either navigates home with a thank-you message or
 * re-enables for another try. The feedback list is fetched only for super users and drawn inside
 * an AuthorizeView limited to that role.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Stealth.app.Models;
using Stealth.app.Services;
using Stealth.app.Shared;
using Stealth.shared.Models;
using System.Linq.Expressions;
using System.Net.Http.Json;

namespace Stealth.app.Pages
{
    [Layout(typeof(MainLayout))]
    [Route("/feedback")]
    public class FeedbackPage : ComponentBase
    {
        /// <summary>
        /// Supplied by an ancestor as cascading authentication state and awaited in
        /// OnParametersSetAsync to decide whether to load feedbacks.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> authenticationState { get; set; }

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private Microsoft.JSInterop.IJSRuntime jsr { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IAccountService _accountService { get; set; }

        [Inject]
        private DataService _ds { get; set; }

        /// <summary>
        /// Set to true as soon as a valid submit starts, before the save result is known.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Rendered in error-coloured text beneath the feedback field; it starts empty, so nothing
        /// shows there by default.
        /// </summary>
        public string errormessage { get; set; } = "";

        /// <summary>
        /// True while a save is in flight; it disables the submit button and swaps the button's
        /// label for a spinner and the word Sending.
        /// </summary>
        private bool bButtonDisabled { get; set; }

        /// <summary>
        /// Shared by the EditForm as its validation model and by the text field's two-way binding,
        /// so OnValidSubmit reads the latest typed Details.
        /// </summary>
        private FeedbackForm model = new();

        /// <summary>
        /// Null for anyone outside the super role, and for super users until the fetch completes;
        /// the list section shows a progress bar in that state.
        /// </summary>
        private IEnumerable<VFeedbacks>? feedbacks;

        /// <summary>
        /// Checks the role before fetching, so feedback is requested only for super users; other
        /// users never reach the list because the AuthorizeView below hides it.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            var authstate = await authenticationState;
            if (authstate.User.IsInRole("super"))
            {
                feedbacks = await _ds.GetFeedbacks();
            }
        }

        /// <summary>
        /// EditForm calls this only after DataAnnotationsValidator passes. StateHasChanged runs
        /// before the await so the disabled button and spinner render while the save runs. On
        /// success the page navigates away and the button stays disabled. On failure the button is
        /// re-enabled and re-rendered, so the user can resubmit the same text, which is still held
        /// in model.
        /// </summary>
        private async void OnValidSubmit(EditContext context)
        {
            success = true;
            bButtonDisabled = true;
            StateHasChanged();
            Feedbacks d = new Feedbacks();
            d.Details = model.Details;
            // Ties the feedback to the current account by the configs id that the account service
            // returns.
            d.Configsid = _accountService.GetConfigsID();

            bool res = await _ds.SaveFeedback(d);

            if (res)
            {
                Snackbar.Add("Thank you for your feedback", Severity.Success);
                NavManager.NavigateTo("/", false, false);
            }
            else
            {
                Snackbar.Add("Feedback failed, please try again", Severity.Error);
                bButtonDisabled = false;
                StateHasChanged();
            }
        }

        public void BackClicked()
        {
            NavManager.NavigateTo("/", false, false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h4);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(heading => heading.AddContent(3, "Feedback")));
            builder.CloseComponent();

            builder.OpenComponent<MudCard>(5);
            builder.AddAttribute(6, "Elevation", 3);
            builder.AddAttribute(7, "Class", "mt-2 pa-2");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudText>(9);
                card.AddAttribute(10, "Typo", Typo.body1);
                card.AddAttribute(11, "ChildContent", (RenderFragment)(intro => intro.AddMarkupContent(12,
                    "This app is for the Northvale Motor Club, for you. We want your thoughts to make this app better. If you have ideas, suggestions, or have found a gremlin, then please let us know. Thank you.")));
                card.CloseComponent();

                card.OpenComponent<EditForm>(14);
                card.AddAttribute(15, "Model", model);
                // Routes submission through validation: invalid input shows its messages and skips
                // OnValidSubmit.
                card.AddAttribute(16, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                card.AddAttribute(17, "onreset", "");
                card.AddAttribute(18, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(19);
                    form.CloseComponent();

                    form.OpenComponent<MudGrid>(21);
                    form.AddAttribute(22, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(23);
                        grid.AddAttribute(24, "xs", 12);
                        grid.AddAttribute(25, "sm", 12);
                        grid.AddAttribute(26, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudTextField<string>>(27);
                            item.AddAttribute(28, "Variant", Variant.Outlined);
                            item.AddAttribute(29, "Label", "Feedback");
                            item.AddAttribute(30, "Class", "mt-3");
                            item.AddAttribute(31, "Lines", 10);
                            // The For expression lets the field find validation messages for
                            // model.Details in the EditContext.
                            item.AddAttribute(32, "For", (Expression<Func<string>>)(() => model.Details));
                            item.AddAttribute(33, "InputType", InputType.Text);
                            item.AddAttribute(34, "Value", model.Details);
                            // Writes each change back into model, completing the two-way binding
                            // with the Value attribute above.
                            item.AddAttribute(35, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { model.Details = value; }));
                            item.CloseComponent();

                            item.OpenComponent<MudText>(37);
                            item.AddAttribute(38, "Color", Color.Error);
                            item.AddAttribute(39, "ChildContent", (RenderFragment)(error => error.AddContent(40, errormessage)));
                            item.CloseComponent();

                            item.OpenElement(42, "div");
                            item.AddAttribute(43, "class", "d-flex mt-2");

                            item.OpenComponent<MudButton>(44);
                            item.AddAttribute(45, "Variant", Variant.Filled);
                            item.AddAttribute(46, "Color", Color.Secondary);
                            item.AddAttribute(47, "Class", "ml-auto");
                            item.AddAttribute(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
                            item.AddAttribute(49, "ChildContent", (RenderFragment)(label => label.AddContent(50, "Back")));
                            item.CloseComponent();

                            item.OpenComponent<MudSpacer>(52);
                            item.CloseComponent();

                            item.OpenComponent<MudButton>(54);
                            item.AddAttribute(55, "ButtonType", ButtonType.Submit);
                            // Disabling the submit button while saving blocks a second submission
                            // of the same feedback during the await.
                            item.AddAttribute(56, "Disabled", bButtonDisabled);
                            item.AddAttribute(57, "Variant", Variant.Filled);
                            item.AddAttribute(58, "Color", Color.Primary);
                            item.AddAttribute(59, "Class", "ml-auto");
                            item.AddAttribute(60, "ChildContent", (RenderFragment)(button =>
                            {
                                // The label switches on the same flag that disables the button, so
                                // the spinner and Sending appear exactly while a save is pending.
                                if (bButtonDisabled)
                                {
                                    button.OpenComponent<MudProgressCircular>(61);
                                    button.AddAttribute(62, "Class", "ms-n1");
                                    button.AddAttribute(63, "Size", Size.Small);
                                    button.AddAttribute(64, "Indeterminate", true);
                                    button.CloseComponent();

                                    button.OpenComponent<MudText>(66);
                                    button.AddAttribute(67, "Class", "ms-2");
                                    button.AddAttribute(68, "ChildContent", (RenderFragment)(label => label.AddContent(69, "Sending")));
                                    button.CloseComponent();
                                    return;
                                }

                                button.OpenComponent<MudText>(70);
                                button.AddAttribute(71, "ChildContent", (RenderFragment)(label => label.AddContent(72, "Send")));
                                button.CloseComponent();
                            }));
                            item.CloseComponent();

                            item.CloseElement();
                        }));
                        grid.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();

            // Roles is limited to super, matching the role check in OnParametersSetAsync, so the
            // list and its progress bar render only for those users.
            builder.OpenComponent<AuthorizeView>(74);
            builder.AddAttribute(75, "Roles", "super");
            builder.AddAttribute(76, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                if (feedbacks == null)
                {
                    authorized.OpenComponent<MudProgressLinear>(77);
                    authorized.AddAttribute(78, "Color", Color.Primary);
                    authorized.AddAttribute(79, "Indeterminate", true);
                    authorized.AddAttribute(80, "Class", "my-7");
                    authorized.CloseComponent();
                    return;
                }

                // Draws one card per feedback entry showing the sender's nickname, email, creation
                // time and details, in the order the data service returned them.
                foreach (VFeedbacks f in feedbacks)
                {
                    authorized.OpenComponent<MudCard>(81);
                    authorized.AddAttribute(82, "Elevation", 3);
                    authorized.AddAttribute(83, "Class", "mt-3");
                    authorized.AddAttribute(84, "ChildContent", (RenderFragment)(entry =>
                    {
                        entry.OpenComponent<MudText>(85);
                        entry.AddAttribute(86, "Typo", Typo.body1);
                        entry.AddAttribute(87, "ChildContent", (RenderFragment)(text => text.AddContent(88, f.Nickname)));
                        entry.CloseComponent();

                        entry.OpenComponent<MudText>(90);
                        entry.AddAttribute(91, "Typo", Typo.caption);
                        entry.AddAttribute(92, "ChildContent", (RenderFragment)(text => text.AddContent(93, f.Email)));
                        entry.CloseComponent();

                        entry.OpenComponent<MudText>(95);
                        entry.AddAttribute(96, "Typo", Typo.body1);
                        // Formats as day/month/year, then 12-hour time with an AM/PM suffix; a
                        // null Timecreated yields null content, which renders as nothing.
                        entry.AddAttribute(97, "ChildContent", (RenderFragment)(text => text.AddContent(98, f.Timecreated?.ToString("dd/MM/yyyy h:mmtt"))));
                        entry.CloseComponent();

                        entry.OpenComponent<MudText>(100);
                        entry.AddAttribute(101, "Typo", Typo.body2);
                        entry.AddAttribute(102, "ChildContent", (RenderFragment)(text => text.AddContent(103, f.Details)));
                        entry.CloseComponent();
                    }));
                    authorized.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
