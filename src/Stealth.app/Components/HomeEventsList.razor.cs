/*
 * Renders the event entries of a homepage list as cards, skipping each record whose Recordtype is
 * not "EVENTS". BuildRenderTree opens one MudCard and MudGrid per event and passes the grid
 * builder to RenderEvent. RenderEvent lays out the time, headline, optional host and location, and
 * a More chip. Both chips call EventClicked, which routes to that event's page by Id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Stealth.shared.Models;

namespace Stealth.app.Components;

public partial class HomeEventsList : ComponentBase
{
    /// <summary>
    /// Must be non-null when rendering, because BuildRenderTree enumerates it directly. Only
    /// records with Recordtype "EVENTS" are shown.
    /// </summary>
    [Parameter]
    public IEnumerable<VHomepage> homepage { get; set; }
    
    [Inject]
    private NavigationManager NavManager { get; set; }

    /// <summary>
    /// Navigates within the app to /events/{id}. forceLoad false keeps the client-side router, and
    /// replace false adds a history entry so Back returns here.
    /// </summary>
    void EventClicked(int eventid)
    {
        NavManager.NavigateTo("/events/"+eventid,false,false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers stay the same on every iteration because they mark source positions for
        // Blazor's diff, not items. Each lambda captures its own s, since a foreach variable is
        // fresh per iteration.
        foreach (var s in homepage)
        {
            if (s.Recordtype != "EVENTS")
            {
                continue;
            }

            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 3);
            builder.AddAttribute(2, "Class", "my-2 pa-2");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudGrid>(4);
                card.AddAttribute(5, "Class", "");
                card.AddAttribute(6, "ChildContent", (RenderFragment)(grid => RenderEvent(grid, s)));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    void RenderEvent(RenderTreeBuilder grid, VHomepage s)
    {
        // The negative bottom margin class pulls the headline row up toward the date caption.
        grid.OpenComponent<MudItem>(7);
        grid.AddAttribute(8, "xs", 12);
        grid.AddAttribute(9, "Class", "mb-n6");
        grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
        {
            // With no end time, only the start is shown, and the return ends just this
            // ChildContent fragment, not RenderEvent. The format gives the weekday name, day
            // number, full month name and 12-hour time with the culture's AM/PM designator. A null
            // start renders no text.
            if (!s.Timeeventto.HasValue)
            {
                item.OpenComponent<MudText>(11);
                item.AddAttribute(12, "Typo", Typo.caption);
                item.AddAttribute(13, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(14, s.Timeeventfrom?.ToString("dddd d MMMM h:mmtt"))));
                item.CloseComponent();
                return;
            }

            // With an end time, the caption reads "start to end", with both times in the same
            // format.
            item.OpenComponent<MudText>(15);
            item.AddAttribute(16, "Typo", Typo.caption);
            item.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(18, s.Timeeventfrom?.ToString("dddd d MMMM h:mmtt"));
                text.AddContent(19, " to ");
                text.AddContent(20, s.Timeeventto?.ToString("dddd d MMMM h:mmtt"));
            }));
            item.CloseComponent();
        }));
        grid.CloseComponent();

        grid.OpenComponent<MudItem>(22);
        grid.AddAttribute(23, "xs", 12);
        grid.AddAttribute(24, "Class", "mx-2");
        grid.AddAttribute(25, "ChildContent", (RenderFragment)(item =>
        {
            // The headline chip spans the full width, and clicking it goes to the same page as the
            // More chip below.
            item.OpenComponent<MudChip<string>>(26);
            item.AddAttribute(27, "Variant", Variant.Filled);
            item.AddAttribute(28, "Color", Color.Secondary);
            item.AddAttribute(29, "Class", "w-100");
            item.AddAttribute(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EventClicked(s.Id)));
            item.AddAttribute(31, "ChildContent", (RenderFragment)(chip => chip.AddContent(32, s.Headline)));
            item.CloseComponent();
        }));
        grid.CloseComponent();

        // The host and location rows are each emitted only for a non-empty value, so the grid
        // holds three to five items.
        if (!string.IsNullOrEmpty(s.Businessname))
        {
            grid.OpenComponent<MudItem>(33);
            grid.AddAttribute(34, "xs", 12);
            grid.AddAttribute(35, "Class", "mt-n4 mx-3");
            grid.AddAttribute(36, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(37);
                item.AddAttribute(38, "Typo", Typo.caption);
                item.AddAttribute(39, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(40, "Hosted By: ");
                    text.OpenElement(41, "b");
                    text.AddContent(42, s.Businessname);
                    text.CloseElement();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }

        if (!string.IsNullOrEmpty(s.Location))
        {
            grid.OpenComponent<MudItem>(43);
            grid.AddAttribute(44, "xs", 12);
            grid.AddAttribute(45, "Class", "mt-n4 mx-3");
            grid.AddAttribute(46, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(47);
                item.AddAttribute(48, "Typo", Typo.caption);
                item.AddAttribute(49, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(50, "Location: ");
                    text.OpenElement(51, "b");
                    text.AddContent(52, s.Location);
                    text.CloseElement();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }

        // This right-aligned More chip is the second way to open the event.
        grid.OpenComponent<MudItem>(53);
        grid.AddAttribute(54, "xs", 12);
        grid.AddAttribute(55, "Class", "mx-2 d-flex justify-content-end");
        grid.AddAttribute(56, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudChip<string>>(57);
            item.AddAttribute(58, "Variant", Variant.Filled);
            item.AddAttribute(59, "Color", Color.Primary);
            item.AddAttribute(60, "Class", "px-6");
            item.AddAttribute(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EventClicked(s.Id)));
            item.AddAttribute(62, "ChildContent", (RenderFragment)(chip => chip.AddContent(63, "More..")));
            item.CloseComponent();
        }));
        grid.CloseComponent();
    }

}
