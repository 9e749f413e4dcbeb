/*
 * Visiting /logout signs the user out through the account service, then sends them to the site
 * root; the page renders nothing.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Stealth.app.Services;

namespace Stealth.app.Pages
{
    [Route("/logout")]
    public class Logout : ComponentBase
    {
        [Inject] private IAccountService _accountService { get; set; }
        [Inject] private NavigationManager nav { get; set; }
        [Inject] private IJSRuntime jsr { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Awaited before navigating, so the root page loads only after logout finishes.
            await _accountService.LogoutAsync();
            nav.NavigateTo("/");
        }
    }
}
