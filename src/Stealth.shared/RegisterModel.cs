/*
 * Body of a registration request; strings start empty and ConfigsID at zero.
 */
namespace Stealth.shared
{
    public class RegisterModel
    {
        public string Email { get; set; } = "";
        public string Password { get; set; } = "";
        public string Nickname { get; set; } = "";
        public int ConfigsID { get; set; }
    }
}
