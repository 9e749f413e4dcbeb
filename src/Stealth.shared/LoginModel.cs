/*
 * Plain data holder for login input; Email and Password stay null until set.
 */
namespace Stealth.shared
{
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public int Configsid { get; set; }
    }
}
