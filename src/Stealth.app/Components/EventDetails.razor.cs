/*
 * Renders one event as a MudBlazor card with its time, headline, optional details, location,
 * postcode map link and web links, and lets a signed-in user record whether they are driving, a
 * passenger or not going. OnParametersSetAsync works out the user's saved choice and the sorted
 * driver and passenger nickname lists from the attendee records for this event. The render methods
 * then read those lists and SelectedOption. A chip click saves the choice through DataService,
 * refetches the attendee records and reruns OnParametersSetAsync, so the selection and lists match
 * the saved data. The render tree is written by hand with fixed sequence numbers, so each frame's
 * number must stay distinct and stable within its builder.
 */
using Stealth.app.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Stealth.shared.Models;
using MudBlazor;

namespace Stealth.app.Components
{
    /// <summary>
    /// Produces its UI by overriding BuildRenderTree directly, with the Build* methods below each
    /// writing one region of the card.
    /// </summary>
    public class EventDetails : ComponentBase
    {
        /// <summary>
        /// Gives the full weekday name, the day number without a leading zero, the full month name
        /// and a 12-hour time followed by the current culture's AM/PM designator.
        /// </summary>
        private const string DateFormat = "dddd d MMMM h:mmtt";
        /// <summary>
        /// SVG path markup passed as the StartIcon of the admin edit button.
        /// </summary>
        private const string EditIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>";
        /// <summary>
        /// SVG path markup passed as the StartIcon of the login button.
        /// </summary>
        private const string PersonIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm0 2c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>";

        /// <summary>
        /// The event being shown. Its Id filters the attendee records. Details, Location, Postcode
        /// and Meetingpoints are trimmed without a null check, so they are expected to be non-null
        /// strings.
        /// </summary>
        [Parameter] public VEvents events { get; set; }
        /// <summary>
        /// Attendee records that may cover many events, so each pass filters them by events.Id.
        /// OptionChecked replaces this value with a fresh fetch.
        /// </summary>
        [Parameter] public IEnumerable<VEventattendees> eventattendees { get; set; }
        /// <summary>
        /// Nicknames of this event's attendees whose option is Passenger. They are rebuilt and
        /// sorted on every run of OnParametersSetAsync.
        /// </summary>
        public List<string> passengers { get; set; } = new List<string>();
        /// <summary>
        /// Nicknames of this event's attendees whose option is Driving. They are rebuilt and sorted
        /// together with passengers.
        /// </summary>
        public List<string> drivers { get; set; } = new List<string>();
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private DataService _ds { get; set; }
        [Inject] private IAccountService _accountService { get; set; }

        /// <summary>
        /// The signed-in user's saved option for this event. It feeds the chip set's SelectedValue
        /// so the matching chip shows as selected.
        /// </summary>
        public string SelectedOption { get; set; }

        /// <summary>
        /// Set through reference capture in AddOptionChip after each render. The shown code only
        /// assigns these three chip fields.
        /// </summary>
        MudChip<string> mcNotGoing { get; set; }
        MudChip<string> mcPassenger { get; set; }
        MudChip<string> mcDriving { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // Clearing first is needed because the loop below appends and this method also runs
            // after every chip click. Without it, names would repeat.
            passengers.Clear();
            drivers.Clear();
            int userid = await _accountService.GetUserDetailsID();
            if (userid == null) return;
            // Takes the first record matching both this user and this event, and break stops
            // there, so any later duplicate is ignored. If no record matches, SelectedOption keeps
            // whatever it held before.
            foreach (VEventattendees eventattend in eventattendees)
            {
                if (eventattend.Userdetailsid == userid && eventattend.Eventid == events.Id)
                {
                    SelectedOption = eventattend.Option;
                    // Requests a re-render showing the found option. The framework also renders
                    // once OnParametersSetAsync completes.
                    StateHasChanged();
                    break;
                }
            }
            // Only Driving and Passenger map to a list; Not Going or any other value is skipped.
            // For records A Driving, B Passenger and C Not Going on this event, drivers becomes
            // [A] and passengers becomes [B].
            foreach (VEventattendees attendeeslist in eventattendees)
            {
                if (attendeeslist.Eventid == events.Id)
                {
                    switch (attendeeslist.Option)
                    {
                        case "Driving":
                            drivers.Add(attendeeslist.Nickname);
                            break;
                        case "Passenger":
                            passengers.Add(attendeeslist.Nickname);
                            break;
                    }
                }
            }
            // The default string sort makes the attendee chips in BuildAttendeeList appear
            // alphabetically by nickname.
            passengers.Sort();
            drivers.Sort();
        }
        public void LoginClicked()
        {
            // forceLoad false keeps client-side routing, and replace false adds a new browser
            // history entry.
            NavManager.NavigateTo("/login", false, false);
        }
        /// <summary>
        /// Opens the edit route for the given event id. The admin edit button in BuildDetailsGrid
        /// calls it with events.Id.
        /// </summary>
        public async Task EditClicked(int eventid)
        {
            NavManager.NavigateTo($"/eventedit/{eventid}", false, false);
        }

        /// <summary>
        /// Runs on every option chip click, in a set order: save the choice, refetch the attendee
        /// records, then rerun the parameter logic by hand because the parent has supplied no new
        /// parameters. Refetching before the save finished could return the old choice.
        /// </summary>
        private async Task OptionChecked(string option)
        {
            await Attending(option);
            // Replaces the parameter value locally; a later parameter set from the parent
            // overwrites it again.
            eventattendees = await _ds.GetEventAttendees();
            await OnParametersSetAsync();
        }
        /// <summary>
        /// Builds one attendance record for the current user and this event, stamped with local
        /// time, and hands it to DataService. Returns true once AttendingEvent completes without
        /// throwing.
        /// </summary>
        private async Task<bool> Attending(string option)
        {
            Eventattendees eventattendees = new Eventattendees
            {
                Configsid = _accountService.GetConfigsID(),
                Userdetailsid = await _accountService.GetUserDetailsID(),
                Eventid = events.Id,
                Option = option,
                Timeupdated = DateTime.Now
            };
            await _ds.AttendingEvent(eventattendees);
            return true;
        }

        /// <summary>
        /// The card holds the details grid, then a row showing option chips to authorized users or
        /// a login button to everyone else. A second AuthorizeView shows the attendee list only to
        /// authorized users and renders nothing otherwise.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 3);
            builder.AddAttribute(2, "Class", "pa-2 my-4");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudGrid>(4);
                card.AddAttribute(5, "ChildContent", (RenderFragment)BuildDetailsGrid);
                card.CloseComponent();
                // Literal whitespace markup is a frame like any other, so it needs its own
                // sequence number.
                card.AddMarkupContent(106, "\r\n\r\n    ");
                card.OpenElement(107, "div");
                card.AddAttribute(108, "class", "d-flex justify-content-between");
                card.OpenComponent<AuthorizeView>(112);
                // The AuthenticationState context is not needed here. Each lambda just returns the
                // build method as the fragment.
                card.AddAttribute(113, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildOptionChips));
                card.AddAttribute(152, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => BuildLoginButton));
                card.CloseComponent();
                card.CloseElement();
                card.AddMarkupContent(166, "\r\n\r\n    ");
                card.OpenComponent<AuthorizeView>(167);
                card.AddAttribute(168, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAttendeeList));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The first row splits the 12-column MudGrid into 10 columns for the time and 2 for the
        /// edit button. Later rows take full width, and an optional row is left out when its field
        /// is blank after trimming.
        /// </summary>
        private void BuildDetailsGrid(RenderTreeBuilder grid)
        {
            grid.OpenComponent<MudItem>(6);
            grid.AddAttribute(7, "xs", 10);
            grid.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(9);
                item.AddAttribute(10, "Typo", Typo.button);
                item.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                {
                    // A null start time gives a null string, which AddContent renders as nothing.
                    text.AddContent(12, events.Timeeventfrom?.ToString(DateFormat));
                    // The " to " part and the end time appear only when an end time is set.
                    if (events.Timeeventto.HasValue)
                    {
                        text.AddContent(13, " to ");
                        text.AddContent(14, events.Timeeventto?.ToString(DateFormat));
                    }
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(19, "\r\n        ");

            grid.OpenComponent<MudItem>(20);
            grid.AddAttribute(21, "xs", 2);
            grid.AddAttribute(22, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<AuthorizeView>(23);
                // AuthorizeView treats comma-separated roles as alternatives, so a user in either
                // role sees the edit button.
                item.AddAttribute(24, "Roles", "super,admin");
                item.AddAttribute(25, "Authorized", (RenderFragment<AuthenticationState>)(context => fab =>
                {
                    fab.OpenComponent<MudFab>(26);
                    fab.AddAttribute(27, "Color", Color.Info);
                    fab.AddAttribute(28, "Size", Size.Small);
                    fab.AddAttribute(29, "StartIcon", EditIcon);
                    fab.AddAttribute(30, "IconColor", Color.Inherit);
                    // The lambda reads events.Id at click time, so it uses whichever event the
                    // component holds at that moment.
                    fab.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditClicked(events.Id)));
                    fab.CloseComponent();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(32, "\r\n        ");

            grid.OpenComponent<MudItem>(33);
            grid.AddAttribute(34, "xs", 12);
            grid.AddAttribute(35, "Class", "mt-n4");
            grid.AddAttribute(36, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudChip<string>>(37);
                item.AddAttribute(38, "Align", "Align.Center");
                item.AddAttribute(39, "Color", Color.Secondary);
                item.AddAttribute(40, "Class", "w-100");
                item.AddAttribute(41, "ChildContent", (RenderFragment)(chip => chip.AddContent(42, events.Headline)));
                item.CloseComponent();
            }));
            grid.CloseComponent();

            // Details that are only whitespace count as empty, so the row is dropped.
            if (!string.IsNullOrEmpty(events.Details.Trim()))
            {
                grid.OpenComponent<MudItem>(43);
                grid.AddAttribute(44, "xs", 12);
                grid.AddAttribute(45, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(46);
                    item.AddAttribute(47, "Typo", Typo.body2);
                    item.AddAttribute(48, "Class", "");
                    // Casting to MarkupString renders Details as raw HTML instead of encoded text.
                    item.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, (MarkupString)events.Details)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }

            if (!string.IsNullOrEmpty(events.Location.Trim()))
            {
                grid.OpenComponent<MudItem>(51);
                grid.AddAttribute(52, "xs", 12);
                grid.AddAttribute(53, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(54);
                    item.AddAttribute(55, "Typo", Typo.body2);
                    item.AddAttribute(56, "Class", "");
                    item.AddAttribute(57, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddMarkupContent(58, "\r\n                    Location: ");
                        text.OpenElement(59, "b");
                        text.AddContent(60, events.Location);
                        text.CloseElement();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }

            if (!string.IsNullOrEmpty(events.Postcode.Trim()))
            {
                grid.OpenComponent<MudItem>(61);
                grid.AddAttribute(62, "xs", 12);
                grid.AddAttribute(63, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(64);
                    item.AddAttribute(65, "Typo", Typo.body2);
                    item.AddAttribute(66, "Class", "mt-n3");
                    item.AddAttribute(67, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(68, "Postcode: ");
                        text.OpenComponent<MudLink>(69);
                        // Spaces are removed from the postcode before it is appended as the query
                        // of a Google Maps search link. The visible link text keeps the original
                        // spacing.
                        text.AddAttribute(70, "Href", "https://www.google.com/maps/search/?api=1&query=" + events.Postcode.Replace(" ", ""));
                        // A target of _blank opens the map in a new tab, so the card stays on
                        // screen.
                        text.AddAttribute(71, "Target", "_blank");
                        text.AddAttribute(72, "Underline", Underline.Always);
                        text.AddAttribute(73, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenElement(74, "b");
                            link.AddContent(75, events.Postcode);
                            link.CloseElement();
                        }));
                        text.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }

            if (!string.IsNullOrEmpty(events.Meetingpoints.Trim()))
            {
                grid.OpenComponent<MudItem>(76);
                grid.AddAttribute(77, "xs", 12);
                grid.AddAttribute(78, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(79);
                    item.AddAttribute(80, "Typo", Typo.body2);
                    item.AddAttribute(81, "Class", "");
                    item.AddAttribute(82, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddMarkupContent(83, "\r\n                    Meeting Points: ");
                        text.OpenElement(84, "b");
                        text.AddContent(85, events.Meetingpoints);
                        text.CloseElement();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }

            grid.OpenComponent<MudItem>(86);
            grid.AddAttribute(87, "xs", 12);
            grid.AddAttribute(88, "Class", "mt-n4 mb-2");
            grid.AddAttribute(89, "ChildContent", (RenderFragment)(item =>
            {
                // Passes the event's Facebook, website, ticket, promo code and map pin fields
                // unchanged to Weblinks.
                item.OpenComponent<Weblinks>(90);
                item.AddAttribute(91, "Facebook", events.Facebook);
                item.AddAttribute(92, "Website", events.Websiteinfo);
                item.AddAttribute(93, "Tickets", events.Websitetickets);
                item.AddAttribute(94, "Promo", events.Promocode);
                item.AddAttribute(95, "MapPinUrl", events.Mappinurl);
                item.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(96, "\r\n        ");

            grid.OpenComponent<MudItem>(97);
            grid.AddAttribute(98, "xs", 12);
            grid.AddAttribute(99, "Class", "mt-n4 mb-2");
            grid.AddAttribute(100, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(101);
                item.AddAttribute(102, "Typo", Typo.body1);
                item.AddAttribute(103, "Color", Color.Primary);
                item.AddAttribute(104, "ChildContent", (RenderFragment)(text => text.AddContent(105, "Are you going?")));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }

        /// <summary>
        /// Builds three chips in a single-choice set. SelectedValue comes from SelectedOption, so
        /// the saved choice is highlighted again after OptionChecked reruns OnParametersSetAsync.
        /// </summary>
        private void BuildOptionChips(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(114);
            builder.AddAttribute(115, "Spacing", 0);
            builder.AddAttribute(116, "Justify", Justify.SpaceBetween);
            builder.AddAttribute(117, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(118);
                grid.AddAttribute(119, "xs", 12);
                grid.AddAttribute(120, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudChipSet<string>>(121);
                    // ToggleSelection lets a click on the selected chip deselect it within the
                    // set. Each chip's OnClick still saves its own option on every click.
                    item.AddAttribute(122, "SelectionMode", SelectionMode.ToggleSelection);
                    item.AddAttribute(123, "CheckMark", true);
                    item.AddAttribute(124, "SelectedValue", SelectedOption);
                    item.AddAttribute(125, "ChildContent", (RenderFragment)(chips =>
                    {
                        // Base sequences 126, 135 and 144 each reserve eight numbers in
                        // AddOptionChip (126–133, 135–142, 144–151), leaving 134 and 143 for the
                        // whitespace between chips. A gap smaller than 9 between bases would make
                        // numbers collide.
                        AddOptionChip(chips, 126, "Driving", Color.Success, chip => mcDriving = chip);
                        chips.AddMarkupContent(134, "\r\n                            ");
                        AddOptionChip(chips, 135, "Passenger", Color.Warning, chip => mcPassenger = chip);
                        chips.AddMarkupContent(143, "\r\n                            ");
                        AddOptionChip(chips, 144, "Not Going", Color.Error, chip => mcNotGoing = chip);
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one chip using sequence numbers from sequence to sequence+7. The option string is
        /// the chip text and also the value OptionChecked saves and the switch in
        /// OnParametersSetAsync compares, so "Driving" and "Passenger" must match exactly.
        /// </summary>
        private void AddOptionChip(RenderTreeBuilder chips, int sequence, string option, Color selectedColor, Action<MudChip<string>> capture)
        {
            chips.OpenComponent<MudChip<string>>(sequence);
            // Each call captures its own option, so each chip saves its own value.
            chips.AddAttribute(sequence + 1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OptionChecked(option)));
            chips.AddAttribute(sequence + 2, "Text", option);
            chips.AddAttribute(sequence + 3, "Variant", Variant.Outlined);
            chips.AddAttribute(sequence + 4, "SelectedColor", selectedColor);
            chips.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 6, option)));
            // The capture runs after render and hands the chip instance to the supplied setter,
            // such as the one assigning mcDriving.
            chips.AddComponentReferenceCapture(sequence + 7, chip => capture((MudChip<string>)chip));
            chips.CloseComponent();
        }

        /// <summary>
        /// Shown by the first AuthorizeView to users who are not authorized. Its button leads to
        /// the login route through LoginClicked.
        /// </summary>
        private void BuildLoginButton(RenderTreeBuilder builder)
        {
            builder.OpenElement(153, "div");
            builder.OpenComponent<MudButton>(154);
            builder.AddAttribute(155, "Variant", Variant.Outlined);
            builder.AddAttribute(156, "StartIcon", PersonIcon);
            builder.AddAttribute(157, "Color", Color.Secondary);
            builder.AddAttribute(158, "Class", "mr-2");
            builder.AddAttribute(159, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginClicked));
            builder.AddAttribute(160, "ChildContent", (RenderFragment)(button => button.AddContent(161, "Login to view more")));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// The heading depends on whether either list has names. Drivers come before passengers,
        /// coloured Success and Warning to match the selected colours of the Driving and Passenger
        /// option chips.
        /// </summary>
        private void BuildAttendeeList(RenderTreeBuilder builder)
        {
            if (passengers.Count == 0 && drivers.Count == 0)
            {
                builder.OpenComponent<MudText>(169);
                builder.AddAttribute(170, "Typo", Typo.body1);
                builder.AddAttribute(171, "Class", "mt-2");
                builder.AddAttribute(172, "Color", Color.Primary);
                builder.AddAttribute(173, "ChildContent", (RenderFragment)(text => text.AddContent(174, "No one is going yet!")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudText>(175);
                builder.AddAttribute(176, "Typo", Typo.body1);
                builder.AddAttribute(177, "Class", "mt-2");
                builder.AddAttribute(178, "Color", Color.Primary);
                builder.AddAttribute(179, "ChildContent", (RenderFragment)(text => text.AddContent(180, "Who's going")));
                builder.CloseComponent();
            }
            // Every iteration reuses sequence 181, as hand-written loops must. With no keys, the
            // diff matches chips by position.
            foreach (string driver in drivers)
            {
                builder.OpenComponent<MudChip<string>>(181);
                builder.AddAttribute(182, "Color", Color.Success);
                builder.AddAttribute(183, "ChildContent", (RenderFragment)(chip => chip.AddContent(184, driver)));
                builder.CloseComponent();
            }
            // Passengers follow all drivers, so with drivers [A] and passengers [B] the chips read
            // A then B.
            foreach (string passenger in passengers)
            {
                builder.OpenComponent<MudChip<string>>(185);
                builder.AddAttribute(186, "Color", Color.Warning);
                builder.AddAttribute(187, "ChildContent", (RenderFragment)(chip => chip.AddContent(188, passenger)));
                builder.CloseComponent();
            }
        }
    }
}
