namespace Stealth.app.Models
{
    public class LoginModel2
    {
        public string email { get; set; } = "";
        public string password { get; set; } = "";
        public int configsid { get; set; }
    }
}
