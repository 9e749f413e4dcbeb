/*
 * Derives the Blazor authentication state from the JWT stored under the "token" key: no token
 * gives an anonymous principal, otherwise the token's claims form an authenticated identity.
 * Notify lets code that changes that key, such as login and logout, push a fresh state to
 * subscribers.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;

using Stealth.shared;
using Stealth.shared.Helpers;
using Stealth.app;
using System.Security.Claims;
using Stealth.app.Services;

namespace Stealth.app.Services
{
	public class CustomAuthenticationProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorageService _localStorageService;

        public CustomAuthenticationProvider(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            string token = await _localStorageService.GetItemAsync<string>("token");

            if (string.IsNullOrEmpty(token))
            {
                // An identity built without an authentication type reports IsAuthenticated as
                // false, which marks the user as signed out.
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
            }

            return new AuthenticationState(new ClaimsPrincipal(
                    new ClaimsIdentity(JwtParser.ParseClaimsFromJwt(token), "Fake Authentication")));
        }
          
        public void Notify()
        {
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }
    }
}
