/*
 * Admin page for adding or editing one event record, built with Blazor and MudBlazor components.
 * OnParametersSetAsync loads the event named in the route through DataService and copies it into
 * the EventForm model, splitting each timestamp into a date part and a time part for the pickers.
 * BuildRenderTree and its helpers build the EditForm by hand and bind each input to a model
 * property through a value plus a change callback. After validation passes, OnValidSubmit joins
 * the date and time parts again, trims the text, stamps the account's config id and saves, then
 * returns to the events list. The model, evnt and bButtonDisabled fields carry state between
 * loading, rendering and submitting.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Components;
using Stealth.app.Models;
using Stealth.app.Services;
using Stealth.shared.Models;

namespace Stealth.app.Pages
{

    /// <summary>
    /// The two routes share one page: without the id segment, eventid keeps its default of 0, which
    /// the code treats as adding a new event. The int constraint stops non-numeric ids from
    /// matching. The role list lets in users in either role.
    /// </summary>
    [Layout(typeof(Stealth.app.Shared.MainLayout))]
    [Authorize(Roles = "super,admin")]
    [Route("/eventedit/{eventid:int}")]
    [Route("/eventedit")]
    public class EventEdit : ComponentBase
    {
        /// <summary>
        /// Filled from the route. Zero selects add mode and any other value is loaded through
        /// _ds.GetEvent.
        /// </summary>
        [Parameter]
        public int eventid { get; set; }

        [Inject]
        NavigationManager NavManager { get; set; }

        [Inject]
        IJSRuntime jsr { get; set; }

        [Inject]
        IAccountService _accountService { get; set; }

        [Inject]
        ISnackbar Snackbar { get; set; }

        [Inject]
        DataService _ds { get; set; }

        /// <summary>
        /// Single form model for the component's lifetime, edited in place by the change callbacks
        /// in BuildFields. When eventid is 0 its fields are not reset, so they start at whatever
        /// EventForm initialises.
        /// </summary>
        private EventForm model = new EventForm();
        /// <summary>
        /// Rendered in red under the fields by BuildFields.
        /// </summary>
        public string errormessage { get; set; } = "";
        public bool success { get; set; }
        /// <summary>
        /// While true, the submit button is disabled and shows a spinner with "Saving" in place of
        /// its label.
        /// </summary>
        private bool bButtonDisabled { get; set; }

        /// <summary>
        /// Entity that is saved. Its Id decides which heading BuildForm shows.
        /// </summary>
        private Stealth.shared.Models.Events evnt { get; set; }

        /// <summary>
        /// Runs when the route parameters are set, so a change of id in the URL reloads the form.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (eventid != 0)
            {
                // The loaded entity is kept so that saving writes back to this same object.
                evnt = await _ds.GetEvent(eventid);

                // start
                model.Timeeventfrom = evnt.Timeeventfrom;
                // Splits the stored value so the date picker gets midnight of that day and the
                // time picker the time of day. For example, 14:30:15 gives a timeFrom of 14:30:15,
                // though saving later drops the seconds.
                if (evnt.Timeeventfrom.HasValue)
                {
                    model.dateFrom = new DateTime(evnt.Timeeventfrom.Value.Year, evnt.Timeeventfrom.Value.Month, evnt.Timeeventfrom.Value.Day);
                    model.timeFrom = new TimeSpan(evnt.Timeeventfrom.Value.Hour, evnt.Timeeventfrom.Value.Minute, evnt.Timeeventfrom.Value.Second);
                }

                // end
                model.Timeeventto = evnt.Timeeventto;
                // An event with no end keeps dateTo and timeTo at their model defaults.
                if (evnt.Timeeventto.HasValue)
                {
                    model.dateTo = new DateTime(evnt.Timeeventto.Value.Year, evnt.Timeeventto.Value.Month, evnt.Timeeventto.Value.Day);
                    model.timeTo = new TimeSpan(evnt.Timeeventto.Value.Hour, evnt.Timeeventto.Value.Minute, evnt.Timeeventto.Value.Second);
                }

                // The remaining fields are copied as they are, except Isclubstand, which goes
                // through _ds.ToBool here and _ds.ToSbyte on save, so those two conversions must
                // stay inverses of each other.
                model.Headline = evnt.Headline;
                model.Meetingpoints = evnt.Meetingpoints;
                model.Host = evnt.Host;

                // Details
                model.Details = evnt.Details;

                // Location
                model.Location = evnt.Location;

                // Postcode
                model.Postcode = evnt.Postcode;

                // Mappinurl
                model.Mappinurl = evnt.Mappinurl;

                // Websiteinfo

                model.Websiteinfo = evnt.Websiteinfo;

                // Websitetickets
                model.Websitetickets = evnt.Websitetickets;

                // Facebook
                model.Facebook = evnt.Facebook;

                // Isclubstand
                model.Isclubstand = _ds.ToBool(evnt.Isclubstand);

                // Promocode
                model.Promocode = evnt.Promocode;
            }
            else
            {
                // A fresh entity for add mode, so that OnValidSubmit and BuildForm have an object
                // to work with.
                evnt = new Stealth.shared.Models.Events();
            }
        }

        /// <summary>
        /// EditForm calls this only after the DataAnnotationsValidator in BuildForm finds no
        /// errors.
        /// </summary>
        private async void OnValidSubmit(EditContext context)
        {
            success = true;
            // Disabling the button and calling StateHasChanged before the first await puts the
            // spinner on screen while the save is running.
            bButtonDisabled = true;
            StateHasChanged();

            // Guards against a submit arriving while evnt is still unset.
            if (evnt == null)
            {
                evnt = new Stealth.shared.Models.Events();
            }

            // Each save, edits included, stamps the entity with the config id from the account
            // service. The start timestamp below is rebuilt from the date's year, month and day
            // and the time's hours and minutes, with seconds forced to 0.
            evnt.Configsid = _accountService.GetConfigsID();

            // start field
            evnt.Timeeventfrom = new DateTime(model.dateFrom.Value.Year
                                             , model.dateFrom.Value.Month
                                             , model.dateFrom.Value.Day
                                             , model.timeFrom.Value.Hours
                                             , model.timeFrom.Value.Minutes, 0);

            // end field
            if (model.dateTo.HasValue && model.timeTo.HasValue)
            {
                // The end is set only when both its date and its time are chosen. For example, a
                // chosen date with 09:05:42 gives that day at 09:05:00. If either part is missing,
                // the stored end becomes null, which clears any end the event had.
                evnt.Timeeventto = new DateTime(model.dateTo.Value.Year
                                              , model.dateTo.Value.Month
                                              , model.dateTo.Value.Day
                                              , model.timeTo.Value.Hours
                                              , model.timeTo.Value.Minutes, 0);
            }
            else
            {
                evnt.Timeeventto = null;
            }

            // Leading and trailing spaces are removed before saving, so "  Main Hall " is stored
            // as "Main Hall".
            evnt.Headline = model.Headline.Trim();
            evnt.Meetingpoints = model.Meetingpoints.Trim();
            evnt.Host = model.Host.Trim();
            evnt.Details = model.Details.Trim();
            evnt.Location = model.Location.Trim();
            evnt.Postcode = model.Postcode.Trim();
            evnt.Mappinurl = model.Mappinurl.Trim();
            evnt.Websiteinfo = model.Websiteinfo.Trim();
            evnt.Websitetickets = model.Websitetickets.Trim();
            evnt.Facebook = model.Facebook.Trim();
            // Converts the checkbox bool back into the entity's form, the reverse of the ToBool
            // call on load.
            evnt.Isclubstand = _ds.ToSbyte(model.Isclubstand);
            evnt.Promocode = model.Promocode.Trim();

            // Receives the loaded entity when editing or the new one when adding. The snackbar and
            // the navigation run only after this completes.
            await _ds.SaveEvent(evnt);

            Snackbar.Add("Event Saved", Severity.Success);
            NavManager.NavigateTo($"/events");
        }

        /// <summary>
        /// Leaves without saving, so edits held only in the model are dropped.
        /// </summary>
        public void BackClicked()
        {
            NavManager.NavigateTo($"/events");
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can diff one render against the
        /// next. Each nested fragment starts its own numbering from 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // UserComponent is rendered above the form and takes no parameters.
            builder.OpenComponent<UserComponent>(0);
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", model);
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The fragment ignores the EditContext it receives and always renders BuildForm
            // against the shared model.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
            builder.CloseComponent();
        }

        private void BuildForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            // When evnt is null, evnt?.Id is null, which is not equal to 0, so the update heading
            // shows. That happens on the first render of an edit while GetEvent is still being
            // awaited.
            if (evnt?.Id == 0)
            {
                builder.OpenComponent<MudText>(1);
                builder.AddAttribute(2, "Typo", Typo.h6);
                builder.AddAttribute(3, "Class", "mb-1");
                builder.AddAttribute(4, "Color", Color.Primary);
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(0, "<b>Add new event</b>")));
                builder.CloseComponent();
            }
            else
            {
                // The branches use different sequence numbers so the renderer treats the two
                // headings as separate elements rather than patching one into the other.
                builder.OpenComponent<MudText>(6);
                builder.AddAttribute(7, "Typo", Typo.h4);
                builder.AddAttribute(8, "Class", "mb-1");
                builder.AddAttribute(9, "Color", Color.Primary);
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(0, "<b>Update event</b>")));
                builder.CloseComponent();
            }

            // Grid, item, card: the card holds the fields in its content and the buttons in its
            // actions area.
            builder.OpenComponent<MudGrid>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddAttribute(1, "xs", 12);
                grid.AddAttribute(2, "sm", 12);
                grid.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(0);
                    item.AddAttribute(1, "Class", "pa-2");
                    item.AddAttribute(2, "Elevation", 4);
                    item.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(0);
                        card.AddAttribute(1, "ChildContent", (RenderFragment)BuildFields);
                        card.CloseComponent();

                        card.OpenComponent<MudCardActions>(2);
                        card.AddAttribute(3, "ChildContent", (RenderFragment)BuildActions);
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            // The text fields each take a single outer sequence number, because AddTextField wraps
            // its inner numbering in a region.
            AddTextField(builder, 0, "Event Name", "mt-0", null, null, () => model.Headline, InputType.Text, model.Headline, value => model.Headline = value);

            // start date
            builder.OpenComponent<MudDatePicker>(1);
            builder.AddAttribute(2, "Label", "Start Date of Event");
            builder.AddAttribute(3, "Class", "mt-3");
            builder.AddAttribute(4, "Variant", Variant.Outlined);
            // The For expression ties validation messages to model.dateFrom. Date plus DateChanged
            // make a manual two-way binding that writes the picked value straight into the model.
            builder.AddAttribute(5, "For", (Expression<Func<DateTime?>>)(() => model.dateFrom));
            builder.AddAttribute(6, "Date", model.dateFrom);
            builder.AddAttribute(7, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => model.dateFrom = value));
            builder.CloseComponent();

            // start time
            builder.OpenComponent<MudTimePicker>(8);
            // The time picker binds to model.timeFrom in the same way, through Time and
            // TimeChanged.
            builder.AddAttribute(9, "Label", "Start Time of Event");
            builder.AddAttribute(10, "Variant", Variant.Outlined);
            builder.AddAttribute(11, "For", (Expression<Func<TimeSpan?>>)(() => model.timeFrom));
            builder.AddAttribute(12, "Time", model.timeFrom);
            builder.AddAttribute(13, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, (TimeSpan? value) => model.timeFrom = value));
            builder.CloseComponent();

            // end date
            builder.OpenComponent<MudDatePicker>(14);
            // The end pickers may be left empty, and OnValidSubmit then stores no end time.
            builder.AddAttribute(15, "Label", "End Date of Event");
            builder.AddAttribute(16, "Class", "mt-3");
            builder.AddAttribute(17, "Variant", Variant.Outlined);
            builder.AddAttribute(18, "For", (Expression<Func<DateTime?>>)(() => model.dateTo));
            builder.AddAttribute(19, "Date", model.dateTo);
            builder.AddAttribute(20, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => model.dateTo = value));
            builder.CloseComponent();

            // end time
            builder.OpenComponent<MudTimePicker>(21);
            builder.AddAttribute(22, "Label", "End Time of Event");
            builder.AddAttribute(23, "Variant", Variant.Outlined);
            builder.AddAttribute(24, "For", (Expression<Func<TimeSpan?>>)(() => model.timeTo));
            builder.AddAttribute(25, "Time", model.timeTo);
            builder.AddAttribute(26, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, (TimeSpan? value) => model.timeTo = value));
            builder.CloseComponent();

            AddTextField(builder, 27, "Host", "mt-3", null, null, () => model.Host, InputType.Text, model.Host, value => model.Host = value);
            // The 6 sets Lines, giving a taller box for longer text.
            AddTextField(builder, 28, "Details ", "mt-3", 6, null, () => model.Details, InputType.Text, model.Details, value => model.Details = value);

            // club stand
            builder.OpenComponent<MudCheckBox<bool>>(29);
            // Bound to the model's bool, which ToSbyte converts when saving.
            builder.AddAttribute(30, "Size", Size.Small);
            builder.AddAttribute(31, "Color", Color.Primary);
            builder.AddAttribute(32, "Value", model.Isclubstand);
            builder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => model.Isclubstand = value));
            builder.AddAttribute(34, "ChildContent", (RenderFragment)(label => label.AddContent(0, "Stealth Club Stand")));
            builder.CloseComponent();

            AddTextField(builder, 35, "Location ", "mt-0", 5, null, () => model.Location, InputType.Text, model.Location, value => model.Location = value);
            // Helper text is passed only to the fields that need a hint, and the rest pass null.
            AddTextField(builder, 36, "Postcode ", "mt-3", 1, "Postcode or url", () => model.Postcode, InputType.Text, model.Postcode, value => model.Postcode = value);
            AddTextField(builder, 37, "Map Pin ", "mt-3", 3, "Url, postcode or coordinates", () => model.Mappinurl, InputType.Text, model.Mappinurl, value => model.Mappinurl = value);
            // InputType.Url is passed for the three web address fields.
            AddTextField(builder, 38, "Website for Info ", "mt-3", 3, null, () => model.Websiteinfo, InputType.Url, model.Websiteinfo, value => model.Websiteinfo = value);
            AddTextField(builder, 39, "Website For Tickets", "mt-3", 3, null, () => model.Websitetickets, InputType.Url, model.Websitetickets, value => model.Websitetickets = value);
            AddTextField(builder, 40, "Facebook", "mt-3", 3, null, () => model.Facebook, InputType.Url, model.Facebook, value => model.Facebook = value);
            AddTextField(builder, 41, "Promo Code", "mt-3", null, null, () => model.Promocode, InputType.Text, model.Promocode, value => model.Promocode = value);
            AddTextField(builder, 42, "Meeting Points ", "mt-3", 6, null, () => model.Meetingpoints, InputType.Text, model.Meetingpoints, value => model.Meetingpoints = value);

            // Shows errormessage, which starts as an empty string, so the line is blank until
            // something sets it.
            builder.OpenComponent<MudText>(43);
            builder.AddAttribute(44, "Color", Color.Error);
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(0, errormessage)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one outlined text field bound to a string model property through value and
        /// setValue. OpenRegion gives each call its own sequence space, so the inner numbers 0 to 9
        /// can repeat across calls without clashing. Lines and HelperText are added only when
        /// given, so the other fields use the component's defaults for them.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string cssClass, int? lines, string helperText,
                                  Expression<Func<string>> forField, InputType inputType, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Class", cssClass);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            if (lines.HasValue)
            {
                builder.AddAttribute(4, "Lines", lines.Value);
            }
            if (helperText != null)
            {
                builder.AddAttribute(5, "HelperText", helperText);
            }
            // Lets the field show the validation messages for the property named by the
            // expression.
            builder.AddAttribute(6, "For", forField);
            builder.AddAttribute(7, "InputType", inputType);
            builder.AddAttribute(8, "Value", value);
            // Each keystroke or change is written to the model through setValue, and a later
            // render reads the value back.
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildActions(RenderTreeBuilder builder)
        {
            // Uses OnClick rather than submit, so Back skips validation and does not save.
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Filled);
            builder.AddAttribute(2, "Color", Color.Secondary);
            builder.AddAttribute(3, "Class", "ml-auto");
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Back")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(6);
            builder.CloseComponent();

            // A submit-type button triggers EditForm's validation and then OnValidSubmit.
            builder.OpenComponent<MudButton>(7);
            builder.AddAttribute(8, "ButtonType", ButtonType.Submit);
            // Reads bButtonDisabled at render time, so the StateHasChanged call at the start of
            // OnValidSubmit is what disables it.
            builder.AddAttribute(9, "Disabled", bButtonDisabled);
            builder.AddAttribute(10, "Variant", Variant.Filled);
            builder.AddAttribute(11, "Color", Color.Primary);
            builder.AddAttribute(12, "Class", "ml-auto");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildSubmitContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The content switches between a spinner with "Saving" and the label "Update Event". The
        /// same label shows in add mode.
        /// </summary>
        private void BuildSubmitContent(RenderTreeBuilder builder)
        {
            if (bButtonDisabled)
            {
                builder.OpenComponent<MudProgressCircular>(0);
                builder.AddAttribute(1, "Class", "ms-n1");
                builder.AddAttribute(2, "Size", Size.Small);
                builder.AddAttribute(3, "Indeterminate", true);
                builder.CloseComponent();

                builder.OpenComponent<MudText>(4);
                builder.AddAttribute(5, "Class", "ms-2");
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Saving")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudText>(7);
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Update Event")));
                builder.CloseComponent();
            }
        }
    }
}
