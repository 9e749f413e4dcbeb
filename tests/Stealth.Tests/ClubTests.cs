/*
 * Checks the club and admin pages against the API and test database, seeding rows directly with Db
 * where a page only reads them and reading the database back to confirm what a page saved. Members
 * with the roles user, admin and super are made through Member or SignIn to see what each role is
 * shown.
 */
using System.Net.Http.Json;
using Bunit;
using AngleSharp.Html.Dom;
using Stealth.app.Pages;
using Stealth.shared;
using Stealth.shared.Models;

namespace Stealth.Tests;

[Collection("api")]
public class ClubTests(ApiFixture api)
{
    [Fact]
    public async Task Members_lists_everyone_but_super_with_the_admin_flag()
    {
        await using var ctx = new AppTestContext(api);
        await ctx.Member("Zed", "super");
        await ctx.Member("Max");
        await ctx.SignIn("Adam", "admin");
        var page = ctx.RenderPage<MemberListPage>();
        // Waiting for Max confirms the list has loaded before the rows are read.
        page.WaitForAssertion(() => Assert.Contains("Max", page.Markup));
        var rows = page.FindAll("tbody tr");
        // The second cell of a row is the admin flag: Yes for an admin, - for an ordinary member,
        // and a super member gets no row at all.
        Assert.Equal("Yes", rows.Single(r => r.TextContent.Contains("Adam")).Children[1].TextContent.Trim());
        Assert.Equal("-", rows.Single(r => r.TextContent.Contains("Max")).Children[1].TextContent.Trim());
        Assert.DoesNotContain(rows, r => r.TextContent.Contains("Zed"));
    }

    [Fact]
    public async Task Feedback_is_sent_by_a_member_and_read_by_super()
    {
        await using var ctx = new AppTestContext(api);
        int me = await ctx.SignIn("Fred");
        var page = ctx.RenderPage<FeedbackPage>();
        // A 5001-character text is refused, and the failure message appears in the layout.
        page.Field("Feedback").Change(new string('x', 5001));
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Feedback failed, please try again", ctx.Layout.Markup));
        page.Field("Feedback").Change("More track days please");
        page.Find("form").Submit();
        // Eventually polls the database until the row is saved with the sender's id.
        await AppTestContext.Eventually(() => { using var db = api.Db(); Assert.Equal(me, db.Feedbacks.Single(f => f.Details == "More track days please").Createdbyuserid); });
        Assert.Contains("Thank you for your feedback", ctx.Layout.Markup);
        // A member's own view of the page doesn't show their email.
        Assert.DoesNotContain("fred@example.com", page.Markup);

        await using var super = new AppTestContext(api);
        await super.SignIn("Gwen", "super");
        var all = super.RenderPage<FeedbackPage>();
        all.WaitForAssertion(() => Assert.Contains("More track days please", all.Markup));
        // A super member sees the feedback together with the sender's email.
        Assert.Contains("fred@example.com", all.Markup);
    }

    [Fact]
    public async Task Version_history_lists_the_versions()
    {
        using (var db = api.Db())
        {
            // Seeded directly; the page is then read without signing in.
            db.Versions.Add(new Versions { Configsid = 1, Versionno = 1.25m, Timeversion = new DateTime(2026, 11, 5), Details = "Attendees page" });
            db.SaveChanges();
        }
        await using var ctx = new AppTestContext(api);
        var page = ctx.RenderPage<VersionHistoryPage>();
        page.WaitForAssertion(() => Assert.Contains("Attendees page", page.Markup));
        Assert.Contains("1.25", page.Markup);
        // The date shows day first: 5 November 2026 appears as 05/11/2026.
        Assert.Contains("05/11/2026", page.Markup);
    }

    [Fact]
    public async Task Gm_account_control_toggles_admin_and_disabled_and_a_disabled_member_cannot_log_in()
    {
        await using var ctx = new AppTestContext(api);
        var (email, id) = await ctx.Member("Toggle");
        await ctx.SignIn("Grace", "super");
        var page = ctx.RenderPage<GmAccountControl>();
        page.WaitForAssertion(() => Assert.Contains("Toggle - " + email, page.Markup));
        // The member's name and email sit in one row and their two checkboxes in the next, so the
        // row after the match is taken; the first input toggles admin, the second disabled.
        var row = page.FindAll("tr").SkipWhile(r => !r.TextContent.Contains("Toggle - ")).ElementAt(1);
        row.QuerySelectorAll("input")[0].Click();
        await AppTestContext.Eventually(() => { using var db = api.Db(); Assert.Equal("admin", db.Userdetails.Find(id)!.Role); });
        // The row is found again after each click, since the re-render can replace the elements.
        row = page.FindAll("tr").SkipWhile(r => !r.TextContent.Contains("Toggle - ")).ElementAt(1);
        row.QuerySelectorAll("input")[1].Click();
        // Isdisabled is an sbyte, so the expected 1 is cast to compare equal.
        await AppTestContext.Eventually(() => { using var db = api.Db(); Assert.Equal((sbyte)1, db.Userdetails.Find(id)!.Isdisabled); });
        row = page.FindAll("tr").SkipWhile(r => !r.TextContent.Contains("Toggle - ")).ElementAt(1);
        Assert.All(row.QuerySelectorAll("input"), i => Assert.True(((IHtmlInputElement)i).IsChecked));

        // Logging in directly against the API now fails for the disabled member.
        var login = await api.CreateClient().PostAsJsonAsync("/auth/login", new LoginModel { Email = email, Password = "password1", Configsid = 1 });
        Assert.False((await login.Content.ReadFromJsonAsync<TokenModel>())!.success);
    }

    [Fact]
    public async Task Gm_user_logs_shows_the_logs_hides_mustard_and_refreshes()
    {
        using (var db = api.Db())
        {
            db.Userlogs.Add(new Userlogs { Configsid = 1, Userdetailsid = 3, Email = "", Logtype = "Test", Details = "mustard at work", Timecreated = DateTime.Now });
            db.SaveChanges();
        }
        await using (var guest = new AppTestContext(api))
        {
            // A guest opening the home page must show up in the logs as a card holding Requesting
            // index and Unknown.
            var home = guest.RenderPage<Stealth.app.Pages.Index>();
            home.WaitForAssertion(() => Assert.Contains("Upcoming Events", home.Markup));
        }
        await using var ctx = new AppTestContext(api);
        await ctx.SignIn("Gus", "super");
        var page = ctx.RenderPage<GmUserLogs>();
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".mud-card"), c => c.TextContent.Contains("Requesting index") && c.TextContent.Contains("Unknown")));
        // The seeded mustard row stays hidden until the switch is turned off.
        Assert.DoesNotContain("mustard at work", page.Markup);

        page.Find(".mud-switch input").Change(false);
        page.WaitForAssertion(() => Assert.Contains("mustard at work", page.Markup));

        using (var db = api.Db())
        {
            db.Userlogs.Add(new Userlogs { Configsid = 1, Userdetailsid = 0, Email = "", Logtype = "Test", Details = "after refresh", Timecreated = DateTime.Now });
            db.SaveChanges();
        }
        // A row added after the page loaded must appear once Refresh is clicked.
        page.FindAll("button").Single(b => b.TextContent == "Refresh").Click();
        page.WaitForAssertion(() => Assert.Contains("after refresh", page.Markup));
    }
}
