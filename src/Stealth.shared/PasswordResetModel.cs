/*
 * Plain data holder pairing ConfigsID with Email; Email stays null until set.
 */
namespace Stealth.shared
{
    public class PasswordResetModel
    {
        public int ConfigsID { get; set; }
        public string Email { get;set; }
       
    }
}
