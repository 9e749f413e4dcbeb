/*
 * Renders a Facebook icon linked to a page. The link is built once from the url parameter during
 * initialization, and nothing is rendered when that link is empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Stealth.app.Components;

public partial class Facebook : ComponentBase
{
    [Parameter]    
    public string url { get; set; } = "";

    string link { get; set; } = "";

    protected override async Task OnInitializedAsync()
    {
        link = url;
        if (link.StartsWith("http://"))
        {
            link = link.Replace("http://","https://");
        }
        if (!string.IsNullOrEmpty(link) && !link.ToLower().Contains("facebook.com/"))
        {
            link = "https://facebook.com/" + link;
        }
    }

    protected override async Task OnParametersSetAsync()
    {

    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrEmpty(link))
        {
            return;
        }

        builder.OpenComponent<MudLink>(0);
        builder.AddAttribute(1, "Href", link);
        builder.AddAttribute(2, "target", "_blank");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(4, "<img src=\"Images/Assets/facebook.png\">")));
        builder.CloseComponent();
    }
}
