/*
 * Shows a new-password form reached through /newpassword/{key}. It first asks the server whether
 * the reset key in the URL can still be used, then lets the user post a new password.
 * OnParametersSetAsync sends the key to /auth/checkreset and stores the returned integer in
 * userdetailsid. BuildRenderTree uses that value to choose between an expired message (-1), a
 * waiting message (0, the field's default before the check answers) and the form. OnValidSubmit
 * posts userdetailsid with the first password to /auth/newpassword, and toggles bButtonDisabled so
 * the submit button shows a spinner while the request runs.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using System.Net.Http.Json;
using Stealth.shared;
using System.Net;
using Stealth.app.Services;
using MudBlazor;

namespace Stealth.app.Pages;

[Layout(typeof(Shared.LoginLayout))]
[Route("/newpassword")]
[Route("/newpassword/{newpasswordresetkey}")]
public class NewPassword: ComponentBase
{
    /// <summary>
    /// Filled from the {newpasswordresetkey} segment of the second route template; Blazor matches
    /// route parameter names without regard to case, so the lower-case template name still sets
    /// this property.
    /// </summary>
    [Parameter] public string? NewPasswordResetKey {get;set;}
    [Inject] NavigationManager? NavManager { get; set; }
    [Inject] private IJSRuntime? jsr { get; set; }
    [Inject] private HttpClient? Http { get; set; }
    [Inject] private ISnackbar? Snackbar { get; set; }
    [Inject] private IAccountService? _accountService { get; set; }
    
    public bool success { get; set; }
    /// <summary>
    /// True while a submit is running, which disables the button and swaps in a spinner; it is
    /// cleared again when the reset fails or throws, so the user can retry.
    /// </summary>
    private bool bButtonDisabled { get; set; }

    /// <summary>
    /// Holds both password entries; the text fields write into it through ValueChanged, and the
    /// EditForm validates it through DataAnnotationsValidator.
    /// </summary>
    private Models.NewPasswordForm model = new Models.NewPasswordForm();
    public string errormessage { get; set;}= "";

    /// <summary>
    /// Result of the reset-key check: 0 until the check answers, -1 when it fails, otherwise the id
    /// the server returned, which is later sent as ConfigsID.
    /// </summary>
    private int userdetailsid { get; set; }

    /// <summary>
    /// Runs before the first render and again whenever parameters change, so moving to a different
    /// key repeats the check. Example: a 200 response with body 42 sets userdetailsid to 42 and the
    /// form renders; a 404 sets -1 and the expired message renders.
    /// </summary>
    protected override async  Task OnParametersSetAsync()
    {
        var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/auth/checkreset/" + NewPasswordResetKey);
        // The bearer token is fetched from the account service at call time and attached to this
        // request message only, not to the HttpClient's default headers.
        requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
        var response = await Http.SendAsync(requestMsg);
        
        // Any non-success status, not only an expiry, is shown to the user as an expired reset.
        if (!response.IsSuccessStatusCode)
        {
            userdetailsid = -1;
            return;
        }
        
        userdetailsid = await response.Content.ReadFromJsonAsync<int>();
    }

    /// <summary>
    /// Registered as the EditForm's OnValidSubmit, so it runs only after validation of model
    /// passes. Being async void, it gets an automatic render only when its synchronous part
    /// returns, so state changes after each await call StateHasChanged themselves.
    /// </summary>
    private async void OnValidSubmit(EditContext context)
    {
        success = true;
        bButtonDisabled = true;
        // Renders the disabled button with its spinner before the network call starts.
        StateHasChanged();

        NewPasswordModel newpasswordmodel = new NewPasswordModel();
        newpasswordmodel.ConfigsID = userdetailsid;
        // Only Password1 goes to the server; Password2 is not sent.
        newpasswordmodel.NewPassword = model.Password1;       

        try
        {
            var response = await Http.PostAsJsonAsync("/auth/newpassword" , newpasswordmodel);

            // On 401 the user is logged out and the method returns without re-enabling the button.
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await _accountService.LogoutAsync();
                return;
            }

            // A 204 carries no body to read, so it is handled as a failure along with non-success
            // codes; any other 2xx must hold a JSON boolean.
            if(response.StatusCode!=HttpStatusCode.NoContent && response.IsSuccessStatusCode)
            {
                bool result = await response.Content.ReadFromJsonAsync<bool>();
                // A false body means the server refused the reset; the button is re-enabled for
                // another try.
                if(!result)
                {
                    Snackbar.Add("Your password reset has failed. Please try again", Severity.Error);
                    bButtonDisabled = false;
                    StateHasChanged();
                    return;
                } 
                Snackbar.Add("Your password has been reset", Severity.Success);
                success = true;
                // The false arguments keep the app loaded instead of forcing a full page load, and
                // add a history entry instead of replacing the current one.
                NavManager.NavigateTo("/login", false, false);
            }
            else
            {
                Snackbar.Add("Your password reset has failed. Please try again", Severity.Error);
                bButtonDisabled = false;
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            // Network and JSON errors end up here and are shown in a browser alert through JS
            // interop rather than in a snackbar.
            await jsr.InvokeVoidAsync("alert", "Warning! New Password Exception " + e.Message);
            bButtonDisabled = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals the renderer uses to diff one render against the next.
    /// Each must stay unique within its builder and unchanged between renders, so a new element
    /// needs a new number rather than a renumbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<div><p style=\"text-align:center;\"><img src=\"custlogo.png\" style=\"align-content:center\"></p></div>\r\n<br>");

        // Failed-check branch; it returns early, so the form is never built.
        if (userdetailsid == -1)
        {
            builder.OpenComponent<MudText>(1);
            builder.AddAttribute(2, "Typo", Typo.subtitle1);
            builder.AddAttribute(3, "Align", Align.Center);
            builder.AddAttribute(4, "Color", Color.Primary);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, "Your password reset has expired")));
            builder.CloseComponent();
            return;
        }

        // 0 is the field's default until the response in OnParametersSetAsync arrives, so this
        // branch is the loading state.
        if (userdetailsid == 0)
        {
            builder.OpenComponent<MudText>(7);
            builder.AddAttribute(8, "Typo", Typo.subtitle1);
            builder.AddAttribute(9, "Align", Align.Center);
            builder.AddAttribute(10, "Color", Color.Primary);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, "Checking Details")));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(13);
        builder.AddAttribute(14, "Model", model);
        builder.AddAttribute(15, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(editContext => form =>
        {
            form.OpenComponent<DataAnnotationsValidator>(17);
            form.CloseComponent();

            form.OpenComponent<MudGrid>(19);
            form.AddAttribute(20, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(21);
                grid.AddAttribute(22, "xs", 12);
                grid.AddAttribute(23, "sm", 12);
                grid.AddAttribute(24, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCardContent>(25);
                    item.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudText>(27);
                        content.AddAttribute(28, "Typo", Typo.body2);
                        content.AddAttribute(29, "Color", Color.Secondary);
                        content.AddAttribute(30, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(31, "<b>Please Enter Passwords</b>")));
                        content.CloseComponent();

                        content.OpenComponent<MudCard>(33);
                        content.AddAttribute(34, "Class", "pa-5");
                        content.AddAttribute(35, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudTextField<string>>(36);
                            card.AddAttribute(37, "Label", "Password");
                            card.AddAttribute(38, "Class", "mt-3");
                            // For gives MudTextField the expression it uses to find validation
                            // messages for Password1 in the EditContext.
                            card.AddAttribute(39, "For", (Expression<Func<string>>)(() => model.Password1));
                            card.AddAttribute(40, "InputType", InputType.Password);
                            card.AddAttribute(41, "Value", model.Password1);
                            // Value and ValueChanged form a two-way binding: typing writes into
                            // model, and the next render passes the stored text back as Value.
                            card.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Password1 = value));
                            card.CloseComponent();

                            card.OpenComponent<MudTextField<string>>(44);
                            card.AddAttribute(45, "Label", "Password Again");
                            card.AddAttribute(46, "Class", "mt-3");
                            card.AddAttribute(47, "For", (Expression<Func<string>>)(() => model.Password2));
                            card.AddAttribute(48, "InputType", InputType.Password);
                            card.AddAttribute(49, "Value", model.Password2);
                            card.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Password2 = value));
                            card.CloseComponent();

                            card.OpenComponent<MudText>(52);
                            card.AddAttribute(53, "Color", Color.Error);
                            // errormessage starts as an empty string, so this line shows nothing
                            // until it is assigned.
                            card.AddAttribute(54, "ChildContent", (RenderFragment)(error => error.AddContent(55, errormessage)));
                            card.CloseComponent();
                        }));
                        content.CloseComponent();
                    }));
                    item.CloseComponent();

                    item.OpenComponent<MudCardActions>(57);
                    item.AddAttribute(58, "ChildContent", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<MudButton>(59);
                        actions.AddAttribute(60, "ButtonType", ButtonType.Submit);
                        actions.AddAttribute(61, "Disabled", bButtonDisabled);
                        actions.AddAttribute(62, "Variant", Variant.Filled);
                        actions.AddAttribute(63, "Color", Color.Primary);
                        actions.AddAttribute(64, "Class", "ml-auto");
                        actions.AddAttribute(65, "ChildContent", (RenderFragment)(button =>
                        {
                            // While a submit is pending, the button shows a small indeterminate
                            // spinner before its label. The idle label uses different sequence
                            // numbers so the diff can tell the two states apart.
                            if (bButtonDisabled)
                            {
                                button.OpenComponent<MudProgressCircular>(66);
                                button.AddAttribute(67, "Class", "ms-n1");
                                button.AddAttribute(68, "Size", Size.Small);
                                button.AddAttribute(69, "Indeterminate", true);
                                button.CloseComponent();

                                button.OpenComponent<MudText>(71);
                                button.AddAttribute(72, "Class", "ms-2");
                                button.AddAttribute(73, "ChildContent", (RenderFragment)(label => label.AddContent(74, "Change Password")));
                                button.CloseComponent();
                                return;
                            }
                            button.OpenComponent<MudText>(75);
                            button.AddAttribute(76, "ChildContent", (RenderFragment)(label => label.AddContent(77, "Change Password")));
                            button.CloseComponent();
                        }));
                        actions.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            form.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
