using Bunit;
using Stealth.app.Pages;

namespace Stealth.Tests;

[Collection("api")]
public class AccountTests(ApiFixture api)
{
    [Fact]
    public async Task Login_stores_the_token_and_goes_to_accountview()
    {
        await using var ctx = new AppTestContext(api);
        var (email, _) = await ctx.Member("Lena");
        var page = ctx.RenderPage<Login>();
        page.FindAll("input")[0].Change(email);
        page.FindAll("input")[1].Change("password1");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.EndsWith("/accountview", ctx.Nav.Uri));
        Assert.Contains("token", ctx.LocalStorage.Keys);
    }

    [Fact]
    public async Task Login_is_refused_for_a_wrong_password_and_for_a_disabled_member()
    {
        await using var ctx = new AppTestContext(api);
        var (email, id) = await ctx.Member("Dora");
        var page = ctx.RenderPage<Login>();
        page.FindAll("input")[0].Change(email);
        page.FindAll("input")[1].Change("wrongpass1");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Invalid email/password", page.Markup));

        using (var db = api.Db()) { db.Userdetails.Find(id)!.Isdisabled = 1; db.SaveChanges(); }
        page.FindAll("input")[1].Change("password1");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Invalid email/password", page.Markup));
        Assert.DoesNotContain("token", ctx.LocalStorage.Keys);
    }
}
