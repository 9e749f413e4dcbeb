/*
 * Renders the events page, which works with or without an event id in the route. Each time
 * parameters are set, it fetches both the event list and the full attendee list from DataService.
 * Until the events arrive, the page renders only its title, heading and a progress bar. With no id
 * (eventid 0), every event gets an EventDetails card; with an id, only the matching event is
 * shown, followed by a button that returns to the full list. An Add Event button, visible only to
 * super or admin users, is drawn above and below the events.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Stealth.app.Components;
using Stealth.app.Services;
using Stealth.app.Shared;
using Stealth.shared.Models;

namespace Stealth.app.Pages
{
    [Layout(typeof(MainLayout))]
    [Route("/events")]
    [Route("/events/{eventid:int}")]
    public class EventsPage : ComponentBase
    {
        /// <summary>
        /// Bound from the {eventid:int} route segment and left at 0 on the plain /events route,
        /// which the render code treats as showing all events.
        /// </summary>
        [Parameter]
        public int eventid { get; set; }

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private Microsoft.JSInterop.IJSRuntime jsr { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private DataService _ds { get; set; }

        private IEnumerable<VEvents>? events;
        private IEnumerable<VEventattendees>? eventattendees;

        /// <summary>
        /// Runs on first load and again whenever route parameters change, so moving between /events
        /// and /events/{id} refetches both lists. The attendee list is the whole set and is passed
        /// as-is to each EventDetails card.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            events = await _ds.GetEvents();
            eventattendees = await _ds.GetEventAttendees();
        }


        public void AddEventClicked()
        {
            NavManager.NavigateTo("/eventedit", false, false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Stealth Events")));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(4);
            builder.AddAttribute(5, "Typo", Typo.h6);
            builder.AddAttribute(6, "Color", Color.Primary);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(heading => heading.AddContent(8, "Events")));
            builder.CloseComponent();

            // events stays null until the first fetch completes; the early return skips both add
            // buttons and the list.
            if (events == null)
            {
                builder.OpenComponent<MudProgressLinear>(9);
                builder.AddAttribute(10, "Color", Color.Primary);
                builder.AddAttribute(11, "Indeterminate", true);
                builder.AddAttribute(12, "Class", "my-7");
                builder.CloseComponent();
                return;
            }

            AddEventButton(builder, 13);

            foreach (VEvents e in events)
            {
                // An id that matches no event renders nothing in this loop, leaving only the two
                // add buttons.
                if (eventid == 0)
                {
                    builder.OpenComponent<EventDetails>(23);
                    builder.AddAttribute(24, "events", e);
                    builder.AddAttribute(25, "eventattendees", eventattendees);
                    builder.CloseComponent();
                }
                else if (eventid == e.Id)
                {
                    builder.OpenComponent<EventDetails>(26);
                    builder.AddAttribute(27, "events", e);
                    builder.AddAttribute(28, "eventattendees", eventattendees);
                    builder.CloseComponent();

                    builder.OpenComponent<MudButton>(30);
                    builder.AddAttribute(31, "Variant", Variant.Filled);
                    builder.AddAttribute(32, "Color", Color.Secondary);
                    builder.AddAttribute(33, "Class", "mr-2");
                    // Sets eventid to 0 on the component itself without navigating, so the
                    // re-render after the click lists every event while the address still holds
                    // the id.
                    builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { eventid = 0; }));
                    builder.AddAttribute(35, "ChildContent", (RenderFragment)(label => label.AddContent(36, "All Events")));
                    builder.CloseComponent();
                }
            }

            AddEventButton(builder, 37);
        }

        /// <summary>
        /// Uses ten consecutive sequence numbers starting at sequence. Called with 13 it takes 13
        /// to 22, just below the 23 used in the loop; called with 37 it takes 37 to 46.
        /// AuthorizeView treats the Roles string as comma-separated, so a user in either role sees
        /// the button.
        /// </summary>
        private void AddEventButton(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<AuthorizeView>(sequence);
            builder.AddAttribute(sequence + 1, "Roles", "super,admin");
            builder.AddAttribute(sequence + 2, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenComponent<MudButton>(sequence + 3);
                authorized.AddAttribute(sequence + 4, "Variant", Variant.Filled);
                authorized.AddAttribute(sequence + 5, "Color", Color.Info);
                authorized.AddAttribute(sequence + 6, "Class", "mr-2");
                authorized.AddAttribute(sequence + 7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddEventClicked));
                authorized.AddAttribute(sequence + 8, "ChildContent", (RenderFragment)(label => label.AddContent(sequence + 9, "Add Event")));
                authorized.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
