/*
 * Shows, for one event chosen from a dropdown, which attendees are driving, riding as passengers
 * or not going. Each load fetches every attendee row from DataService. GetData first fills the
 * event list, then splits the selected event's rows into three nickname lists. BuildRenderTree
 * shows a progress bar until the first fetch finishes. After that it draws the dropdown and one
 * counted heading with chips for each list.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Services;
using Stealth.shared.Models;
using System.Net.Http.Headers;

namespace Stealth.app.Pages;

[Authorize(Roles = "super,admin")]
[Layout(typeof(Stealth.app.Shared.MainLayout))]
[Route("/attendees")]


public class AttendeeList : ComponentBase {
    [Inject] NavigationManager NavManager { get; set; } = null!;
    [Inject] IDialogService DialogService { get; set; } = null!;
    [Inject] IJSRuntime jsr { get; set; } = null!;
    [Inject] ISnackbar Snackbar { get; set; } = null!;
    [Inject] private DataService _ds { get; set; } = null!;

    /// <summary>
    /// Null until GetData's first fetch returns. BuildRenderTree uses null to show the progress bar
    /// instead of the page.
    /// </summary>
    IEnumerable<VEventattendees>? eventattendees;

    List<string> lstEvents { get; set; } = new List<string>();
    /// <summary>
    /// Starts empty so that LoadEventSelect selects the first title it meets.
    /// </summary>
    string SelectedEventTitle { get; set; } = "";
    public List<string> lstNotGoing { get; set; } = new List<string>();
    public List<string> lstPassenger { get; set; } = new List<string>();
    public List<string> lstDriving { get; set; } = new List<string>();

    protected override async Task OnParametersSetAsync() {
        await GetData();
    }

    void LoadEventSelect() {
        // The title list is built only once per component instance, so titles that appear in later
        // fetches are not added.
        if (lstEvents.Count() > 0) { return; }
        lstEvents.Clear();
        foreach (VEventattendees a in eventattendees!) {
            if (!lstEvents.Contains(a.Eventtitle)) {
                lstEvents.Add(a.Eventtitle);
                // With rows titled A, B, A, lstEvents becomes [A, B] in first-seen order. A is
                // selected when no title was selected before.
                if (string.IsNullOrEmpty(SelectedEventTitle)) {
                    SelectedEventTitle = a.Eventtitle;
                }
            }
        }
        StateHasChanged();
    }

    public void AddEventClicked() {
    }

    /// <summary>
    /// Fetches everything again so the three lists match the title that ValueChanged stored.
    /// </summary>
    public void EventChanged() {
        GetData();
    }

    /// <summary>
    /// The lists are cleared and refilled on every call, so nothing carries over from a previously
    /// selected event.
    /// </summary>
    public async Task GetData() {
        eventattendees = await _ds.GetEventAttendees();
        LoadEventSelect();
        lstDriving.Clear();
        lstPassenger.Clear();
        lstNotGoing.Clear();
        foreach (VEventattendees a in eventattendees!) {
            if (a.Eventtitle == SelectedEventTitle) {
                // Option is compared exactly, so rows whose option matches none of the three
                // strings appear in no list. A nickname that appears in two rows is added twice.
                if (a.Option == "Driving") {
                    lstDriving.Add(a.Nickname);
                }
                if (a.Option == "Passenger") {
                    lstPassenger.Add(a.Nickname);
                }
                if (a.Option == "Not Going") {
                    lstNotGoing.Add(a.Nickname);
                }
            }
        }
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(b => b.AddContent(2, "Event Attendees")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenComponent<MudText>(4);
        builder.AddAttribute(5, "Typo", Typo.h6);
        builder.AddAttribute(6, "Color", Color.Primary);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(b => b.AddContent(8, "Event Attendees")));
        builder.CloseComponent();

        // Ends rendering early, so the dropdown and groups below are built only after data exists.
        if (eventattendees == null) {
            builder.OpenComponent<MudProgressLinear>(9);
            builder.AddAttribute(10, "Color", Color.Primary);
            builder.AddAttribute(11, "Indeterminate", true);
            builder.AddAttribute(12, "Class", "my-7");
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "d-flex");
        builder.OpenComponent<MudSelect<string>>(15);
        builder.AddAttribute(16, "Label", "Event");
        builder.AddAttribute(17, "Variant", Variant.Outlined);
        builder.AddAttribute(18, "AnchorOrigin", Origin.BottomCenter);
        // The selection change calls EventChanged, which rebuilds the lists. The ValueChanged
        // callback below stores the chosen title.
        builder.AddAttribute(19, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, EventChanged));
        builder.AddAttribute(20, "Value", SelectedEventTitle);
        builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SelectedEventTitle = value));
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(b => {
            foreach (string title in lstEvents) {
                b.OpenComponent<MudSelectItem<string>>(23);
                b.AddAttribute(24, "Value", title);
                b.AddAttribute(25, "ChildContent", (RenderFragment)(c => c.AddContent(26, title)));
                b.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Each group claims ten sequence numbers starting at the number given here. Drivers uses
        // 27 through 36 and Passengers 37 through 46, so the blocks do not overlap.
        RenderGroup(builder, 27, "Drivers", lstDriving, Color.Success);
        RenderGroup(builder, 37, "Passengers", lstPassenger, Color.Warning);
        RenderGroup(builder, 47, "Not Going", lstNotGoing, Color.Error);
    }

    /// <summary>
    /// Renders a heading such as "Drivers (3)" followed by one chip per name in the given color.
    /// Sequence numbers are offsets from seq.
    /// </summary>
    void RenderGroup(RenderTreeBuilder builder, int seq, string heading, List<string> names, Color color) {
        builder.OpenComponent<MudText>(seq);
        builder.AddAttribute(seq + 1, "Typo", Typo.h6);
        builder.AddAttribute(seq + 2, "ChildContent", (RenderFragment)(b => {
            b.AddContent(seq + 3, heading + " (");
            b.AddContent(seq + 4, names.Count().ToString());
            b.AddContent(seq + 5, ")");
        }));
        builder.CloseComponent();
        // Every chip reuses the same sequence numbers inside the loop. An empty list renders only
        // the heading with a count of 0.
        foreach (string name in names) {
            builder.OpenComponent<MudChip<string>>(seq + 6);
            builder.AddAttribute(seq + 7, "Color", color);
            builder.AddAttribute(seq + 8, "ChildContent", (RenderFragment)(b => b.AddContent(seq + 9, name)));
            builder.CloseComponent();
        }
    }
}
