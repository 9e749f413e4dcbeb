/*
 * Lets a user ask for a password-reset email. The entered address and a ConfigsID taken from the
 * account service are posted to /auth/reset, and on success the app moves to the login page. The
 * form is wired to EditForm's OnSubmit, so OnValidSubmit runs on every submit without an automatic
 * validation pass. bButtonDisabled toggles a spinner in the submit button while the request runs.
 * A Back button returns to /login without sending anything.
 */
using System;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;
using Stealth.shared;
using System.Net;
using MudBlazor;
using Stealth.app.Services;

namespace Stealth.app.Pages;

[Layout(typeof(Shared.MainLayout))]
[Route("/passwordreset")]
public class PasswordReset: ComponentBase
{
    [Inject] NavigationManager? NavManager { get; set; }
    [Inject] private IJSRuntime? jsr { get; set; }
    [Inject] private HttpClient? Http { get; set; }
    [Inject] private ISnackbar? Snackbar { get; set; }
    [Inject] private IAccountService? _accountService { get; set; }
    
    public bool success { get; set; }
    /// <summary>
    /// True from the start of a submit until a failure or an exception re-enables the button.
    /// </summary>
    private bool bButtonDisabled { get; set; }
    /// <summary>
    /// Bound to the EditForm; Value receives the email text from the text field.
    /// </summary>
    public FormModel Model { get; set; } = new FormModel();
    public string errormessage { get; set;}= "";

    /// <summary>
    /// Plain model with no validation attributes, so DataAnnotationsValidator has nothing to check
    /// on it.
    /// </summary>
    public class FormModel
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Whatever its name says, this handler receives every submit because it is registered under
    /// OnSubmit. The request model is built first, so GetConfigsID is read at the moment of
    /// submitting.
    /// </summary>
    private async void OnValidSubmit(EditContext context)
    {
        PasswordResetModel model = new PasswordResetModel();
        model.ConfigsID= _accountService.GetConfigsID() ;
        model.Email = Model.Value;
        
        success = true;
        bButtonDisabled = true;
        // Re-renders explicitly so the spinner appears before the post is awaited; as an async
        // void handler it gets no automatic render after the await.
        StateHasChanged();

        try
        {
            var response = await Http.PostAsJsonAsync("/auth/reset" , model);
            
            // A 401 logs the user out and returns, leaving the button disabled.
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await _accountService.LogoutAsync();
                return;
            }

            // Any 2xx except 204 counts as accepted, and the body is not read. Example: a 200
            // shows the success snackbar and navigates, while a 204 or 500 shows the failure
            // snackbar and re-enables the button.
            if(response.StatusCode!=HttpStatusCode.NoContent && response.IsSuccessStatusCode)
            {
                Snackbar.Add("Password Reset request accepted. Please check your email", Severity.Success);
                NavManager.NavigateTo("/login", false, false);
            }
            else
            {
                Snackbar.Add("Password Reset request failed. Please try again", Severity.Error);
                bButtonDisabled = false;
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            // Errors such as a failed connection are shown in a browser alert through JS interop,
            // with the exception message appended.
            await jsr.InvokeVoidAsync("alert", "Warning! Password Reset Exception " + e.Message);
            bButtonDisabled = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Wired to the Back button's OnClick; that button is not a submit button, so clicking it does
    /// not submit the form.
    /// </summary>
    public void BackClicked()
    {
        NavManager.NavigateTo("/login", false, false);
    }

    /// <summary>
    /// Sequence numbers are constant per position so the renderer can diff successive renders; gaps
    /// between them are allowed, but each number must stay unique within its builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<div><p style=\"text-align:center;\"><img src=\"custlogo.png\" style=\"align-content:center\"></p></div>\r\n<br>\r\n\r\n");

        builder.OpenComponent<EditForm>(1);
        builder.AddAttribute(2, "Model", Model);
        // OnSubmit skips the automatic validation step that OnValidSubmit would run before calling
        // the handler.
        builder.AddAttribute(3, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(editContext => form =>
        {
            form.OpenComponent<DataAnnotationsValidator>(5);
            form.CloseComponent();

            form.OpenComponent<MudGrid>(7);
            form.AddAttribute(8, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(9);
                grid.AddAttribute(10, "xs", 12);
                grid.AddAttribute(11, "sm", 12);
                grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(13);
                    item.AddAttribute(14, "Class", "pa-5");
                    item.AddAttribute(15, "Elevation", 4);
                    item.AddAttribute(16, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(17);
                        card.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenComponent<MudText>(19);
                            content.AddAttribute(20, "Typo", Typo.body2);
                            content.AddAttribute(21, "Color", Color.Primary);
                            content.AddAttribute(22, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(23, "<b>Reset Password Request</b>")));
                            content.CloseComponent();

                            content.OpenComponent<MudTextField<string>>(25);
                            content.AddAttribute(26, "Label", "Email Address");
                            content.AddAttribute(27, "Class", "mt-3");
                            // No For expression is given, so this field shows no EditContext
                            // validation messages.
                            content.AddAttribute(28, "Value", Model.Value);
                            content.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Value = value));
                            content.CloseComponent();
                        }));
                        card.CloseComponent();

                        card.OpenComponent<MudCardActions>(31);
                        card.AddAttribute(32, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(33);
                            actions.AddAttribute(34, "Variant", Variant.Filled);
                            actions.AddAttribute(35, "Color", Color.Secondary);
                            actions.AddAttribute(36, "Class", "ml-auto");
                            actions.AddAttribute(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
                            actions.AddAttribute(38, "ChildContent", (RenderFragment)(back => back.AddContent(39, "Back")));
                            actions.CloseComponent();

                            // MudSpacer fills the space between the Back button and the submit
                            // button, pushing them to opposite ends of the card actions.
                            actions.OpenComponent<MudSpacer>(41);
                            actions.CloseComponent();

                            actions.OpenComponent<MudButton>(43);
                            actions.AddAttribute(44, "ButtonType", ButtonType.Submit);
                            actions.AddAttribute(45, "Disabled", bButtonDisabled);
                            actions.AddAttribute(46, "Variant", Variant.Filled);
                            actions.AddAttribute(47, "Color", Color.Primary);
                            actions.AddAttribute(48, "Class", "ml-auto");
                            actions.AddAttribute(49, "ChildContent", (RenderFragment)(button =>
                            {
                                // Pending state: a spinner plus the label, using sequence numbers
                                // separate from the idle label below.
                                if (bButtonDisabled)
                                {
                                    button.OpenComponent<MudProgressCircular>(50);
                                    button.AddAttribute(51, "Class", "ms-n1");
                                    button.AddAttribute(52, "Size", Size.Small);
                                    button.AddAttribute(53, "Indeterminate", true);
                                    button.CloseComponent();

                                    button.OpenComponent<MudText>(55);
                                    button.AddAttribute(56, "Class", "ms-2");
                                    button.AddAttribute(57, "ChildContent", (RenderFragment)(label => label.AddContent(58, "Reset")));
                                    button.CloseComponent();
                                    return;
                                }
                                button.OpenComponent<MudText>(59);
                                button.AddAttribute(60, "ChildContent", (RenderFragment)(label => label.AddContent(61, "Reset")));
                                button.CloseComponent();
                            }));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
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
