/*
 * Each context has its own service provider and a dictionary that serves as browser local storage
 * through two JS interop handlers, so a token the app stores lands there. Member and SignIn create
 * members through the API and the database, RenderPage wraps a page in MainLayout, and Eventually
 * and Field help tests wait for and find page state.
 */
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.JSInterop.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Stealth.app.Services;
using Stealth.app.Shared;
using Stealth.shared;

namespace Stealth.Tests;

// Renders the app's components with its services joined as Program.cs joins them, the HttpClient reaching the stand-in.
public class AppTestContext : BunitContext
{
    public ApiFixture Api { get; }
    public Dictionary<string, string> LocalStorage { get; } = new();

    public AppTestContext(ApiFixture api)
    {
        Api = api;
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        // Loose mode answers JS calls that no handler matches with default values instead of
        // failing the render.
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.AddInvocationHandler(new LocalStorageGet(LocalStorage));
        JSInterop.AddInvocationHandler(new LocalStorageSet(LocalStorage));
        // A test may register another HttpClient after this one, and the later registration is the
        // one resolved.
        Services.AddScoped(sp => api.CreateClient());
        Services.AddMudServices();
        Services.AddBlazoredLocalStorage();
        // AddAuthorizationCore only adds services that are missing, so any already registered are
        // removed first so that its own are used.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        Services.AddAuthorizationCore();
        Services.AddCascadingAuthenticationState();
        Services.AddScoped<AuthenticationStateProvider, CustomAuthenticationProvider>();
        Services.AddScoped<IAccountService, AccountService>();
        Services.AddScoped<DataService>();
    }

    public NavigationManager Nav => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// Set by RenderPage and left as the last layout it rendered; null until then.
    /// </summary>
    public IRenderedComponent<MainLayout> Layout { get; private set; } = null!;

    // A page inside MainLayout, as the router shows it.
    public IRenderedComponent<T> RenderPage<T>(params (string Name, object? Value)[] parameters) where T : IComponent
    {
        var layout = Layout = Render<MainLayout>(p => p.Add(l => l.Body, b =>
        {
            b.OpenComponent<T>(0);
            // Each parameter becomes an attribute on the page component; a constant sequence
            // number is fine inside a loop.
            foreach (var (name, value) in parameters) b.AddAttribute(1, name, value);
            b.CloseComponent();
        }));
        return layout.FindComponent<T>();
    }

    // Registers a member through the stand-in; the role is set in the database as the README says.
    public async Task<(string Email, int Id)> Member(string nickname, string role = "user")
    {
        string email = nickname.ToLower() + "@example.com";
        var res = await Api.CreateClient().PostAsJsonAsync("/auth/register", new RegisterModel { Email = email, Password = "password1", Nickname = nickname, ConfigsID = 1 });
        var token = await res.Content.ReadFromJsonAsync<TokenModel>();
        using var db = Api.Db();
        // If registration was refused, for instance for a reused nickname, userdetailsid is null,
        // nothing is updated and the .Value below throws.
        db.Userdetails.Where(u => u.Id == token!.userdetailsid).ExecuteUpdate(s => s.SetProperty(u => u.Role, role));
        return (email, token!.userdetailsid!.Value);
    }

    public async Task<int> SignIn(string nickname, string role = "user")
    {
        var (email, id) = await Member(nickname, role);
        // Signs in through the app's own service, so the token lands in this context's
        // LocalStorage.
        Assert.True(await Services.GetRequiredService<IAccountService>().LoginAsync(new LoginModel { Email = email, Password = "password1", Configsid = 1 }));
        return id;
    }

    // Retries an assertion while the page's async handlers finish.
    public static async Task Eventually(Action assertion)
    {
        // Up to 100 failures are caught with a 100 ms pause each, about ten seconds; on the 101st
        // try the filter is false and the assertion's exception escapes.
        for (int i = 0; ; i++)
        {
            try { assertion(); return; }
            catch when (i < 100) { await Task.Delay(100); }
        }
    }

    sealed class LocalStorageGet(Dictionary<string, string> items)
        : JSRuntimeInvocationHandlerBase<string?>(i => i.Identifier == "localStorage.getItem", false)
    {
        protected override Task<string?> HandleAsync(JSRuntimeInvocation invocation)
        {
            base.HandleAsync(invocation);
            // A key never set gives null, as the browser's getItem does.
            return Task.FromResult(items.GetValueOrDefault((string)invocation.Arguments[0]!));
        }
    }

    sealed class LocalStorageSet(Dictionary<string, string> items)
        : JSRuntimeInvocationHandler(i => i.Identifier is "localStorage.setItem" or "localStorage.removeItem", false)
    {
        protected override Task<IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
        {
            base.HandleAsync(invocation);
            string key = (string)invocation.Arguments[0]!;
            // removeItem of a key that isn't there leaves the dictionary unchanged.
            if (invocation.Identifier == "localStorage.setItem") items[key] = (string)invocation.Arguments[1]!;
            else items.Remove(key);
            return Task.FromResult<IJSVoidResult>(null!);
        }
    }
}

public static class RenderedExtensions
{
    // The input of the Mud field with this label.
    public static AngleSharp.Dom.IElement Field<T>(this IRenderedComponent<T> cut, string label) where T : IComponent =>
        cut.FindAll(".mud-input-control").First(c => c.QuerySelector("label")?.TextContent.Trim() == label.Trim()).QuerySelector("input, textarea")!;
}
