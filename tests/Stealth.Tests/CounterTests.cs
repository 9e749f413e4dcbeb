/*
 * Renders the Counter page, clicks its button twice and expects the markup to report a count of 2,
 * then renders TypographyPage and expects 13 mud-typography elements.
 */
using Bunit;
using Stealth.app.Pages;

namespace Stealth.Tests;

[Collection("api")]
public class CounterTests(ApiFixture api)
{
    [Fact]
    public async Task Counter_counts_each_click_and_typography_shows_every_sample()
    {
        await using var ctx = new AppTestContext(api);
        var counter = ctx.RenderPage<Counter>();
        counter.Find("button").Click();
        counter.Find("button").Click();
        Assert.Contains("Current count: 2", counter.Markup);

        var typo = ctx.RenderPage<TypographyPage>();
        Assert.Equal(13, typo.FindAll(".mud-typography").Count);
    }
}
