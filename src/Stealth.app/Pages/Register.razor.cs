/*
 * Registration page logic: nicknames load whenever parameters are set, and a valid submit copies
 * the form into a shared register model, tagged with the account service's configs ID, then saves
 * it through the data service. On an "OK" reply the page logs in with the same email and password,
 * landing on the home page, or on the login page if that login fails. Any other reply becomes the
 * shown error message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;
using MudBlazor;
using Microsoft.JSInterop;
using System.Text.Json;
using Stealth.app.Services;
using Stealth.app.Models;
using System.Collections;
using Stealth.shared;
using Stealth.shared.Models;

namespace Stealth.app.Pages;

[Layout(typeof(Shared.MainLayout))]
[Route("/register")]
public partial class Register : ComponentBase
{
    [Inject]
    NavigationManager NavManager { get; set; } = default!;

    [Inject]
    IJSRuntime jsr { get; set; } = default!;

    [Inject]
    System.Net.Http.HttpClient Http { get; set; } = default!;

    [Inject]
    ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    IAccountService _accountService { get; set; } = default!;

    [Inject]
    DataService _ds { get; set; } = default!;

    private RegisterForm model = new RegisterForm();

    public bool success { get; set; }
    public string errormessage { get; set; } = "";

    private bool bButtonDisabled { get; set; }

    IEnumerable<VNicknames> nicknames { get; set; } = default!;

    protected override async Task OnParametersSetAsync()
    {
        // Reloaded on every parameter set, not just once at first render.
        nicknames = await _ds.GetNicknames();
    }


    private async void OnValidSubmit(EditContext context)
    {
        success = true;
        bButtonDisabled = true;
        // Renders the disabled button before the save is awaited, so a second submit cannot start
        // meanwhile.
        StateHasChanged();

        var cf = new Stealth.shared.RegisterModel();
        cf.Email = model.Email;
        cf.Password = model.Password1;
        cf.Nickname = model.Nickname;
        cf.ConfigsID = _accountService.GetConfigsID();

        string resp = await _ds.SaveRegister(cf);

        // Only the exact reply "OK" counts as success; any other text is treated as the server's
        // error message.
        if (resp == "OK")
        {
            //go to login
            Snackbar.Add("Your account has been registered", Severity.Success);
            var loginmodel = new LoginModel();
            loginmodel.Email = cf.Email;
            loginmodel.Password = cf.Password;
            loginmodel.Configsid = _accountService.GetConfigsID();
            bButtonDisabled = false;

            var rs = await _accountService.LoginAsync(loginmodel);
            // With forceLoad false the move stays client-side, keeping the logged-in state held by
            // the app.
            if (rs) NavManager.NavigateTo("/", false,false); 
            else NavManager.NavigateTo("/login", false, false);
        }
        else
        {
            errormessage = resp;
            bButtonDisabled = false;
            Snackbar.Add("Your account failed to register", Severity.Error);
            // Re-renders so the error text and re-enabled button appear.
            StateHasChanged();
        }
    }

    public void BackClicked()
    {
        NavManager.NavigateTo("/login", false, false);
    }
}
