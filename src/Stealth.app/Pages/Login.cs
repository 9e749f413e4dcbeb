/*
 * Renders the login page by building its render tree by hand: a logo, an EditForm bound to one
 * LoginModel with data-annotation validation, and a card holding the email and password fields, an
 * error line, Back, Register and Login buttons and a reset-password link. A valid submit runs
 * LoginClicked, which stamps a config id onto the model and awaits the account service. On success
 * it navigates to the account view. On failure it sets the error text, and on an exception it
 * shows a browser alert. The bButtonDisabled flag links LoginClicked to the render methods: it
 * disables the submit button and swaps in a spinner while the request runs.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Services;
using Stealth.app.Shared;
using Stealth.shared;

namespace Stealth.app.Pages
{
    [Layout(typeof(MainLayout))]
    [Route("/login")]
    public class Login : ComponentBase
    {
        private bool isDisabled = false;
        /// <summary>
        /// True only while a login request is awaited; read at render time both as the submit
        /// button's Disabled value and to pick the spinner content.
        /// </summary>
        private bool bButtonDisabled = false;
        private bool success = false;
        private bool _processing = false;
        private MudTextField<string>? pwField1;
        private MudForm? form;

        [CascadingParameter] Task<AuthenticationState> authenticationState { get; set; }

        [Inject] private IAccountService _accountService { get; set; }
        [Inject] private ILocalStorageService _localStorageService { get; set; }
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private IJSRuntime jsr { get; set; }
        [Inject] private HttpClient Http { get; set; }

        /// <summary>
        /// One instance is bound to the form and both fields; ValueChanged callbacks write into it
        /// and LoginClicked sends it whole.
        /// </summary>
        LoginModel model = new LoginModel();
        string[] errors = { };

        /// <summary>
        /// Shown in red under the password field; only the failed-login branch sets it and nothing
        /// here clears it, so the message stays through later attempts.
        /// </summary>
        string errormsg = "";

        /// <summary>
        /// Sequence numbers act as diff keys and must stay fixed for each call site; every nested
        /// RenderFragment lambda or method starts its own numbering, which is why RenderCard and
        /// the other helpers restart at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div><p style=\"text-align:center;\"><img src=\"custlogo.png\" style=\"align-content:center\"></p></div>\r\n<br>\r\n\r\n");
            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", model);
            // OnValidSubmit runs only when the EditContext validates, so LoginClicked is never
            // called for a model that failed its checks.
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, LoginClicked));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Attaches data-annotation validation to the form's EditContext; without it,
                // submit would skip attribute checks.
                formBuilder.OpenComponent<DataAnnotationsValidator>(5);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<MudGrid>(6);
                formBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    gridBuilder.OpenComponent<MudItem>(8);
                    // Takes all 12 grid columns at both the xs and sm breakpoints, so the card is
                    // full width.
                    gridBuilder.AddAttribute(9, "xs", 12);
                    gridBuilder.AddAttribute(10, "sm", 12);
                    // Passing a method group means the card content reads the current field values
                    // each time the form re-renders.
                    gridBuilder.AddAttribute(11, "ChildContent", (RenderFragment)RenderCard);
                    gridBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "pa-5");
            builder.AddAttribute(2, "Elevation", 4);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MudCardContent>(4);
                cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)RenderCardContent);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudCardActions>(6);
                cardBuilder.AddAttribute(7, "ChildContent", (RenderFragment)RenderCardActions);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudLink>(8);
                cardBuilder.AddAttribute(9, "Href", "/passwordreset");
                cardBuilder.AddAttribute(10, "Typo", Typo.body2);
                cardBuilder.AddAttribute(11, "Class", "d-block pl-2 py-3");
                cardBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(13, "Reset Password")));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.body1);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddMarkupContent(4, "<b>Please Log In</b>")));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(5);
            builder.AddAttribute(6, "Label", "Email Address");
            builder.AddAttribute(7, "Class", "mt-3");
            // For lets the field find the model property, so validation messages for Email show
            // under this field.
            builder.AddAttribute(8, "For", (Expression<Func<string>>)(() => model.Email));
            builder.AddAttribute(9, "Value", model.Email);
            // Manual two-way binding: Value pushes model.Email into the field and ValueChanged
            // writes edits back; dropping either side breaks the binding.
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.Email = value));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(11);
            builder.AddAttribute(12, "Label", "Password");
            builder.AddAttribute(13, "Class", "mt-3");
            builder.AddAttribute(14, "For", (Expression<Func<string>>)(() => model.Password));
            // Masks typed characters; binding works the same way as the email field.
            builder.AddAttribute(15, "InputType", InputType.Password);
            builder.AddAttribute(16, "Value", model.Password);
            builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.Password = value));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(18);
            builder.AddAttribute(19, "Color", Color.Error);
            // The lambda reads errormsg when the fragment renders, so the latest message appears
            // after each re-render.
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(errorBuilder => errorBuilder.AddContent(21, errormsg)));
            builder.CloseComponent();
        }

        private void RenderCardActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Filled);
            builder.AddAttribute(2, "Color", Color.Secondary);
            builder.AddAttribute(3, "Class", "mr-2");
            // Back and Register use OnClick with the default button type, so they navigate without
            // submitting or validating the form.
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(backBuilder => backBuilder.AddContent(6, "Back")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(7);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(8);
            builder.AddAttribute(9, "Variant", Variant.Filled);
            builder.AddAttribute(10, "Color", Color.Secondary);
            builder.AddAttribute(11, "Class", "mr-2");
            builder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RegisterClicked));
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(registerBuilder => registerBuilder.AddContent(14, "Register")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(15);
            // This is the only submit button; clicking it makes the EditForm validate and then
            // call LoginClicked.
            builder.AddAttribute(16, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(17, "Disabled", bButtonDisabled);
            builder.AddAttribute(18, "Variant", Variant.Filled);
            builder.AddAttribute(19, "Color", Color.Primary);
            builder.AddAttribute(20, "Class", "ml-auto");
            builder.AddAttribute(21, "ChildContent", (RenderFragment)RenderLoginButtonContent);
            builder.CloseComponent();
        }

        private void RenderLoginButtonContent(RenderTreeBuilder builder)
        {
            // The spinner branch and the plain branch use distinct sequence numbers, so the diff
            // treats them as different content when the flag flips.
            if (bButtonDisabled)
            {
                builder.OpenComponent<MudProgressCircular>(0);
                builder.AddAttribute(1, "Class", "ms-n1");
                builder.AddAttribute(2, "Size", Size.Small);
                builder.AddAttribute(3, "Indeterminate", true);
                builder.CloseComponent();

                builder.OpenComponent<MudText>(4);
                builder.AddAttribute(5, "Class", "ms-2");
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(7, "Login")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudText>(8);
                builder.AddAttribute(9, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(10, "Login")));
                builder.CloseComponent();
            }
        }

        async Task LoginClicked(EditContext context)
        {
            // The config id is added just before the request, so it does not depend on anything
            // the user typed.
            model.Configsid = _accountService.GetConfigsID();

            try
            {
                // Set before the await; Blazor re-renders when the handler first yields, so the
                // disabled button and spinner show during the request.
                bButtonDisabled = true;

                // A false result is treated as bad credentials rather than as an error.
                if (await _accountService.LoginAsync(model))
                {
                    success = true;
                    // NavigateTo leaves this page, so resetting the flag afterwards only matters
                    // if the component is still rendered.
                    NavManager.NavigateTo("/accountview");
                    bButtonDisabled = false;
                    _processing = false;
                }
                else
                {
                    errormsg = "Invalid email/password";
                    success = false;
                    bButtonDisabled = false;
                    _processing = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the login call re-enables the button and is reported through
                // a JS alert with its message; errormsg is left as it was.
                bButtonDisabled = false;
                _processing = false;
                await jsr.InvokeVoidAsync("alert", $"Warning! Login Exception {ex.Message}");
            }
        }

        /// <summary>
        /// Returns to the site root.
        /// </summary>
        public void BackClicked()
        {
            NavManager.NavigateTo("/");
        }

        /// <summary>
        /// Goes to the registration page.
        /// </summary>
        public void RegisterClicked()
        {
            NavManager.NavigateTo("/register");
        }
    }
}
