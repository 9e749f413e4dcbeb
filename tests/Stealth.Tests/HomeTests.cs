/*
 * Seeds a sponsor and two events, then renders the home page twice: once for a guest, who sees the
 * sponsor, the upcoming events and a Login button, and once for a signed-in member, who is greeted
 * by name and shown no Login button.
 */
using Bunit;
using Stealth.shared.Models;

namespace Stealth.Tests;

[Collection("api")]
public class HomeTests(ApiFixture api)
{
    [Fact]
    public async Task Home_shows_todays_sponsor_and_upcoming_events_and_greets_the_member()
    {
        using (var db = api.Db())
        {
            db.Sponsors.Add(new Sponsors { Configsid = 1, Businessname = "Wax Works", Headline = "10% off" });
            // One event is three days ahead and one three days past; only the future one may
            // appear under Upcoming Events.
            db.Events.Add(new Events { Configsid = 1, Headline = "Coming Soon Meet", Host = "Pit Stop Cafe", Timeeventfrom = DateTime.Today.AddDays(3) });
            db.Events.Add(new Events { Configsid = 1, Headline = "Long Gone Meet", Timeeventfrom = DateTime.Today.AddDays(-3) });
            db.SaveChanges();
        }
        string sponsor;
        // The expected sponsor comes from the VHomepagesponsors view rather than the row just
        // added, and Single requires that view to return exactly one row.
        using (var db = api.Db()) sponsor = db.VHomepagesponsors.Single().Businessname!;

        await using var guest = new AppTestContext(api);
        var page = guest.RenderPage<Stealth.app.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("Upcoming Events", page.Markup));
        Assert.Contains(sponsor, page.Markup);
        Assert.Contains("Coming Soon Meet", page.Markup);
        Assert.Contains("Hosted By: <b>Pit Stop Cafe</b>", page.Markup);
        Assert.DoesNotContain("Long Gone Meet", page.Markup);
        Assert.Contains(page.FindAll("button"), b => b.TextContent == "Login");

        await using var member = new AppTestContext(api);
        await member.SignIn("Hugo");
        var home = member.RenderPage<Stealth.app.Pages.Index>();
        home.WaitForAssertion(() => Assert.Contains("Hello Hugo", home.Markup));
        Assert.DoesNotContain(home.FindAll("button"), b => b.TextContent == "Login");
    }
}
