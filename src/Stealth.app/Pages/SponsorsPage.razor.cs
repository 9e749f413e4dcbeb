/*
 * Serves the sponsor list page, loading all sponsors from the data service whenever route
 * parameters are applied and sending the user to the sponsor edit page to add one.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Services;
using Stealth.shared.Models;

namespace Stealth.app.Pages
{
    [Layout(typeof(Shared.MainLayout))]
    [Route("/sponsors")]
    [Route("/sponsors/{sponsorid:int}")]
    public partial class SponsorsPage : ComponentBase
    {
        /// <summary>
        /// Bound from the "/sponsors/{sponsorid:int}" route; the int constraint means non-numeric
        /// segments don't match this page.
        /// </summary>
        [Parameter] public int sponsorid { get; set; }

        [Inject] NavigationManager NavManager { get; set; }
        [Inject] IDialogService DialogService { get; set; }
        [Inject] IJSRuntime jsr { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] DataService _ds { get; set; }

        IEnumerable<VSponsors> sponsors { get; set; }


        /// <summary>
        /// Runs after each parameter change, so moving between "/sponsors" and "/sponsors/{id}"
        /// refetches the whole list; sponsors stays null until the first fetch completes.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            sponsors = await _ds.GetSponsors();
        }
        

        public void AddSponsorClicked()
        {
            // Client-side navigation (no forced reload) that pushes a new history entry rather
            // than replacing the current one.
            NavManager.NavigateTo("/sponsoredit", false, false);
        }
        
    }
}
