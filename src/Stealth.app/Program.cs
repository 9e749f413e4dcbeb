/*
 * Starts the Blazor WebAssembly client: mounts App at #app and HeadOutlet after the head content,
 * registers the services components inject, then builds and runs the host.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using Stealth.app;
using Stealth.app.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// If the ApiBaseAddress setting is missing, the Uri constructor throws when an HttpClient is first
// resolved, not at startup.
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.Configuration["ApiBaseAddress"]!) });
builder.Services.AddMudServices();
builder.Services.AddBlazoredLocalStorage();
builder.Services.AddAuthorizationCore();
builder.Services.AddScoped<AuthenticationStateProvider, CustomAuthenticationProvider>();
builder.Services.AddScoped<IAccountService, AccountService>();
builder.Services.AddScoped<DataService>();

await builder.Build().RunAsync();
