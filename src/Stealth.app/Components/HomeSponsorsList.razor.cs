/*
 * Renders homepage records whose Recordtype is "SPONSORS" as cards, each built by RenderSponsor as
 * a column of grid items. The items are a business-name chip, a linked logo image, the details
 * text and the headline. Both the chip and the logo lead to /sponsors/{Id}: the chip through
 * SponsorClicked and NavigationManager, the logo through a plain anchor.
 */
using System.IO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Stealth.shared.Models;

namespace Stealth.app.Components;
    public partial class HomeSponsorsList : ComponentBase
{
    /// <summary>
    /// Must be non-null when rendering. Records of other types are skipped, so the list can hold
    /// several record types.
    /// </summary>
    [Parameter]
    public IEnumerable<VHomepage> homepage {get;set;}

    [Inject]
    private NavigationManager NavManager { get; set; }

    /// <summary>
    /// Uses client-side navigation with a new history entry, since forceLoad and replace are both
    /// false.
    /// </summary>
    void SponsorClicked(int sponsorid)
    {
        NavManager.NavigateTo("/sponsors/"+sponsorid,false,false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var s in homepage)
        {
            if (s.Recordtype != "SPONSORS")
            {
                continue;
            }

            // Unlike the event cards, no Class is set here, so these cards get no margin classes
            // between them.
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 3);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudGrid>(3);
                card.AddAttribute(4, "Class", "");
                card.AddAttribute(5, "ChildContent", (RenderFragment)(grid => RenderSponsor(grid, s)));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    void RenderSponsor(RenderTreeBuilder grid, VHomepage s)
    {
        grid.OpenComponent<MudItem>(6);
        grid.AddAttribute(7, "xs", 12);
        grid.AddAttribute(8, "Class", "mx-2");
        grid.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudChip<string>>(10);
            item.AddAttribute(11, "Variant", Variant.Filled);
            item.AddAttribute(12, "Class", "px-8");
            item.AddAttribute(13, "Color", Color.Primary);
            item.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SponsorClicked(s.Id)));
            item.AddAttribute(15, "ChildContent", (RenderFragment)(chip => chip.AddContent(16, s.Businessname)));
            item.CloseComponent();
        }));
        grid.CloseComponent();

        grid.OpenComponent<MudItem>(18);
        grid.AddAttribute(19, "xs", 12);
        grid.AddAttribute(20, "Class", "d-flex align-items-center flex-column");
        grid.AddAttribute(21, "ChildContent", (RenderFragment)(item =>
        {
            // The logo path is built from the sponsor Id and used as a relative src. For Id 7 it
            // is images/sponsors/7.png, with separators chosen by Path.Combine for the running
            // platform.
            string image = Path.Combine("images", "sponsors", s.Id + ".png");
            string target = "/sponsors/" + s.Id;
            item.OpenElement(22, "div");
            item.AddAttribute(23, "style", "width:90%;");
            item.OpenElement(24, "a");
            item.AddAttribute(25, "href", target);
            item.OpenElement(26, "img");
            item.AddAttribute(27, "src", image);
            // The name-only overload adds alt as a valueless attribute. onerror hides the img when
            // the file fails to load, so a sponsor without a logo shows no broken image.
            item.AddAttribute(28, "alt");
            item.AddAttribute(29, "onerror", "this.style.display='none'");
            item.AddAttribute(30, "style", "width:100%;border-radius: 10px;padding: 0px;");
            item.CloseElement();
            item.CloseElement();
            item.CloseElement();
        }));
        grid.CloseComponent();

        grid.OpenComponent<MudItem>(32);
        grid.AddAttribute(33, "xs", 12);
        grid.AddAttribute(34, "Class", "mt-n4 mx-3");
        grid.AddAttribute(35, "ChildContent", (RenderFragment)(item =>
        {
            // The details and headline rows render the raw strings, and a null value produces no
            // text.
            item.OpenComponent<MudText>(36);
            item.AddAttribute(37, "Typo", Typo.body2);
            item.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, s.Details)));
            item.CloseComponent();
        }));
        grid.CloseComponent();

        grid.OpenComponent<MudItem>(41);
        grid.AddAttribute(42, "xs", 12);
        grid.AddAttribute(43, "Class", "mt-n4 mx-3");
        grid.AddAttribute(44, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(45);
            item.AddAttribute(46, "Color", Color.Secondary);
            item.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, s.Headline)));
            item.CloseComponent();
        }));
        grid.CloseComponent();
    }

}
