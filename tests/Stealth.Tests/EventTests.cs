/*
 * Drives the event pages against the API fixture's database. Helpers insert event rows directly,
 * pages render through AppTestContext, and clicks or form submits are checked in both the markup
 * and the stored rows. Signed-in members answer attendance through chips, admins create and edit
 * events with EventEdit, and AttendeeList groups answers by option for a chosen event. Each
 * database check opens its own context from api.Db(), so it reads what the page saved.
 */
using Bunit;
using MudBlazor;
using Stealth.app.Pages;
using Stealth.shared.Models;

namespace Stealth.Tests;

[Collection("api")]
public class EventTests(ApiFixture api)
{
    /// <summary>
    /// Inserts an event for Configsid 1 and returns the key that SaveChanges fills in; the
    /// location, website and promo code are fixed values that the events page test looks for.
    /// </summary>
    int AddEvent(string headline, DateTime from)
    {
        using var db = api.Db();
        var e = new Events { Configsid = 1, Headline = headline, Timeeventfrom = from, Location = "Brands Hatch", Websiteinfo = "https://example.com/meet", Promocode = "STEALTH" };
        db.Events.Add(e);
        db.SaveChanges();
        return e.Id;
    }

    [Fact]
    public async Task Events_page_shows_the_event_and_saves_the_members_answer_to_are_you_going()
    {
        // Ten days ahead at 19:00 keeps the event in the future whatever day the test runs.
        int eventid = AddEvent("Autumn Meet", DateTime.Today.AddDays(10).AddHours(19));
        await using var ctx = new AppTestContext(api);
        // SignIn returns the member's id, which is later matched against
        // Eventattendees.Userdetailsid.
        int me = await ctx.SignIn("Dev");
        var page = ctx.RenderPage<EventsPage>(("eventid", eventid));
        page.WaitForAssertion(() => Assert.Contains("Are you going?", page.Markup));
        Assert.Contains("Autumn Meet", page.Markup);
        Assert.Contains("Brands Hatch", page.Markup);
        Assert.Contains("https://example.com/meet", page.Find("a[href='https://example.com/meet']").GetAttribute("href"));

        // Clicking the Driving chip is the whole answer and no submit follows, so the stored row
        // is checked through Eventually rather than straight away.
        page.FindAll(".mud-chip").First(c => c.TextContent.Contains("Driving")).Click();
        await AppTestContext.Eventually(() =>
        {
            using var db = api.Db();
            Assert.Equal("Driving", db.Eventattendees.Single(a => a.Eventid == eventid && a.Userdetailsid == me).Option);
        });
        page.WaitForAssertion(() => Assert.Contains("Who's going", page.Markup));
        // The attendee list renders after the answer chips, so the last chip holds the signed-in
        // member's nickname.
        Assert.Contains("Dev", page.FindAll(".mud-chip").Last().TextContent);

        // A fresh render must load the stored answer: the Driving chip carries mud-chip-selected
        // without any click.
        var again = ctx.RenderPage<EventsPage>(("eventid", eventid));
        again.WaitForAssertion(() => Assert.Contains("mud-chip-selected", again.FindAll(".mud-chip").First(c => c.TextContent.Contains("Driving")).ClassName));
        Assert.Contains("Who's going", again.Markup);
        Assert.Contains("Dev", again.FindAll(".mud-chip").Last().TextContent);
    }

    [Fact]
    public async Task Attending_again_changes_the_members_one_row()
    {
        int eventid = AddEvent("Track Day", DateTime.Today.AddDays(20));
        await using var ctx = new AppTestContext(api);
        int me = await ctx.SignIn("Twice");
        var page = ctx.RenderPage<EventsPage>(("eventid", eventid));
        page.WaitForAssertion(() => Assert.Contains("Are you going?", page.Markup));
        page.FindAll(".mud-chip").First(c => c.TextContent.Contains("Passenger")).Click();
        // Exactly one row must exist after the first answer, so the second click can only be
        // judged as a change to that row.
        await AppTestContext.Eventually(() => { using var db = api.Db(); Assert.Single(db.Eventattendees.Where(a => a.Eventid == eventid)); });
        page.FindAll(".mud-chip").First(c => c.TextContent.Contains("Not Going")).Click();
        // Single on event and member throws if the second click added a row instead of changing
        // the existing one.
        await AppTestContext.Eventually(() =>
        {
            using var db = api.Db();
            Assert.Equal("Not Going", db.Eventattendees.Single(a => a.Eventid == eventid && a.Userdetailsid == me).Option);
        });
    }

    [Fact]
    public async Task Event_edit_adds_an_event_and_updates_it()
    {
        await using var ctx = new AppTestContext(api);
        int admin = await ctx.SignIn("Eddie", "admin");
        var add = ctx.RenderPage<EventEdit>();
        add.Field("Event Name").Change("Spring Cruise");
        // Dates and times are set by invoking the pickers' change callbacks inside InvokeAsync;
        // the first date picker plus 09:30 must combine into a Timeeventfrom of 2027-04-03 09:30.
        await add.InvokeAsync(() => add.FindComponents<MudDatePicker>()[0].Instance.DateChanged.InvokeAsync(new DateTime(2027, 4, 3)));
        await add.InvokeAsync(() => add.FindComponent<MudTimePicker>().Instance.TimeChanged.InvokeAsync(new TimeSpan(9, 30, 0)));
        // Ticking the single checkbox must be stored as Isclubstand 1.
        add.Find(".mud-checkbox input").Change(true);
        add.Find("form").Submit();
        // Saving navigates to the events list, and that is awaited before the row is read back.
        await AppTestContext.Eventually(() => Assert.EndsWith("/events", ctx.Nav.Uri));
        Events saved;
        using (var db = api.Db()) saved = db.Events.Single(e => e.Headline == "Spring Cruise");
        Assert.Equal(new DateTime(2027, 4, 3, 9, 30, 0), saved.Timeeventfrom);
        Assert.Equal((sbyte)1, saved.Isclubstand);
        Assert.Equal(admin, saved.Createdbyuserid);

        // An end time is written straight to the database so the edit below has a value to clear.
        using (var db = api.Db()) { db.Events.Find(saved.Id)!.Timeeventto = new DateTime(2027, 4, 3, 17, 0, 0); db.SaveChanges(); }
        var update = ctx.RenderPage<EventEdit>(("eventid", saved.Id));
        update.WaitForAssertion(() => Assert.Equal("Spring Cruise", update.Field("Event Name").GetAttribute("value")));
        update.Field("Host").Change("Stealth");
        // Passing null to the second date picker clears the end date, which must reach the row as
        // a null Timeeventto.
        await update.InvokeAsync(() => update.FindComponents<MudDatePicker>()[1].Instance.DateChanged.InvokeAsync(null));
        update.Find("form").Submit();
        await AppTestContext.Eventually(() =>
        {
            using var db = api.Db();
            var e = db.Events.Find(saved.Id)!;
            Assert.Equal("Stealth", e.Host);
            Assert.Null(e.Timeeventto);
            Assert.Equal(admin, e.Updatedbyuserid);
        });
    }

    [Fact]
    public async Task Attendees_lists_drivers_passengers_and_not_going_for_the_chosen_event()
    {
        // Both events sit in 2001, and the first assertions expect the list to open on Early Bird,
        // where Lou is the one driver.
        int first = AddEvent("Early Bird", new DateTime(2001, 1, 1));
        int chosen = AddEvent("Night Run", new DateTime(2001, 1, 2));
        await using var ctx = new AppTestContext(api);
        await ctx.SignIn("Ada", "admin");
        using (var db = api.Db())
        {
            // Each tuple links a nickname's member id to an event and an option; only Lou answers
            // for Early Bird.
            foreach (var (nick, evt, option) in new[] { ("Pat", chosen, "Driving"), ("Sam", chosen, "Passenger"), ("Kim", chosen, "Not Going"), ("Lou", first, "Driving") })
                db.Eventattendees.Add(new Eventattendees { Configsid = 1, Eventid = evt, Userdetailsid = (await ctx.Member(nick)).Id, Option = option });
            db.SaveChanges();
        }
        var page = ctx.RenderPage<AttendeeList>();
        page.WaitForAssertion(() => Assert.Contains("Drivers (1)", page.Markup));
        Assert.Contains("Lou", page.Markup);

        page.Find(".mud-select .mud-input-control").Click();
        // The select's items are searched in ctx.Layout rather than the page, and the
        // find-and-click is retried until a Night Run item appears.
        ctx.Layout.WaitForAssertion(() => ctx.Layout.FindAll(".mud-list-item").First(i => i.TextContent.Contains("Night Run")).Click());
        page.WaitForAssertion(() => Assert.Contains("Passengers (1)", page.Markup));
        Assert.Contains("Pat", page.Markup);
        Assert.Contains("Sam", page.Markup);
        Assert.Contains("Kim", page.Markup);
        // Lou answered only for Early Bird, so his absence shows the list switched events.
        Assert.DoesNotContain("Lou", page.Markup);
    }
}
