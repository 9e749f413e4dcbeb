/*
 * Shows a sponsor record passed in by the parent, builds an image path from its Id when the
 * component initializes, and sends the user to an edit route on request. A helper checks whether a
 * URL answers a HEAD request with a success status.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Stealth.shared.Models;

namespace Stealth.app.Components;

public partial class SponsorDetails: ComponentBase
{
    [Parameter]
    public VSponsors sponsors { get; set; }
    [Inject]
    private NavigationManager NavManager { get; set; }
    [Inject] private Microsoft.AspNetCore.Components.WebAssembly.Hosting.IWebAssemblyHostEnvironment hostingEnv {get; set;}
    [Inject]
    private HttpClient httpClient { get; set; }
    
    
    private string filename { get; set; } = "";
    protected override async void OnInitialized()
    {

       
        // The sponsors parameter must be set before this runs. For example, Id 7 gives images,
        // sponsors and 7.png joined by the platform's separator.
        filename = System.IO.Path.Combine("images","sponsors",  $"{sponsors.Id}.png");
    } 
    public async Task EditClicked(int sponsorid)
    {
        this.NavManager.NavigateTo($"/sponsoredit/{sponsorid}");   
    }   

    private async Task<bool> DoesUrlExists(string url)
    {
        try
        {
            // HEAD asks for headers only. A non-2xx status returns false, and so does any
            // exception, such as a network failure or a malformed URL.
            HttpResponseMessage response = await httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Head, url));
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }
}
