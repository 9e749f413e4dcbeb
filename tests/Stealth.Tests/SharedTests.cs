/*
 * Checks two shared helpers: JwtParser, against tokens issued by the API's login endpoint and
 * against a hand-built token, and DateOnlyJsonConverter, by a round trip through System.Text.Json.
 */
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Stealth.shared;
using Stealth.shared.Helpers;

namespace Stealth.Tests;

[Collection("api")]
public class SharedTests(ApiFixture api)
{
    [Fact]
    public async Task JwtParser_reads_the_role_claim_of_the_APIs_token_and_each_role_of_a_role_list()
    {
        await using var ctx = new AppTestContext(api);
        // "Who???" puts '_' of the URL-safe alphabet into the token's payload.
        foreach (var (nickname, role) in new[] { ("Rolf", "admin"), ("Who???", "user") })
        {
            var (email, _) = await ctx.Member(nickname, role);
            // Each member logs in with password1 and Configsid 1, and the returned token must
            // carry the member's role as exactly one role claim.
            var res = await api.CreateClient().PostAsJsonAsync("/auth/login", new LoginModel { Email = email, Password = "password1", Configsid = 1 });
            string jwt = (await res.Content.ReadFromJsonAsync<TokenModel>())!.jwtBearer!;
            Assert.Equal(role, JwtParser.ParseClaimsFromJwt(jwt).Single(c => c.Type == ClaimTypes.Role).Value);
        }

        // Only the payload matters here: base64 with the '=' padding removed, as JWT segments are
        // written, holding a role array that must yield one role claim per element in order.
        string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"role\":[\"admin\",\"super\"]}")).TrimEnd('=');
        Assert.Equal(new[] { "admin", "super" }, JwtParser.ParseClaimsFromJwt("e30." + payload + ".sig").Where(c => c.Type == ClaimTypes.Role).Select(c => c.Value));
    }

    [Fact]
    public void DateOnlyJsonConverter_writes_iso_dates_and_reads_them_back()
    {
        var options = new JsonSerializerOptions();
        options.Converters.Add(new DateOnlyJsonConverter());
        string json = JsonSerializer.Serialize(new DateOnly(2026, 12, 10), options);
        Assert.Equal("\"2026-12-10\"", json);
        Assert.Equal(new DateOnly(2026, 12, 10), JsonSerializer.Deserialize<DateOnly>(json, options));
        // Reading also accepts a date-time string and keeps only its date part.
        Assert.Equal(new DateOnly(2026, 12, 10), JsonSerializer.Deserialize<DateOnly>("\"2026-12-10T18:30:00\"", options));
    }
}
