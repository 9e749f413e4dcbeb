/*
 * Drives the account pages with bUnit against the in-process API, checking where each page
 * navigates, what it shows and what reaches local storage or the database. Each test builds its
 * own AppTestContext, so services and stored token belong to that test, but the database is shared
 * by the whole collection, so each test registers nicknames of its own. ServerError lets a test
 * make chosen API paths fail.
 */
using System.Net;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Stealth.app.Pages;
using Stealth.app.Pages.Account;
using Stealth.app.Services;

namespace Stealth.Tests;

[Collection("api")]
public class AccountTests(ApiFixture api)
{
    [Fact]
    public async Task Login_stores_the_token_and_goes_to_accountview()
    {
        await using var ctx = new AppTestContext(api);
        // Member registers every member with the password password1, which is what the form is
        // given here.
        var (email, _) = await ctx.Member("Lena");
        var page = ctx.RenderPage<Login>();
        page.Field("Email Address").Change(email);
        page.Field("Password").Change("password1");
        page.Find("form").Submit();
        // WaitForAssertion retries until the login round trip and the navigation finish, within
        // the 10-second wait set in AppTestContext.
        page.WaitForAssertion(() => Assert.EndsWith("/accountview", ctx.Nav.Uri));
        Assert.Contains("token", ctx.LocalStorage.Keys);
    }

    [Fact]
    public async Task Login_is_refused_for_a_wrong_password_and_for_a_disabled_member()
    {
        await using var ctx = new AppTestContext(api);
        var (email, id) = await ctx.Member("Dora");
        var page = ctx.RenderPage<Login>();
        page.Field("Email Address").Change(email);
        page.Field("Password").Change("wrongpass1");
        page.Find("form").Submit();
        // For a wrong password the page shows the refusal message the API returns.
        page.WaitForAssertion(() => Assert.Contains("Invalid email/password", page.Markup));

        // Disabled straight in the database, then login is tried through the service itself, which
        // must refuse and store no token.
        using (var db = api.Db()) { db.Userdetails.Find(id)!.Isdisabled = 1; db.SaveChanges(); }
        Assert.False(await ctx.Services.GetRequiredService<IAccountService>().LoginAsync(new() { Email = email, Password = "password1", Configsid = 1 }));
        Assert.DoesNotContain("token", ctx.LocalStorage.Keys);
    }

    [Fact]
    public async Task Logout_clears_the_stored_token_and_goes_home()
    {
        await using var ctx = new AppTestContext(api);
        await ctx.SignIn("Otto");
        ctx.Render<Logout>();
        // Logout is rendered without the layout; Eventually polls on a timer, so it also sees
        // storage changes that bring no new render.
        await AppTestContext.Eventually(() => Assert.Empty(ctx.LocalStorage));
        Assert.Equal("http://localhost/", ctx.Nav.Uri);
    }

    [Fact]
    public async Task Register_makes_a_member_and_signs_them_in()
    {
        await using var ctx = new AppTestContext(api);
        var page = ctx.RenderPage<Register>();
        page.Field("Email Address").Change("rita@example.com");
        page.Field("Nick Name").Change("Rita");
        page.Field("Password").Change("password1");
        page.Field("Password Again").Change("password1");
        page.Find("form").Submit();
        await AppTestContext.Eventually(() => Assert.Contains("token", ctx.LocalStorage.Keys));
        Assert.Equal("http://localhost/", ctx.Nav.Uri);
        using var db = api.Db();
        // The API gives each new registration the role user, read back here from the database.
        Assert.Equal("user", db.Userdetails.Single(u => u.Email == "rita@example.com").Role);
    }

    [Fact]
    public async Task Register_goes_to_login_when_the_sign_in_after_it_fails()
    {
        await using var ctx = new AppTestContext(api);
        // Registered after the context's own HttpClient, this one is the one pages resolve, so
        // every call goes through ServerError and only /auth/login gets a 500.
        ctx.Services.AddScoped(sp => api.CreateClient(new ServerError("/auth/login")));
        var page = ctx.RenderPage<Register>();
        page.Field("Email Address").Change("ruth@example.com");
        page.Field("Nick Name").Change("Ruth");
        page.Field("Password").Change("password1");
        page.Field("Password Again").Change("password1");
        page.Find("form").Submit();
        // Registration itself succeeds but the sign-in after it fails, so the page falls back to
        // login and no token is stored.
        await AppTestContext.Eventually(() => Assert.EndsWith("/login", ctx.Nav.Uri));
        Assert.DoesNotContain("token", ctx.LocalStorage.Keys);
    }

    [Fact]
    public async Task Register_refuses_a_taken_nickname_or_email_with_the_APIs_message()
    {
        await using var ctx = new AppTestContext(api);
        var (email, _) = await ctx.Member("Taken");
        var page = ctx.RenderPage<Register>();
        // A fresh email with a taken nickname: the API checks the email before the nickname, so
        // only a fresh email reaches the nickname check.
        page.Field("Email Address").Change("other@example.com");
        page.Field("Nick Name").Change("Taken");
        page.Field("Password").Change("password1");
        page.Field("Password Again").Change("password1");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("That nick name is already taken", page.Markup));
        // Now a taken email with a fresh nickname gives the email message.
        page.Field("Email Address").Change(email);
        page.Field("Nick Name").Change("Untaken");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("That email address is already registered", page.Markup));
        using var db = api.Db();
        Assert.False(db.Userdetails.Any(u => u.Email == "other@example.com" || u.Nickname == "Untaken"));
    }

    [Fact]
    public async Task Password_reset_mails_a_link_whose_page_sets_the_new_password()
    {
        await using var ctx = new AppTestContext(api);
        var (email, id) = await ctx.Member("Rosa");
        var reset = ctx.RenderPage<PasswordReset>();
        reset.Field("Email Address").Change(email);
        reset.Find("form").Submit();
        // After the request the page goes to login, and the API has written the reset key and a
        // request row carrying the link.
        await AppTestContext.Eventually(() => Assert.EndsWith("/login", ctx.Nav.Uri));
        string key;
        using (var db = api.Db())
        {
            key = db.Userdetails.Find(id)!.Passwordresetkey!;
            // The key is taken from the database, and the request's message must hold a link
            // ending in it.
            Assert.Contains("/newpassword/" + key, db.Requests.Single(r => r.Userdetailsid == id).Message);
        }

        var page = ctx.Render<NewPassword>(p => p.Add(x => x.NewPasswordResetKey, key));
        // Field throws until the form is present, so this waits for the page to accept the key
        // before typing.
        page.WaitForAssertion(() => page.Field("Password Again"));
        page.Field("Password").Change("newpassword2");
        page.Field("Password Again").Change("newpassword2");
        page.Find("form").Submit();
        await AppTestContext.Eventually(() => Assert.EndsWith("/login", ctx.Nav.Uri));
        var accounts = ctx.Services.GetRequiredService<IAccountService>();
        // Eventually takes a synchronous action, so the login task is awaited with .Result;
        // retrying also covers the save finishing after navigation.
        await AppTestContext.Eventually(() => Assert.True(accounts.LoginAsync(new() { Email = email, Password = "newpassword2", Configsid = 1 }).Result));
    }

    [Fact]
    public async Task An_expired_or_unknown_reset_key_shows_that_the_reset_has_expired()
    {
        await using var ctx = new AppTestContext(api);
        var (_, id) = await ctx.Member("Late");
        using (var db = api.Db())
        {
            var u = db.Userdetails.Find(id)!;
            u.Passwordresetkey = "oldkey";
            // Expired a minute ago; DateTime.Now is the same local clock the API compares against
            // in this process.
            u.Timepasswordresetexpires = DateTime.Now.AddMinutes(-1);
            db.SaveChanges();
        }
        // An expired key, a key no member has and no key at all must each show the expired
        // message.
        foreach (var key in new[] { "oldkey", "nosuchkey", null })
        {
            var page = ctx.Render<NewPassword>(p => p.Add(x => x.NewPasswordResetKey, key));
            page.WaitForAssertion(() => Assert.Contains("Your password reset has expired", page.Markup));
        }
    }

    [Fact]
    public async Task A_reset_or_new_password_request_that_the_API_fails_says_so_and_can_be_sent_again()
    {
        await using var ctx = new AppTestContext(api);
        // Both the reset request and the new-password call answer 500; /auth/checkreset still
        // reaches the API, so the new-password form can appear.
        ctx.Services.AddScoped(sp => api.CreateClient(new ServerError("/auth/reset", "/auth/newpassword")));
        var (email, id) = await ctx.Member("Unlucky");
        var reset = ctx.RenderPage<PasswordReset>();
        reset.Field("Email Address").Change(email);
        reset.Find("form").Submit();
        // The failure message is looked for in the layout's markup, not the page's, and the submit
        // button must be usable again afterwards.
        reset.WaitForAssertion(() => Assert.Contains("Password Reset request failed", ctx.Layout.Markup));
        Assert.False(reset.Find("button[type=submit]").HasAttribute("disabled"));

        using (var db = api.Db())
        {
            var u = db.Userdetails.Find(id)!;
            // The failed reset made no key, so a live one is written by hand.
            u.Passwordresetkey = "livekey";
            u.Timepasswordresetexpires = DateTime.Now.AddHours(1);
            db.SaveChanges();
        }
        // NewPassword is rendered without a layout, so ctx.Layout below is still the MainLayout
        // rendered for PasswordReset above.
        var page = ctx.Render<NewPassword>(p => p.Add(x => x.NewPasswordResetKey, "livekey"));
        page.WaitForAssertion(() => page.Field("Password Again"));
        page.Field("Password").Change("newpassword2");
        page.Field("Password Again").Change("newpassword2");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Your password reset has failed", ctx.Layout.Markup));
        Assert.False(page.Find("button[type=submit]").HasAttribute("disabled"));
    }

    // Answers these paths with a server error; everything else reaches the stand-in.
    sealed class ServerError(params string[] paths) : DelegatingHandler
    {
        /// <summary>
        /// Matches AbsolutePath exactly, so a query string makes no difference but a longer path
        /// does; a matched request never reaches the API and gets an empty 500.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) =>
            paths.Contains(request.RequestUri!.AbsolutePath) ? Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError)) : base.SendAsync(request, token);
    }

    [Fact]
    public async Task Accountview_shows_the_member_and_account_edit_saves_their_details()
    {
        await using var ctx = new AppTestContext(api);
        int id = await ctx.SignIn("Vera");
        var view = ctx.RenderPage<AccountView>();
        view.WaitForAssertion(() => Assert.Contains("vera@example.com", view.Markup));
        view.FindAll("button").Single(b => b.TextContent == "Edit").Click();
        await AppTestContext.Eventually(() => Assert.EndsWith("/account/" + id, ctx.Nav.Uri));

        // userdetailsid is passed as a component parameter, the id the Edit button navigated to.
        var edit = ctx.RenderPage<AccountEditPage>(("userdetailsid", id));
        edit.WaitForAssertion(() => edit.Field("First Name"));
        edit.Field("First Name").Change("Veronica");
        edit.Find("form").Submit();
        await AppTestContext.Eventually(() => Assert.EndsWith("/accountview/" + id, ctx.Nav.Uri));
        using var db = api.Db();
        var saved = db.Userdetails.Find(id)!;
        Assert.Equal("Veronica", saved.Firstname);
        // Updatedbyuserid comes from what the page posts, and the password must survive the save,
        // since the API puts the stored password and reset fields back over the posted values.
        Assert.Equal(id, saved.Updatedbyuserid);
        Assert.False(string.IsNullOrEmpty(saved.Password));
    }

    [Fact]
    public async Task Account_edit_of_another_member_is_for_admins_only()
    {
        await using var ctx = new AppTestContext(api);
        var (_, other) = await ctx.Member("Nina");
        await ctx.SignIn("Nosy");
        // A plain member opening another member's edit page is sent back to their account view.
        ctx.RenderPage<AccountEditPage>(("userdetailsid", other));
        await AppTestContext.Eventually(() => Assert.EndsWith("/accountview", ctx.Nav.Uri));

        // A second context has its own services and storage, so the admin's sign-in leaves Nosy's
        // untouched.
        await using var admin = new AppTestContext(api);
        await admin.SignIn("Boss", "admin");
        var edit = admin.RenderPage<AccountEditPage>(("userdetailsid", other));
        edit.WaitForAssertion(() => Assert.Equal("nina@example.com", edit.Field("Email").GetAttribute("value")));
    }

    [Fact]
    public async Task A_401_from_the_API_logs_the_app_out()
    {
        await using var ctx = new AppTestContext(api);
        await ctx.SignIn("Stale");
        // The stored value is a JSON string, so the slice drops the closing quote and the
        // signature's last three characters and AAAA plus a new quote go in: "a.b.cXYZ" becomes
        // "a.b.cAAAA". The signature no longer matches, so the API answers 401.
        ctx.LocalStorage["token"] = ctx.LocalStorage["token"][..^4] + "AAAA\"";
        ctx.RenderPage<AccountView>();
        await AppTestContext.Eventually(() => Assert.DoesNotContain("token", ctx.LocalStorage.Keys));
    }
}
