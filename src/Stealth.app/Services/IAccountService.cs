/*
 * Account operations for the client: sign-in, sign-out, access checks and reading the signed-in
 * member's details.
 */
using Stealth.shared;

namespace Stealth.app.Services
{
    public interface IAccountService
    {
        Task<bool> LoginAsync(LoginModel model);
        Task<bool> UserHasAccessAsync(string email);
        Task<bool> LogoutAsync();
        Task<string> GetToken();
        Task<string> GetNickname();
        Task<int> GetUserDetailsID();
        int GetConfigsID();
    }
}
