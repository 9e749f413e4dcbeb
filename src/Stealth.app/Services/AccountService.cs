/*
 * Keeps the client's sign-in session in browser local storage. Login posts credentials to the
 * server, stores the returned tokens and profile fields under fixed keys, and logout removes those
 * same keys. After each change it tells the authentication provider to re-read storage, so both
 * share the "token" key as common state. The getters read stored values back with empty or zero
 * fallbacks, and one call asks the server whether an email has access.
 */
using Blazored.LocalStorage;

using MudBlazor;

using Stealth.app.Models;

using Stealth.shared;

using System.Data.Common;
using System.Security.Cryptography;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Authorization;
using static System.Net.WebRequestMethods;

namespace Stealth.app.Services
{
	public class AccountService : IAccountService
    {
        /// <summary>
        /// Injected as the base type but cast to CustomAuthenticationProvider before Notify; if
        /// another provider is registered, the cast yields null and login or logout throws after
        /// storage has already changed.
        /// </summary>
        private readonly AuthenticationStateProvider _customAuthenticationProvider;
        private readonly ILocalStorageService _localStorageService;
        private readonly HttpClient _httpClient;

        private readonly int ConfigsID = 1;

        public AccountService(ILocalStorageService localStorageService, AuthenticationStateProvider customAuthenticationProvider, HttpClient httpClient)
        {
            _localStorageService = localStorageService;
            _customAuthenticationProvider = customAuthenticationProvider;
            _httpClient = httpClient;
        }

        public async Task<bool> LoginAsync(LoginModel model)
        {
		    HttpResponseMessage res = await _httpClient.PostAsJsonAsync("/auth/login", model);

		    if (!res.IsSuccessStatusCode) {
			    return false;
		    }
		    // A successful HTTP status is not enough: the body's success flag must also be true
		    // before anything is stored.
		    TokenModel authData = await res.Content.ReadFromJsonAsync<TokenModel>();
            if (!authData.success)
            {
                return false;
            }
            // The provider reads this key, so storage must be written before the notify below or
            // subscribers would see the old state.
            await _localStorageService.SetItemAsync("token", authData.jwtBearer);
            await _localStorageService.SetItemAsync("refreshtoken", authData.refreshToken);
            await _localStorageService.SetItemAsync("userdetailsid", authData.userdetailsid);
            await _localStorageService.SetItemAsync("email", authData.email);
            await _localStorageService.SetItemAsync("nickname", authData.nickname);
            await _localStorageService.SetItemAsync("configsid", authData.configsid);
            (_customAuthenticationProvider as CustomAuthenticationProvider).Notify();

            return true;
        }
        public async Task<bool> UserHasAccessAsync(string email)
        {
            HttpResponseMessage res = await _httpClient.PostAsJsonAsync("/auth/access", email);

            if (!res.IsSuccessStatusCode)
            {
                return false;
            }
            // Non-success statuses give false rather than throwing; otherwise the body is read as
            // a bare JSON boolean.
            return await res.Content.ReadFromJsonAsync<bool>();
        }

        public async Task<bool> LogoutAsync()
        {
            await _localStorageService.RemoveItemAsync("token");
            await _localStorageService.RemoveItemAsync("refreshtoken");
            await _localStorageService.RemoveItemAsync("userdetailsid");
            await _localStorageService.RemoveItemAsync("email");
            await _localStorageService.RemoveItemAsync("nickname");
            await _localStorageService.RemoveItemAsync("configsid");            
            (_customAuthenticationProvider as CustomAuthenticationProvider).Notify();

            return true; 
        }

        public async Task<string> GetToken()
        {
            string result = await _localStorageService.GetItemAsync<string>("token");
            if (string.IsNullOrEmpty(result)) result = string.Empty; 
            return result;
        }

        public async Task<string> GetNickname()
        {
            string result = await _localStorageService.GetItemAsync<string>("nickname");
            if (string.IsNullOrEmpty(result)) result = string.Empty; 
            return result;
        }

        public async Task<int> GetUserDetailsID()
        {
            string res = await _localStorageService.GetItemAsync<string>("userdetailsid");
            // A missing or empty value gives 0; a stored non-numeric value makes int.Parse throw.
            if (string.IsNullOrEmpty(res)) { return 0; }
            else
            {
                return int.Parse(res);
            }
        }

        /// <summary>
        /// Returns the fixed field value 1, not the configsid saved at login.
        /// </summary>
        public int GetConfigsID()
        {
            return ConfigsID; 
        }
    }
}
