/*
 * Mutable holder for a member's editable profile details; apart from Id, which starts at 0, every
 * property is nullable, so a field left unset stays null rather than becoming an empty string.
 */
namespace Stealth.app.Models
{
    public class AccountForm
    {
        public int Id { get; set; }
        public int? Configsid { get; set; }
        public string? Email { get; set; }
        public string? Nickname { get; set; }
        public string? Firstname { get; set; }
        public string? Lastname { get; set; }
        public string? Instagram { get; set; }
        public string? Facebook { get; set; }
        public string? Website { get; set; }
        public int? S3idavatar { get; set; }
        public int? S3idphoto { get; set; }
        public string? About { get; set; }
        public string? Previouscars { get; set; }
        public string? Occupation { get; set; }
        public string? Employer { get; set; }
    }
}
