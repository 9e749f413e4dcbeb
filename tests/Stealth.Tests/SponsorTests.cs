/*
 * Covers the sponsor pages. A sponsor row inserted directly must render on SponsorsPage with web,
 * mail and phone links. SponsorEdit must create a sponsor from the form and later update it. Saved
 * values and the id of the admin who created or updated the sponsor are read back through fresh
 * contexts from api.Db().
 */
using Bunit;
using Stealth.app.Components;
using Stealth.app.Pages;
using Stealth.shared.Models;

namespace Stealth.Tests;

[Collection("api")]
public class SponsorTests(ApiFixture api)
{
    [Fact]
    public async Task Sponsors_page_shows_the_chosen_sponsor_with_its_links()
    {
        int id;
        using (var db = api.Db())
        {
            // Website, Email and Telno are expected as a plain link, a mailto: link and a tel:
            // link, with the number kept as typed, spaces included.
            var s = new Sponsors { Configsid = 1, Businessname = "Chrome Shop", Offers = "Free valet", Website = "https://chrome.example.com", Email = "hi@chrome.example.com", Telno = "01234 567890", Promocode = "STEALTH10" };
            db.Sponsors.Add(s);
            db.SaveChanges();
            id = s.Id;
        }
        await using var ctx = new AppTestContext(api);
        var page = ctx.RenderPage<SponsorsPage>(("sponsorid", id));
        page.WaitForAssertion(() => Assert.Contains("Chrome Shop", page.Markup));
        Assert.Contains("Free valet", page.Markup);
        Assert.NotNull(page.Find("a[href='https://chrome.example.com']"));
        Assert.NotNull(page.Find("a[href='mailto:hi@chrome.example.com']"));
        Assert.NotNull(page.Find("a[href='tel:01234 567890']"));
        Assert.Contains("STEALTH10", page.Markup);
        Assert.Contains(page.FindAll("button"), b => b.TextContent == "All Sponsors");
        // A Facebook component given an empty url must render no markup at all.
        Assert.Empty(ctx.Render<Facebook>(p => p.Add(f => f.url, "")).Markup);
    }

    [Fact]
    public async Task Sponsor_edit_adds_a_sponsor_and_updates_it()
    {
        await using var ctx = new AppTestContext(api);
        int admin = await ctx.SignIn("Sally", "admin");
        var add = ctx.RenderPage<SponsorEdit>();
        // The padding around the name and the @ on the handle are expected to be dropped when
        // saved, as the lookup and assertions below show.
        add.Field("Business Name").Change(" Tyre Town ");
        add.Field("Instagram").Change("@tyretown");
        add.Find("form").Submit();
        await AppTestContext.Eventually(() => Assert.EndsWith("/sponsors", ctx.Nav.Uri));
        Sponsors saved;
        using (var db = api.Db()) saved = db.Sponsors.Single(s => s.Businessname == "Tyre Town");
        Assert.Equal("tyretown", saved.Instagram);
        Assert.Equal(admin, saved.Createdbyuserid);

        var update = ctx.RenderPage<SponsorEdit>(("sponsorid", saved.Id));
        update.WaitForAssertion(() => Assert.Equal("Tyre Town", update.Field("Business Name").GetAttribute("value")));
        // Only Offers changes here; Instagram must keep its stored value and Updatedbyuserid must
        // record the signed-in admin.
        update.Field("Offers").Change("2 for 1");
        update.Find("form").Submit();
        await AppTestContext.Eventually(() =>
        {
            using var db = api.Db();
            var s = db.Sponsors.Find(saved.Id)!;
            Assert.Equal("2 for 1", s.Offers);
            Assert.Equal("tyretown", s.Instagram);
            Assert.Equal(admin, s.Updatedbyuserid);
        });
    }
}
