/*
 * Home page component that builds its render tree in C# rather than Razor markup. When parameters
 * are set it fetches the user's nickname from the account service and then the homepage records
 * from the data service. Until those records arrive only the title, the logo and a progress bar
 * render. Once they are loaded it shows a greeting, which guests see with a Login button, followed
 * by sponsor and event lists that both receive the same records.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Microsoft.JSInterop;
using Stealth.shared.Models;
using Stealth.app.Services;
using Stealth.app.Components;

namespace Stealth.app.Pages;

[Layout(typeof(Shared.MainLayout))]
[Route("/")]

public class Index : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IJSRuntime? jsr { get; set; }
    [Inject] private HttpClient Http { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IAccountService _accountService { get; set; }
    [Inject] private DataService _ds { get; set; }

	/// <summary>
	/// Starts as an empty string so the greeting text is never given null before the account
	/// service answers.
	/// </summary>
	private string nickname { get; set; } = "";
    private bool _processing { get; set; }
	private bool _loaded { get; set; } = false;
    private IEnumerable<VHomepage>? HomePageRecords { get; set; }

    /// <summary>
    /// The nickname is awaited before the records, so by the time HomePageRecords becomes non-null
    /// and the greeting renders, the nickname has already been set. ComponentBase renders once at
    /// the first incomplete await, which shows the progress bar, and again when this task finishes.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
		nickname = await _accountService.GetNickname();

        HomePageRecords = await _ds.GetHomePage();

	}


	/// <summary>
	/// Navigates inside the app: forceLoad false keeps client-side routing, and replace false adds
	/// a history entry. The two handlers below work the same way.
	/// </summary>
	public void LogIncidentClick()
	{
		NavManager.NavigateTo("/inspectionchamber", false, false);
	}
	public void MyIncidentsClick()
	{
		NavManager.NavigateTo("/inspectionchamberlist", false, false);
	}


    public void LoginClicked()
	{
		NavManager.NavigateTo("/login", false, false);
	}

    /// <summary>
    /// Sequence numbers are constant literals that Blazor's diffing uses to match frames between
    /// renders. Keep them unique and in source order, and never compute them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Stealth Car Community")));
        builder.CloseComponent();

        // Static HTML is emitted as one markup frame and is not parsed into separate elements.
        builder.AddMarkupContent(3, "<div><p style=\"text-align:center;\" class=\"pb-4\"><img src=\"custlogo.png\" style=\"width:277;align-content:center\"></p></div>");

        // The greeting row appears only after the records load, so it never shows at the same time
        // as the progress bar below.
        if (HomePageRecords != null)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex mb-4 justify-content-between");

            builder.OpenComponent<AuthorizeView>(6);
            // AuthorizeView renders this fragment only for an authenticated user. The
            // AuthenticationState context is not read.
            builder.AddAttribute(7, "Authorized", (RenderFragment<AuthenticationState>)(context => (RenderFragment)(authorized =>
            {
                authorized.OpenComponent<MudText>(8);
                authorized.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(10, "Hello ");
                    text.AddContent(11, nickname);
                }));
                authorized.CloseComponent();
            })));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(12);
            // An empty Authorized fragment keeps signed-in users from seeing anything in this
            // second view, leaving the first view's greeting as their only one.
            builder.AddAttribute(13, "Authorized", (RenderFragment<AuthenticationState>)(context => (RenderFragment)(authorized => { })));
            builder.AddAttribute(14, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => (RenderFragment)(guest =>
            {
                guest.OpenElement(15, "div");
                guest.OpenComponent<MudText>(16);
                guest.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(18, "Hello ");
                    text.AddContent(19, nickname);
                }));
                guest.CloseComponent();
                guest.CloseElement();

                guest.OpenElement(20, "div");
                guest.OpenComponent<MudButton>(21);
                guest.AddAttribute(22, "Variant", Variant.Filled);
                guest.AddAttribute(23, "Color", Color.Primary);
                guest.AddAttribute(24, "Class", "mr-2");
                // Creating the callback with this as the receiver makes the component re-render
                // after LoginClicked runs.
                guest.AddAttribute<MouseEventArgs>(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginClicked));
                guest.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, "Login")));
                guest.CloseComponent();
                guest.CloseElement();
            })));
            builder.CloseComponent();

            builder.CloseElement();
        }

        // A null value means the data service has not yet returned, which covers the whole first
        // render.
        if (HomePageRecords == null)
        {
            builder.OpenComponent<MudProgressLinear>(28);
            builder.AddAttribute(29, "Color", Color.Primary);
            builder.AddAttribute(30, "Indeterminate", true);
            builder.AddAttribute(31, "Class", "my-7");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(32);
            builder.AddAttribute(33, "Typo", Typo.caption);
            builder.AddAttribute(34, "Color", Color.Primary);
            builder.AddAttribute(35, "Class", "ml-0 pt-4");
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, "Todays Sponsor")));
            builder.CloseComponent();

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "mt-3");
            builder.OpenComponent<HomeSponsorsList>(40);
            // The sponsor and event lists receive the same collection through their "homepage"
            // parameter.
            builder.AddAttribute(41, "homepage", HomePageRecords);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<MudText>(42);
            builder.AddAttribute(43, "Typo", Typo.h5);
            builder.AddAttribute(44, "Class", "mt-8");
            builder.AddAttribute(45, "Color", Color.Primary);
            builder.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, "Upcoming Events")));
            builder.CloseComponent();

            builder.OpenComponent<HomeEventsList>(48);
            builder.AddAttribute(49, "homepage", HomePageRecords);
            builder.CloseComponent();
        }

        // This trailing empty div renders in both the loading and loaded states.
        builder.AddMarkupContent(50, "<div class=\"d-inline justify-center flex-grow-1 gap-4 pt-10\"></div>");
    }

}
