/*
 * Plain data holder pairing ConfigsID with NewPassword, which defaults to empty.
 */
namespace Stealth.shared
{
    public class NewPasswordModel
    {
        public int ConfigsID { get; set; }
        public string NewPassword { get; set; } = "";
    }
}
