/*
 * Serves the version history page at "/versions", fetching the version list from the data service
 * each time parameters are set and keeping it for rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Services;
using Stealth.shared.Models;

namespace Stealth.app.Pages
{
    [Layout(typeof(Shared.MainLayout))]
    [Route("/versions")]
    public partial class VersionHistoryPage : ComponentBase
    {
        [Inject] NavigationManager NavManager { get; set; }
        [Inject] IDialogService DialogService { get; set; }
        [Inject] IJSRuntime jsr { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] DataService _ds { get; set; }
        IEnumerable<Versions> vers { get; set; }

        /// <summary>
        /// vers remains null until this await finishes, so rendering before then sees no data.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            vers = await _ds.GetVersionHistory();
        }
    }
}
